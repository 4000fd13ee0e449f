/*
 * Coordinates the field-screen GUI: it wires the menu, message, pad, camera and button-panel
 * objects together, routes button presses to game actions, and decides which UI parts are visible.
 * InitControl is polled until IsInitControl turns true; StartControl and EndControl then hand
 * control to and from the player. Visibility is driven by hide requests: callers set or clear one
 * bit per HideRequestPatturn, and the highest set pattern picks a mask from HIDE_BITS.
 * FlushRequest applies that mask each LateUpdate by showing parts outside it and hiding parts
 * inside it, and SetControlType applies it at once. Parts are compared against a live mask from
 * GetShowBits, so only parts whose state actually changes are toggled.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using UnityEngine;
using PartsKind = FieldGUIObject.PartsKind;

public class FieldGUIManager : MonoBehaviour, IControlPhysicalButton, IPhysicalBackButton
{
	public VirtualPadWindow _joyWindow;
	public FieldGUIMenu _guiMenu;
	public TalkBalloonControl _guiBalloon;
	public FieldGUISmallMessage _guiSmallMsg;
	public FieldController _controller;
	public BackButtonWindow _backButton;
	public AnyTouchInput _anyTouchInput;

	/// <summary>
	/// Filled in the Loading step of InitControl from _joyWindow.Pad, and stays null until then.
	/// </summary>
	private VirtualPadDir8 _joy;
	/// <summary>
	/// Bit i set means HideRequestPatturn i is currently requested; several bits may be set at
	/// once, and only the highest one takes effect.
	/// </summary>
	private int _hideRequestBits; // bits
	/// <summary>
	/// The pattern last applied by ExecShowAndHide. FlushRequest compares against it, so a mask is
	/// only reapplied when the winning pattern changes.
	/// </summary>
	private HideRequestPatturn _hideRequestTop;
	private int _hideRequestTopHideBits;
	private bool _isControl;
	/// <summary>
	/// _switchingOnePerson is set by PressOnePerson and polled in Update until the view has
	/// switched; _isOnePersonMode then stays true until the back button leaves that view.
	/// </summary>
	private bool _switchingOnePerson;
	private bool _isOnePersonMode;
	/// <summary>
	/// Created once by CreateFlickTab during InitGUIController; every flick-tab method below does
	/// nothing while it is null.
	/// </summary>
	private FlickTab filckTab = null;

	/// <summary>
	/// Each lock flag records that a matching UICamera.LockInput was made, so the After* methods
	/// unlock only what they locked.
	/// </summary>
	private bool lockSCLoura;
	private bool requestSCLoura;
	private ShortcutLoura shortcutLoura;
	private bool lockSCKP;
	private bool lockSCShincho;
	
	/// <summary>
	/// These accessors dereference _instance without a check, so they throw if used before Awake or
	/// after OnDestroy. GUIMsgWin is the exception, because it reads from MessageWindowManager
	/// instead.
	/// </summary>
	public static VirtualPadWindow GUIVPad { get { return _instance._joyWindow; } }
	public static FieldGUIMenu GUIMenu { get { return _instance._guiMenu; } }
	public static MessageWindowControl GUIMsgWin { get { return MessageWindowManager.Instance.Controller; } }
	public static TalkBalloonControl GUIBalloon { get { return _instance._guiBalloon; } }
	public static FieldGUISmallMessage GUISmallMsg { get { return _instance._guiSmallMsg; } }
	public static FieldController Controller { get { return _instance._controller; } }
	public static BackButtonWindow BackButton { get { return _instance._backButton; } }
	public static AnyTouchInput GUIAnyTouch { get { return _instance._anyTouchInput; } }

	/// <summary>
	/// Unlike the other accessors, the getter tolerates a missing instance and returns null.
	/// </summary>
	public static VirtualPadDir8 GUIPad 
	{ 
		get
		{
			if ( _instance == null ) { return null; }
			return _instance._joy;
		}
		private set { _instance._joy = value; }
	}

	public bool IsControl { get { return _isControl; } }
	public int ReturnCord{ set; get; }

	/// <summary>
	/// One mask per HideRequestPatturn, indexed by the enum's integer value, so the order here must
	/// match the enum's order exactly. Bit k set means PartsKind k is hidden while that pattern is
	/// on top. Adding a pattern needs an entry at the same position.
	/// </summary>
	static readonly ReadOnlyCollection<int> HIDE_BITS = Array.AsReadOnly(new int[]
	{
		0x20000, // None
		0x38382, // Shincho
		0x38106, // Topo
		0x3AD9A, // PadTouchShincho
		0x3803A, // PadTouchShip
		0x3803E, // PadTouchTopo
		0xBDC3A, // PadTouch
		0x93FDF, // FirstPersonView
		0xB9C36, // AutoRunTopo
		0xB9C32, // AutoRun
		0xBFFFE, // LadderMode
		0xBDC1A, // PadTouchOnHold
		0xBFFFF, // HideAll
		0xBFDFF, // HideTopPanel
		0xBFFFF, // FieldMenu
		0x3FFFF, // TalkNPC
		0xB9C3E, // Talk
		0xBFFFE, // PadOnly
	});

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; only one manager is expected at a time, because the
	/// last one to wake overwrites it.
	/// </summary>
	static FieldGUIManager _instance = null;
	
	/// <summary>
	/// Returns -1 when the flick tab has not been created yet; otherwise returns the tab's own icon
	/// count.
	/// </summary>
	public int GetIconOnFlickTabNum()
	{
		int numIcons = -1;
		if(this.filckTab != null)
		{
			numIcons = this.filckTab.GetDispIconNum();
		}
		return numIcons;
	}
	
	public static FieldGUIManager Get() { return _instance; }

	/// <summary>
	/// Clears _isControl and the flick tab so that a fresh scene starts uncontrolled; the rest of
	/// the setup waits for InitControl.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		_isControl = false;
		this.filckTab = null;
		UIDebug.Log("FieldGUIManager.Awake()");
	}

	/// <summary>
	/// 必要なものが読み込み終わるまで待つ
	/// </summary>
	/// <returns></returns>
	private IEnumerator Start()
	{
		// Runs as a coroutine: it starts loading the back button and then yields once per frame
		// until IsLoaded reports true.
		_backButton.Load();

		while (_backButton.IsLoaded == false)
		{
			yield return 0;
		}

		// ここに何かを書くなら、OnDestroyやlate initの初期化を確認すること
	}

	////////////////////////////////////
	//!
	//! メモリ計測用
	//!
	private void OnDestroy()
	{
		// References are cleared only when memory-leak measurement is on, but _instance is always
		// cleared, so the static accessors stop resolving to a destroyed object.
		if (UIDebug.IsMeasuresMemoryLeak == true)
		{
			_joyWindow = null;
			_guiMenu = null;
			_guiBalloon = null;
			_guiSmallMsg = null;
			_controller = null;
			_backButton = null;
			_anyTouchInput = null;
			_joy = null;
		}

		_instance = null;

		if (UIDebug.IsMeasuresMemoryLeak == true)
		{
			cNaviWin.Destroy();
			RadioButtonGroup.RemoveAllGroup();
		}
	}

	
	/*
	 * Created for フリック切り替えタブ
	 * 1回
	 */
	private void CreateFlickTab()
	{
		// Guarded so repeated initialisation keeps the existing tab and does not call Init again.
		if(this.filckTab == null)
		{
			this.filckTab = new FlickTab();
			this.filckTab.Init();
		}
	}

	/*
	 *フリックによる切り替えを強制キャンセルする 
	 */
	public void ForceCloseFlickTab()
	{
		if(this.filckTab != null)
		{
			this.filckTab.SetFirstPersonViewDispObjs(false);
		}
	}

	/// <summary>
	/// Forces the tab with ForceOpenClose(false, true) and then turns its first-person display
	/// objects back on; ForceCloseFlickTab only turns those objects off.
	/// </summary>
	public void ForceSetFlickTab()
	{
		if(this.filckTab != null)
		{
			this.filckTab.ForceOpenClose(false, true);
			this.filckTab.SetFirstPersonViewDispObjs(true);			
		}
	}
	
	//一人称視点から戻る場合も含めて、何か一つボタンを押したら終了する場合に使用することを想定(08/17)
	public void ForceCloseAfterButtonPress()
	{
		// Also added as an extra handler to the landing, shincho and killer-panther buttons in
		// InitGUIController, and called by OpenMenu and by HideRequest for HideAll.
		if(this.filckTab != null)
		{
			this.filckTab.ForceOpenClose(false, true);
		}
	}
	
	public void ClearFlickTabInputStatus()
	{
		if(this.filckTab != null)
		{
			this.filckTab.ClearInputStatus();
		}
	}
	
	/*
	 * カメラテーブルを切り替える
	 */
	public void ChangeUpperCameraControl(FieldCameraControl.ViewMode mode)
	{
		FieldGUIManager.Controller.CameraControl.UpdateUpperCameraArea(mode);
	}
	
	/*
	 * アイコン移動の終了を伝達する
	 */
	public void SendFlickTabMove()
	{
		if(this.filckTab != null)
		{
			this.filckTab.SendFlickTabMove();
		}
	}
	
	/*
	 * フリックタブ関連で使用する処理
	 */
	public void UpdateFlickTabWidth(int num)
	{
		if(this.filckTab != null)
		{
			this.filckTab.UpdateFlickTabStatus(num);
		}		
	}
	
	private void CreateBackButton()
	{
		// Returns early once the window exists, so a second scene init does not recreate it; a new
		// window starts disabled.
		if(_backButton.IsCreateWindow == true)
		{
			return;
		}
		
		_backButton.CreateStart();
		_backButton.Init();
		SetBackButtonEnabled(false);
	}
	
	private void SetBackButtonEnabled(bool enable)
	{
		// Only enabling moves the window. Disabling just deactivates the instance, while
		// ShowObjects moves it out when the BackBtn part is hidden.
		_backButton.windowInstance.SetActive(enable);

		if (enable == true)
		{
			_backButton.MoveWindow(true);
		}
	}
	
	private void WhenBackButtonClick_OnFirstPersonView()
	{
		// Undoes what UpdateSwitchingOnePerson set up: it clears the mode, disables the button and
		// pops this interface from UICamera, then sets the eye-control flag through PressEye.
		_isOnePersonMode = false;		
		this.SetBackButtonEnabled(false);
		UICamera.PopInterface(this);
		
		this.PressEye();
	}	
	
	private InitControlStep _initControlStep;

	/// <summary>
	/// 終わったらIsInitControlのfalse→trueを確認する
	/// </summary>
	public void InitControl()
	{
		// Advances at most one step per call, so a caller has to poll it, at least four calls from
		// None to Finish, while waiting on IsInitControl. Steps that are still waiting break out
		// without changing state. Once Finish is reached, further calls do nothing.
		switch (_initControlStep)
		{
			case InitControlStep.None:
			{
				// Starts the accompanied-NPC flow here, because IsAllGUILoaded waits on that
				// flow's IsReadyToUse in the next step.
				StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().StartMenu();
				_initControlStep = InitControlStep.WaitLoading;
			}
			break;

			case InitControlStep.WaitLoading:
			{
				if (IsAllGUILoaded() == false)
				{
					break;
				}

				_initControlStep = InitControlStep.Loading;
			}
			break;

			case InitControlStep.Loading:
			{
				Debug.Assert(_joyWindow.IsCreateWindow);

				// windowはタイミングによって作られていないことがあるのでフィールド変数経由で操作すること
				if (GUIPad == null)
				{
					// The pad is read through the window only once; later passes reuse the cached
					// _joy.
					GUIPad = _joyWindow.Pad;
				}

				// virtualpad初期化待機
				if (GUIPad != null && GUIPad.IsReadyVirtualPad == true)
				{
					// Input stays blocked after init; StartControl is what unblocks it.
					GUIPad.BlockInput(true);
					_initControlStep = InitControlStep.LoadEnd;
				}
			}
			break;

			case InitControlStep.LoadEnd:
			{
				// Clears any requests left over before new ones are set, so SetContinueHideRequest
				// starts from an empty set. Nothing is shown or hidden here; the first
				// FlushRequest applies the result.
				ResetHideRequest();

				// The controller wiring runs only when the loaded level is named "DQMain"; in any
				// other scene, init finishes without it.
				if (IsInitNeedToGUIController() == true)
				{
					InitGUIController();
				}

				SetContinueHideRequest();
				_initControlStep = InitControlStep.Finish;
			}
			break;

			case InitControlStep.Finish:
			{
			}
			break;

			default:
			{
				Debug.Assert(false);
			}
			break;
		}
	}

	/// <summary>
	/// 初期化が終わったかどうか
	/// </summary>
	public bool IsInitControl
	{
		get { return (_initControlStep == InitControlStep.Finish); }
	}

	private enum InitControlStep
	{
		None = 0,
		WaitLoading,
		Loading,
		LoadEnd,
		Finish,
	}

	public bool IsAllGUILoaded()
	{
		// Every subsystem has to report ready. Controller, GUISmallMsg and the static singletons
		// are dereferenced without null checks.
		return
			(
				Controller.IsLoaded &&
				_joyWindow.IsLoaded &&
				GUISmallMsg.IsStartEnd &&
				MessageWindowManager.IsMessageWindowUsable() &&
				MoneyMessageControl.Instance.IsUsable() &&
				StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().IsReadyToUse()
			);
	}

	/// <summary>
	/// 必要なかったらDisableがいいんだが・・・分岐の影響があるのか切ってても機能するんだよな
	/// </summary>
	/// <returns></returns>
	private bool IsInitNeedToGUIController()
	{
		bool result = false;

		UIDebug.Log("Need Init?.Chek in " + Application.loadedLevelName);
		if (Application.loadedLevelName == "DQMain")
		{
			result = true;
		}

		return result;
	}

	private void InitGUIController()
	{
		// Must run first, because UpdateButtonArrangement and UpdateVirtualPadSize at the end read
		// the index and pad size loaded from save data here.
		InitButtonArrangement();

		// 画面サイズ初期化(このオブジェクト自身は常に存在してるので大丈夫)
		GUIPad.ResetAtSceneChange();

		// Plain assignment replaces any earlier handler on each button, so running this again does
		// not stack duplicate handlers.
		Controller.ButtonPanel.PressMenuDelegate = new ButtonPanelWindow.PressBtnDelegate(TopToMenu);
		Controller.ButtonPanel.PressDirectMapDelegate = new ButtonPanelWindow.PressBtnDelegate(TopToMap);
		Controller.ButtonPanel.PressMirrorDelegate = new ButtonPanelWindow.PressBtnDelegate(PressMirrorBtn);
		Controller.ButtonPanel.PressLandingDelegate = new ButtonPanelWindow.PressBtnDelegate(PressLanding);
		Controller.ButtonPanel.PressShinchoDelegate = new ButtonPanelWindow.PressBtnDelegate(PressShincho);
		Controller.ButtonPanel.PressShinchoShadowDelegate = new ButtonPanelWindow.PressBtnDelegate(PressShinchoShadow);
		Controller.ButtonPanel.PressHelpDelegate = new ButtonPanelWindow.PressBtnDelegate(PressHelp);
		Controller.ButtonPanel.PressLoulaDelegate = new ButtonPanelWindow.PressBtnDelegate(PressLoura);
		Controller.ButtonPanel.PressKillerPantherDelegate = new ButtonPanelWindow.PressBtnDelegate(PressKillerPanther);
		Controller.ButtonPanel.PressEyeDelegate = new ButtonPanelWindow.PressBtnDelegate(PressEye);
		Controller.ButtonPanel.PressOnePersonDelegate = new ButtonPanelWindow.PressBtnDelegate(PressOnePerson);
		GUIMenu.SetPressCloseDelegate(FieldGUIMenu.CloseEvent.Button, MenuToTop);
		// Extra handlers are added with +=, so they run after the main handler. A shincho press,
		// for example, runs PressShincho, then ForceCloseAfterButtonPress, then
		// ClearFlickTabInputStatus.
		Controller.ButtonPanel.PressLandingDelegate += new ButtonPanelWindow.PressBtnDelegate(ForceCloseAfterButtonPress);
		Controller.ButtonPanel.PressShinchoDelegate += new ButtonPanelWindow.PressBtnDelegate(ForceCloseAfterButtonPress);
		Controller.ButtonPanel.PressKillerPantherDelegate += new ButtonPanelWindow.PressBtnDelegate(ForceCloseAfterButtonPress);

		// ルーラを使用した場合、ルーラ画面が開いたままフリックによる切り替えが実行可能となるため切り替える
		Controller.ButtonPanel.PressLoulaDelegate += new ButtonPanelWindow.PressBtnDelegate(ClearFlickTabInputStatus);
		Controller.ButtonPanel.PressShinchoDelegate += new ButtonPanelWindow.PressBtnDelegate(ClearFlickTabInputStatus);
		Controller.ButtonPanel.PressKillerPantherDelegate += new ButtonPanelWindow.PressBtnDelegate(ClearFlickTabInputStatus);

		cNaviWin.Init();
		npcload.Init();
		// The flick tab must exist before the button panel's display of it is switched off on the
		// next line.
		CreateFlickTab();
		// 初期化直後で一人称視点にする仕様が無いので誤認しないようにオフにしておく
		Controller.ButtonPanel.SetDispFlickTab(false); 
		CreateBackButton();

		// Passing true makes the first layout mirror only when the command side is Left.
		UpdateButtonArrangement(true);
		UpdateVirtualPadSize();

	}
	
	public void StartControl()
	{
		// Does nothing if control is already held, so repeated calls do not repeat the unload, the
		// GC or the type setup.
		if (_isControl == false)
		{
			_isControl = true;
			// The direct unload and collection run here only on devices that are not low-memory;
			// low-memory devices get theirs in Show, when the pad becomes visible.
			if (!Utility.IsLowMemoryDevice())
			{
				ResourceUnloader.CallDirect();
				GarbageCollectManager.CollectDirect();
			}

			// If the game is still in eye view, the first-person mode is left first, so control
			// restarts from the normal view.
			if (dq_ctrl.MainViewMode == MAINVIEW.MAINVIEW_EYE)
			{
				this.WhenBackButtonClick_OnFirstPersonView();
			}

			// Shows the pad before the controller type is chosen.
			Show(1 << (int)PartsKind.Pad);

			// Checked in a fixed order: ship first, then ride, then bird, otherwise Default. If
			// several tests were true, the earlier one wins.
			if (ship_ctrl2.IsShipCtrl_2())
			{
				SetControlType(FieldControllerType.Ship);
			}
			else if (ride_obj.IsRideMode())
			{
				SetControlType(FieldControllerType.KillerPanther);
			}
			else if (worldview_2.IsBird_2())
				SetControlType(FieldControllerType.GodBird);
			else
			{
				SetControlType(FieldControllerType.Default);
			}

			// Pad and controller input are unlocked only after the type, and with it the hide
			// mask, has been applied.
			GUIPad.BlockInput(false);
			Controller.SetInputLock(false);
		} //if _isControl == false
	}

	public void EndControl()
	{
		// Returns early when not in control, which pairs each EndControl with an earlier
		// StartControl.
		if (_isControl == false)
		{
			return;
		}

		// Because the top is reset to None with no request bits, the next FlushRequest finds no
		// change and leaves the UI hidden. Parts come back through StartControl's Show and
		// SetControlType, or through ReturnField.
		ResetHideRequest();
		Hide(0xBFFFF);
		GUIPad.BlockInput(true);
		Get().SetEnableShinchoShadowButton(false);
		Controller.SetInputLock(true);
		_isControl = false;
	}

	private void Update()
	{
		this.UpdateSwitchingOnePerson();
	}

	private void LateUpdate()
	{
		// Hide and restore requests made during the frame are applied here once, before the flick
		// tab runs its own LateUpdate.
		FlushRequest();
		if(this.filckTab != null)
		{
			this.filckTab.LateUpdate();
		}
		// The shortcut object is dropped as soon as its window status is nonzero; zero keeps it
		// alive for another frame.
		if (shortcutLoura != null && shortcutLoura.CheckLouraWindowStatus() != 0)
		{
			shortcutLoura = null;
		}
	}
	
	/* -------------------------------------------------
	 * Description：
	 * 切り替えの状態を更新します
	 * Argument：
	 * none
	 * Return:
	 * none
	 * note:
	 * none
	 * ------------------------------------------------- */
	void UpdateSwitchingOnePerson()
	{
		// Waits until the main view has really switched to eye view, or to topo with subjective
		// view, and until the recover wait has counted down to zero. Only then are the back button
		// enabled and this object pushed onto UICamera, and the switching flag is cleared, so this
		// happens only once per switch.
		if (!_switchingOnePerson)
		{
			return;
		}

		if ((dq_ctrl.MainViewMode == MAINVIEW.MAINVIEW_EYE) ||
			(dq_ctrl.MainViewMode == MAINVIEW.MAINVIEW_TOPO && topo_ctrl.IsTopoSubjective()))
		{
			if (dq_ctrl.EyeViewRecoverWait <= 0)
			{
				this.SetBackButtonEnabled(true);
				UICamera.PushInterface(this);

				_switchingOnePerson = false;
				_isOnePersonMode = true;
			}
		}
	}

	public bool TryOpenMenu { get; private set; }
	public bool TryOpenMap { get; private set; }
	public void ResetTryMenuCallFlag()
	{
		// Also clears the shortcut loura request, so opening either the menu or the map consumes
		// it.
		TryOpenMenu = false;
		TryOpenMap = false;
		RequestShortcutLoura(false);
	}

	private void TopToMenu()
	{
		// Only records the request; some other caller is expected to check TryOpenMenu and call
		// OpenMenu, which asserts the flag.
		TryOpenMenu = true;
	}

	public void OpenMenu()
	{
		// The assert means OpenMenu is only valid after TopToMenu or PressLoura set the flag; the
		// flag is cleared before the menu opens.
		Debug.Assert(TryOpenMenu);
		ForceCloseAfterButtonPress();
		ResetTryMenuCallFlag();

		GUIMenu.Open();
	}

	private void TopToMap()
	{
		TryOpenMap = true;
	}

	public void OpenMap(GUIMapMode mode, GUIMapEntrance entrance)
	{
		// OpenMap only stores the mode and entrance in GUIMap's static fields after consuming the
		// flag; it does not open anything itself.
		Debug.Assert(TryOpenMap);
		ResetTryMenuCallFlag();

		GUIMap.gMapMode = mode;
		GUIMap.gMapEntrance = entrance;
	}

	private void MenuToTop()
	{
		GUIMenu.StartCloseMenu();
	}

	/// <summary>
	/// 再表示処理を行います
	/// </summary>
	/// <param name="restore">操作してよいのであればtrueでいいんだと思う</param>
	public void ReturnField(bool restore)
	{
		// Nothing happens when restore is false; with true, the parts of the fixed mask that are
		// currently hidden are shown.
		if (restore)
		{
			Show(0xBFFFF);
		}
	}

    private void PressMirrorBtn()
    {
		// Each press moves to the next layout in the cycle and saves it, then relays the panels.
		ChangeButtonArrangementIndex();
		UpdateButtonArrangement();
    }

	public void SetVirtualPadSize(VirtualPadWindow.VirtualPadSize esize)
	{
		ChangeVirtualPadSize(esize);
		UpdateVirtualPadSize();
	}

	private void Show(int bits)
	{
		// Only parts that are requested and not already visible are passed on. For example, bits
		// 0b101 with 0b001 currently shown give 0b100, so only that part gets ShowObjects(true).
		int showBits = GetShowBits();
		showBits = bits & ~showBits;
		ShowObjects(true, showBits);

		// On low-memory devices, the unload and GC run only when this call actually made the pad
		// visible.
		if ((Utility.IsLowMemoryDevice())
		    && ((showBits & (1 << (int)PartsKind.Pad)) != 0))
		{
			ResourceUnloader.CallDirect();
			GarbageCollectManager.CollectDirect();
		}
	}

	private void Hide(int bits)
	{
		// Only parts that are requested and currently visible are passed on, so already hidden
		// parts are not hidden again.
		int showBits = GetShowBits();
		int hideBits = bits & showBits;
		ShowObjects(false, hideBits);
	}

	private int GetShowBits()
	{
		AutoPanelWindow autoPanel = FieldGUIManager.Controller.AutoPanel;
		ButtonPanelWindow buttonPanel = FieldGUIManager.Controller.ButtonPanel;
		FieldCameraControl cameraControl = FieldGUIManager.Controller.CameraControl;

		// Builds the live visibility mask with bit k set for PartsKind k. Most parts ask their
		// owning panel; camera and navi parts go through a GameObject instead. The loop covers
		// kind values 0 to 19.
		int bits = 0;
		for (PartsKind k = 0; (int)k < 20; k++)
		{
			// Set only for the parts judged by GameObject; it is checked after the switch using
			// activeInHierarchy, so an inactive parent also counts as hidden.
			GameObject aGO = null;

			switch (k)
			{
				case PartsKind.Pad:
				{
					if (GUIPad.isShow == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.MenuBtn:
				{
					if( (buttonPanel.WithBgBtnEnabled == true) &&
					    (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Menu) == true) )
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.MapBtn:
				{
					if (((buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Map) == true) ||
					     (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.DirectMap) == true)))
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.AutoBtn:
				{
					// AutoPanelWindowはこのように一度外部に出してハンドリングすべき
					// いまのやり方だとGameObjectまでの親世代ぐらいが非アクティブにされたらアクセスできなくなる。
					if (autoPanel.IsDisp == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.MirrorBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Mirror) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.UpperCamera:
				{
					aGO = cameraControl.upperCameraPanel.gameObject;
				}
				break;

				case PartsKind.LowerCamera:
				{
					aGO = cameraControl.lowerCameraPanel.gameObject;
				}
				break;

				case PartsKind.Balloon:
				{
					if (GUIBalloon.IsActive() == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.NaviWindow:
				{
					aGO = GUISmallMsg.panelBase.gameObject;
				}
				break;

				// The message window never sets its bit, so Show always passes it on and Hide
				// never does; ShowObjects has no branch for it.
				case PartsKind.MessageWindow:
				{
					// MessageWindowManagerで対応すべきケース！！！
					// Managerの戻りは確か返ってきてるはず
				}
				break;

				case PartsKind.KillerPantherBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.KillerPanther) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.ShinchoBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Shincho) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.LandingBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Landing) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.HelpBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Help) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.EyeBtn:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.Eye) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.FlickTabWindow:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.FlickTab) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.OnePersonViewPoint:
				{
					if (buttonPanel.IsEnabled(ButtonPanelWindow.BtnIndex.OnePersonViewPoint) == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.BackBtn:
				{
					if (_backButton.IsDisp() == true)
					{
						bits |= (1 << ((int)k));
					}
				}
				break;

				case PartsKind.NaviAreaCircle:
				{
				}
				break;
				
				case PartsKind.NPCTalkBtn:
				{
					if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null && 
					    StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().currentWindow.IsVisible()) 
					{
						bits |= (1 << ((int)k));
					}
				}
				break;
			}

			if (aGO != null && aGO.activeInHierarchy == true)
			{
				bits |= (1 << ((int)k));
			}
		}

		return bits;
	}

	private void ShowObjects(bool show, int bits)
	{
		// Toggles each part whose bit is set in bits. Parts without a branch, such as
		// MessageWindow and NaviAreaCircle, are ignored.
		if ((bits & (1 << (int)PartsKind.Pad)) != 0) { GUIPad.Show(show); }
		if ((bits & (1 << (int)PartsKind.MenuBtn)) != 0)
		{
			bool isOpenAnim = true;
			FieldGUIManager.Controller.ButtonPanel.StartDisplayTransition(show, isOpenAnim);
		}
		if ((bits & (1 << (int)PartsKind.MapBtn)) != 0) { Controller.ButtonPanel.SetDispMapButton(show); }
		if ((bits & (1 << (int)PartsKind.AutoBtn)) != 0)
		{
			bool isOpenAnim = true;
			Controller.AutoPanel.StartDisplayTransition(show, isOpenAnim);
		}
		if ((bits & (1 << (int)PartsKind.MirrorBtn)) != 0) { Controller.ButtonPanel.SetDispMirrorButton(show); }
		if ((bits & (1 << (int)PartsKind.UpperCamera)) != 0) { Controller.CameraControl.ShowUpper(show); }
		if ((bits & (1 << (int)PartsKind.LowerCamera)) != 0) { Controller.CameraControl.ShowLower(show); }
		if ((bits & (1 << (int)PartsKind.Balloon)) != 0)
		{
			// Both the balloon and the navi window do nothing when shown; hiding either one closes
			// the navi window.
			if (show == false) { cNaviWin.CloseNaviWindow(true); }
		}
		if ((bits & (1 << (int)PartsKind.NaviWindow)) != 0)
		{
			if (!show) { cNaviWin.CloseNaviWindow(true); }
		}
		if ((bits & (1 << (int)PartsKind.KillerPantherBtn)) != 0) { Controller.ButtonPanel.SetDispKPButton(show); }
		if ((bits & (1 << (int)PartsKind.ShinchoBtn)) != 0) { Controller.ButtonPanel.SetDispShinchoButton(show); }
		if ((bits & (1 << (int)PartsKind.LandingBtn)) != 0) { Controller.ButtonPanel.SetDispLandingButton(show); }
		if ((bits & (1 << (int)PartsKind.HelpBtn)) != 0) { Controller.ButtonPanel.SetDispHelpButton(show); }
		if ((bits & (1 << (int)PartsKind.EyeBtn)) != 0) { Controller.ButtonPanel.SetDispEyeButton(show); }
		if ((bits & (1 << (int)PartsKind.FlickTabWindow)) != 0) { Controller.ButtonPanel.SetDispFlickTab(show); }
		if ((bits & (1 << (int)PartsKind.OnePersonViewPoint)) != 0) { Controller.ButtonPanel.SetEnableOnePersonViewPointButton(show); }
		
		if ((bits & (1 << (int)PartsKind.BackBtn)) != 0)
		{
			if (show)
			{
				// Showing the back-button part reattaches its click handler, but the window is
				// enabled only when returning while still in first-person mode.
				this._backButton.SetClickDelegate(this.WhenBackButtonClick_OnFirstPersonView);
				if (this._isOnePersonMode)
				{
					// 一人称視点→他から戻ってきた場合
					this.SetBackButtonEnabled(true);
				}
			}
			else
			{
				// Hiding moves the window out and drops the handler, so a click cannot fire while
				// the part is hidden.
				this._backButton.MoveWindow(false);
				this._backButton.SetClickDelegate(null);
			}
		}

		if (((bits & (1 << (int)PartsKind.NPCTalkBtn)) != 0) && StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null) 
		{
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().currentWindow.SetVisible(show);			
		}
		
		// Runs on every call, whatever bits and show are, so the loula button is set displayed
		// even when this call is hiding parts.
		Controller.ButtonPanel.SetDispLoulaButton(true);
	}
	
	// IsShowEnabled に渡すビット
	public static class PredefinedIndex
	{
		/// <summary>
		/// Bit values for IsShowEnabled; Joypad is the pad's PartsKind bit.
		/// </summary>
		public const int Joypad = 1 << (int)PartsKind.Pad;
	}

	public bool IsShowEnabled(int bits)
	{
		// True when none of the given bits are hidden by the current top pattern. Requests that
		// have not been flushed yet are not seen, because only the applied mask is read.
		return ((_hideRequestTopHideBits & bits) == 0);
	}

	public void HideRequest(HideRequestPatturn req)
	{
		// HideAll also closes the flick tab right away; every other effect waits for the next
		// FlushRequest or SetControlType. Requesting a pattern that is already set changes
		// nothing.
		if (req == HideRequestPatturn.HideAll)
		{
			ForceCloseAfterButtonPress();
		}
		_hideRequestBits = _hideRequestBits | (1 << (int)req);


		// Logs only when the new pattern outranks the one currently applied, since only such a
		// request changes the top.
		if (_hideRequestTop < req)
		{
			UIDebug.Log("HideRequest: " + req);
		}
	}

	public void RestoreRequest(HideRequestPatturn req)
	{
		// Clears one bit; the pattern below takes over at the next flush. Clearing a bit that is
		// not set is harmless.
		_hideRequestBits = _hideRequestBits & ~(1 << (int)req);

		if (_hideRequestTop == req)
		{
			UIDebug.Log("RestoreRequest: " + req);
		}
	}

	public void FlushRequest()
	{
		// Does nothing unless the highest pending pattern differs from the applied one, so calling
		// it every frame is cheap.
		HideRequestPatturn nextReq = GetHideRequestTop();

		if (_hideRequestTop != nextReq)
		{
			UIDebug.Log("FlushRequest: " + nextReq);
			ExecShowAndHide(nextReq);
			UIDebug.Log(string.Format("showBits = 0x{0:X}", GetShowBits()));
		}
	}

	/// <summary>
	/// UIの表示／非表示を行う
	/// </summary>
	/// <param name="req"></param>
	private void ExecShowAndHide(HideRequestPatturn req)
	{
		// The top and its mask are stored first, so IsShowEnabled reflects the new pattern. Show
		// runs before Hide, with complementary masks, so every part ends in the state the mask
		// demands.
		_hideRequestTop = req;
		_hideRequestTopHideBits = ToHideBits(req);
		Show(~_hideRequestTopHideBits);
		Hide(_hideRequestTopHideBits);
	}

	private int ToHideBits(HideRequestPatturn req)
	{
		return HIDE_BITS[(int)req];
	}

	private HideRequestPatturn GetHideRequestTop()
	{
		// Scans from PadOnly down to Shincho and returns the first set bit, so higher enum values
		// take priority. For example, bits for Shincho (1) and Talk (16) give Talk. Bit 0 is never
		// checked, and None is returned when nothing above it is set.
		for (int i = (int)HideRequestPatturn.END - 1; i > 0; --i)
		{
			if ((_hideRequestBits & (1 << i)) != 0)
			{
				return (HideRequestPatturn)i;
			}
		}

		return HideRequestPatturn.None;
	}


	private void ResetHideRequest()
	{
		// Clears the requests and the applied state but does not touch any GUI object.
		_hideRequestBits = 0;
		_hideRequestTop = HideRequestPatturn.None;
		_hideRequestTopHideBits = 0;
	}

	/// <summary>
	/// 前の場面から新しい場面に繋がっていく時に使われるリクエストをセットする
	/// </summary>
	private void SetContinueHideRequest()
	{
		// A navi_use of 103, or anything from 1001 to 1003, carries PadTouchOnHold over into the
		// new scene; other values add no request.
		if (cNaviWin.navi_use == 103)
		{
			UIDebug.Log("Continue HideRequest PadTouchOnHold Holding");
			FieldGUIManager.Get().HideRequest(HideRequestPatturn.PadTouchOnHold);
		}
		else if (1001 <= cNaviWin.navi_use && cNaviWin.navi_use <= 1003)
		{
			UIDebug.Log("Continue HideRequest PadTouchOnHold Pulling");
			FieldGUIManager.Get().HideRequest(HideRequestPatturn.PadTouchOnHold);
		}
	}

	public void SetControlType(FieldControllerType type)
	{
		// The previous type is kept so that the requests belonging to it can be cleared when it is
		// left.
		FieldControllerType currentType = Controller.Type;
		Controller.Type = type;

		dqCScene scene = mloop.GetMainScene();
		npcload.PresetNPCTalkButton(scene);
		// Shows this fixed set of parts first; the ExecShowAndHide at the end hides again
		// whichever of them the top pattern masks.
		Show((1 << (int)PartsKind.MenuBtn) | (1 << (int)PartsKind.MapBtn) | (1 << (int)PartsKind.AutoBtn) | (1 << (int)PartsKind.MirrorBtn) |
			(1 << (int)PartsKind.UpperCamera) | (1 << (int)PartsKind.LowerCamera) | (1 << (int)PartsKind.EyeBtn) | (1 << (int)PartsKind.FlickTabWindow));

		// Entering GodBird adds the Shincho request; leaving it clears both Shincho and HideAll.
		if (type == FieldControllerType.GodBird)
		{
			HideRequest(HideRequestPatturn.Shincho);
		}
		else if (currentType == FieldControllerType.GodBird)
		{
			RestoreRequest(HideRequestPatturn.Shincho);
			RestoreRequest(HideRequestPatturn.HideAll);
		}

		if (type == FieldControllerType.Topo)
		{
			HideRequest(HideRequestPatturn.Topo);
		}
		else if (currentType == FieldControllerType.Topo)
		{
			RestoreRequest(HideRequestPatturn.Topo);
		}

		// Leaving Ship, for any other type, clears HideAll.
		if (type != FieldControllerType.Ship && currentType == FieldControllerType.Ship)
		{
			RestoreRequest(HideRequestPatturn.HideAll);
		}

		switch (type)
		{
			case FieldControllerType.Default:
			{
				SetDispKillerPantherButton(true);
				SetDispShinchoButton(true);
			}
			break;

			case FieldControllerType.KillerPanther:
			{
				SetDispShinchoButton(true);
				SetEnableLandingButton(true);
			}
			break;

			case FieldControllerType.Ship:
			{
				SetEnableLandingButton(false);
			}
			break;

			case FieldControllerType.GodBird:
			{
				SetEnableShinchoShadowButton(false);
				SetEnableLandingButton(false);
			}
			break;
		}

		// The controller is unlocked only while the player has control, so a type change during
		// EndControl-time setup stays locked.
		if (_isControl == true)
		{
			Controller.SetInputLock(false);
		}

		// Applied immediately, even when the top did not change, to undo the unconditional Show
		// above. FlushRequest then finds the top matching and does nothing.
		ExecShowAndHide(GetHideRequestTop());
	}

	public void SetDispKillerPantherButton(bool enable)
	{
		Controller.ButtonPanel.SetDispKPButton(enable);
	}

	public void SetDispShinchoButton(bool enable)
	{
		Controller.ButtonPanel.SetDispShinchoButton(enable);
	}

	public void SetEnableLandingButton(bool enable)
	{
		Controller.ButtonPanel.SetEnableLandingButton(enable, false, false);
	}

	public void SetEnableShinchoShadowButton(bool enable)
	{
		Controller.ButtonPanel.SetEnableShinchoShadowButton(enable);
	}

	public void SetShinchoShadowButtonPos(Vector3 pos)
	{
		Controller.ButtonPanel.SetShinchoShadowButtonPos(pos);
	}

	public void SetShinchoShadowButtonSize(Vector2 size)
	{
		Controller.ButtonPanel.SetShinchoShadowButtonSize(size);
	}

	private void PressLanding()
	{
		// Hides everything only when landing from KillerPanther; the landing trigger is set in
		// every case.
		if (Controller.Type == FieldControllerType.KillerPanther)
		{
			HideRequest(HideRequestPatturn.HideAll);
		}

		UnityMain.LandingTrigger = true;
	}

	private void PressLoura()
	{
		// Locks UI input until AfterPressLoura is called, raises the shortcut request, and marks
		// the menu to be opened, the same as the menu button.
		UICamera.LockInput("SCLoura");
		lockSCLoura = true;

		RequestShortcutLoura(true);
		TopToMenu();
	}

	public void AfterPressLoura()
	{
		// Unlocks only if PressLoura locked it; the flag is cleared either way, so a second call
		// does nothing.
		if (lockSCLoura)
		{
			UICamera.UnlockInput("SCLoura");
		}
		lockSCLoura = false;
	}
	
	//settingsボタンとしてのルーラ起動(名称変更対応済み)
	public void InitShortcutLoura()
	{
		// Replaces any existing shortcut object; LateUpdate drops it once its window status
		// becomes nonzero.
		shortcutLoura = new ShortcutLoura();
		if(shortcutLoura != null)
		{
			shortcutLoura.StartShortcutLoura();	
		}
	}
	
	//ルーラ起動の要求
	public void RequestShortcutLoura(bool sw)
	{
		// Read through IsRequestShortcutLoura and cleared by ResetTryMenuCallFlag when the menu or
		// map opens.
		requestSCLoura = sw;
	}
	
	//ルーラ起動の要求確認
	public bool IsRequestShortcutLoura()
	{
		return requestSCLoura;
	}

	private void PressKillerPanther()
	{
		// Locks input under its own key until AfterPressKillerPanther, then starts the ride and
		// plays the sound.
		UICamera.LockInput("SCKillerPanther");
		lockSCKP = true;

		dq_main.DalrenorTest_DoRide();
		snd_mngr.sndSePlay(snd_mngr.sndLoadSound("SP_259"), 0, 0);
	}

	public void AfterPressKillerPanther()
	{
		if (lockSCKP)
		{
			UICamera.UnlockInput("SCKillerPanther");
		}
		lockSCKP = false;
	}

	private void PressShincho()
	{
		UICamera.LockInput("SCShincho");
		lockSCShincho = true;

		dq_main.DalrenorTest_DoBird();
	}

	public void AfterPressShincho()
	{
		if (lockSCShincho)
		{
			UICamera.UnlockInput("SCShincho");
		}
		lockSCShincho = false;
	}

	private void PressShinchoShadow()
	{
		UnityMain.LandingTrigger = true;
	}

	private void PressHelp()
	{
		// While a tutorial flow already exists, the press is ignored, so a second tutorial is
		// never created.
		if (StateFlowBaseTemplate<TutorialLetice, TutorialLeticeStatus>.Get() != null)
		{
			return;
		}

		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.tutorialRoot, SubMenuPrefabs.Instance.tutorialPrefabPath, null, true);
		Debug.Assert(StateFlowBaseTemplate<TutorialLetice, TutorialLeticeStatus>.Get() != null);
	}
	
	private void PressEye()
	{
		// 回転方向の調整、視点を戻した時に向きが変わらないようにするために毎回追加
		camctrl.unityControlEye = true;
	}

	private void PressOnePerson()
	{
		this.PressEye();
		// The eye flag is set first; the actual mode change is finished later by
		// UpdateSwitchingOnePerson, once the view has switched.
		_switchingOnePerson = true;
	}

	/// <summary>
	/// 画面回転にも関わるメソッドであることに注意
	/// </summary>
	/// <param name="sw"></param>
	public void BlockInput(bool sw)
	{
		// Either part may be missing, and each one is skipped when null, so this can be called
		// before init has finished.
		VirtualPadDir8 vpad = GUIPad;
		ButtonPanelWindow buttonPanel = Controller.ButtonPanel;

		if (vpad != null)
		{
			vpad.BlockInput(sw);
		}

		if (buttonPanel != null)
		{
			buttonPanel.InputLock = sw;
		}
	}
	
	public void OpenShop()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.shopRoot, SubMenuPrefabs.Instance.shopPrefabPath, null, true);
	}
	
	public void OpenChurch()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.churchRoot, SubMenuPrefabs.Instance.churchPrefabPath, null, true);
	}
	
	public void OpenInn()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.innRoot, SubMenuPrefabs.Instance.innPrefabPath, null, true);
	}

	public void OpenBank()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.bankRoot, SubMenuPrefabs.Instance.bankPrefabPath, null, true);
	}

	public void OpenCoin()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.coinRoot, SubMenuPrefabs.Instance.coinPrefabPath, null, true);
	}

	public void OpenBattleLoadNameRegi()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.battleLoadNameRegiRoot, SubMenuPrefabs.Instance.battleLoadNameRegiPrefabPath, null, true);
	}

	public void OpenBattleLoadReception()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.battleLoadReceptionRoot, SubMenuPrefabs.Instance.battleLoadReceptionPrefabPath, null, true);
	}

	public void OpenSelect3over(iSelect3overWindow.eSelectMode mode, string[] select_txt = null)
	{
		GameObject panel = GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.select3overRoot, SubMenuPrefabs.Instance.select3overPrefabPath, null, true);

		// The prefab is searched for the iSelect3overUI component; select_txt is passed through
		// unchanged, including when it is null.
		iSelect3overUI ui = panel.GetComponentInChildren<iSelect3overUI>();
		ui.SetSelectMode(mode);
		ui.SetSelectText(select_txt);
	}

	public void OpenEndingSave()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.endingSaveRoot, SubMenuPrefabs.Instance.endingSavePrefabPath, null, true);
	}

	public void OpenStaffRoll()
	{
		GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.staffRollRoot, SubMenuPrefabs.Instance.staffRollPrefabPath, "GUI BG", true);
	}

	/// <summary>
	/// UI表示の制御優先度(上が優先度の高い(上書きする方に)パターンになる)
	/// </summary>
	public enum HideRequestPatturn
	{
		/// <summary>
		/// Values are bit positions in _hideRequestBits and indexes into HIDE_BITS; a larger value
		/// overrides any smaller one.
		/// </summary>
		None = 0,           // ノーマルパターン
		Shincho,            // 神鳥に乗ってるとき
		Topo,               // トポ表示時
		PadTouchShincho,    // パッド使うけど神鳥に乗ってる場合
		PadTouchShip,       // パッド使うけど船に乗ってる場合
		PadTouchTopo,       // パッド使うけどトポ起動時の場合
		PadTouch,           // パッド使う時
		FirstPersonView,    // 一人称視点時
		AutoRunTopo,        // 自動移動中(トポ)
		AutoRun,            // 自動移動中(地上)
		LadderMode,         // はしご登り中
		PadTouchOnHold,		// 画面をOnHold中に表示するもの
		HideAll,            // 全部隠すよー
		HideTopPanel,       // パネル部分隠すよー
		FieldMenu,          // フィールドメニュー表示中
		TalkNPC,		    // NPCと対話中
		Talk,               // その他の表示中
		PadOnly,            // パッド表示で他は全部隠すパターン
		/// <summary>
		/// Sentinel that bounds the scan in GetHideRequestTop; it has no HIDE_BITS entry.
		/// </summary>
		END                 // 番兵
	}

	// ボタンの配置情報
	public enum ButtonArrangement
	{
		/// <summary>
		/// Values index arrangeTBL, and the mirror button cycles through them in this order.
		/// </summary>
		PAD_LEFT_CMD_RIGHT = 0,
		PAD_CENTER_CMD_RIGHT = 1,
		PAD_RIGHT_CMD_LEFT = 2,
		PAD_CENTER_CMD_LEFT = 3,

		Num,
	}

	// UI部品の位置
	public enum ButtonPos
	{
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public class ButtonArrangementInf
	{
		public ButtonPos vpad;
		public ButtonPos cmd;
		/// <summary>
		/// True exactly for entries whose command side differs from the previous entry in the
		/// cycle: 3 to 0 and 1 to 2 switch sides, while 0 to 1 and 2 to 3 keep them.
		/// </summary>
		public bool isNeedMirror;

		public ButtonArrangementInf(ButtonPos pad, ButtonPos menu, bool mirror)
		{
			vpad = pad;
			cmd = menu;
			isNeedMirror = mirror;
		}
	}

	private int buttonArrangementIndex;
	private VirtualPadWindow.VirtualPadSize virtualPadSize;

	/// <summary>
	/// Must hold one entry per ButtonArrangement value, in enum order.
	/// </summary>
	private readonly ButtonArrangementInf[] arrangeTBL = new ButtonArrangementInf[]
	{
		new ButtonArrangementInf(ButtonPos.Left, ButtonPos.Right, true),     // PAD_LEFT_CMD_RIGHT
		new ButtonArrangementInf(ButtonPos.Center, ButtonPos.Right, false),  // PAD_CENTER_CMD_RIGHT
		new ButtonArrangementInf(ButtonPos.Right, ButtonPos.Left, true),     // PAD_RIGHT_CMD_LEFT
		new ButtonArrangementInf(ButtonPos.Center, ButtonPos.Left, false),   // PAD_CENTER_CMD_LEFT
	};

	private void InitButtonArrangement()
	{
		// Saved values outside 0 to 3 fall back to layout 0.
		int arrangement = dq_main.SaveData.UiOption.ControlPanel;
		if (arrangement < 0 || arrangement >= (int)ButtonArrangement.Num)
		{
			arrangement = 0;
		}
		buttonArrangementIndex = arrangement;

		int padSize = dq_main.SaveData.UiOption.PadSize;
		// Only pad sizes 0 and 1 are accepted; anything else falls back to 0.
		if (padSize < 0 || padSize >= 2)
		{
			padSize = 0;
		}
		virtualPadSize = (VirtualPadWindow.VirtualPadSize)padSize;
	}

	private void ChangeButtonArrangementIndex()
	{
		// Wraps from the last layout to 0 and writes the new index straight into save data.
		buttonArrangementIndex++;
		if (buttonArrangementIndex >= (int)ButtonArrangement.Num)
		{
			buttonArrangementIndex = 0;
		}
		dq_main.SaveData.UiOption.ControlPanel = buttonArrangementIndex;
	}

	private void UpdateButtonArrangement(bool isFirst = false)
	{
		ButtonArrangementInf info = arrangeTBL[buttonArrangementIndex];
		bool isMirror = info.isNeedMirror;

		// At first setup there is no previous layout, so panels are mirrored only when the command
		// side is Left (indexes 2 and 3), whatever isNeedMirror says.
		if (isFirst)
		{
			isMirror = (info.cmd == ButtonPos.Left);
		}

		if (isMirror)
		{
			Controller.AutoPanel.Mirror();
			Controller.ButtonPanel.Mirror();
			GUISmallMsg.Mirror();
			if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null)
			{
				StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().Mirror();
			}
		}

		// The pad is always repositioned, and gets the mirror flag whether or not the panels were
		// mirrored.
		GUIVPad.Mirror((int)info.vpad, virtualPadSize, isMirror);
	}

	private void ChangeVirtualPadSize(VirtualPadWindow.VirtualPadSize esize)
	{
		// Saves the size immediately; UpdateVirtualPadSize applies it.
		virtualPadSize = esize;
		dq_main.SaveData.UiOption.PadSize = (int)esize;
	}

	private void UpdateVirtualPadSize()
	{
		ButtonArrangementInf info = arrangeTBL[buttonArrangementIndex];
		// Uses the current layout's pad position for the window size, then updates the pad's
		// threshold for the same size.
		GUIVPad.ChangeSize((int)info.vpad, virtualPadSize);
		GUIPad.UpdateThreshold(virtualPadSize);
	}
	
	public void OnClickPhysicalBackButton()
	{
		// The physical back button only leaves first-person mode; outside that mode it is ignored.
		if (_isOnePersonMode)
		{
			WhenBackButtonClick_OnFirstPersonView();
		}
	}
	
	public bool CanOpenQuitDialog()
	{
		// Always false, so this object never allows the quit dialog.
		return false;
	}
	
	//フリック終了フェイルセーフ
	public int EVM_FIELD_RETURN_MAIN_WAIT()
	{
		// Always returns 0. The menu is closed only while it is open, with RestoreUI set before
		// the close delegate is called.
		int        position = 0;
		
		if(TouchGameUtility.fieldMenuOpened == true)
		{
			GUIMenu.RestoreUI = true;
			GUIMenu.EventCloseDelegate();
		}
		
		return position;
	}
	public int EVM_FIELD_RETURN_MAIN_NOUI_WAIT()
	{
		int        position = 0;
		
		if(TouchGameUtility.fieldMenuOpened == true)
		{
			GUIMenu.RestoreUI = false;
			GUIMenu.EventCloseDelegate();
		}
		
		return position;
	}

	public int EVM_FIELD_RESTORE_UI()
	{
		// Always returns 0 after asking the menu to restore the field UI.
		int        position = 0;

		//MainSceneでStartを抜け過ぎて次のSceneに行くまでに時間のかかるイベントでUIが戻ってこない時のfailsafe
		//ゴーグルやカモフラージュの着脱時は、FieldControllerの電卓操作が無効になっていたためのFailSafe
		GUIMenu.RestoreFieldUI();
		
		return ( position );
	}
}
