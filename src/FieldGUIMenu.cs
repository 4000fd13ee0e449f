/*
 * Opens and closes the field menu. Open is guarded by the shared TouchGameUtility.fieldMenuOpened
 * flag. It creates the command record, pushes this object for physical buttons, hides the field
 * GUI, creates the cursor buffer and begins the character tab, title bar, other parts and top
 * menu. StartCloseMenu requests a close and locks input; Update then steps a small status machine
 * that starts the Close coroutine. Once Close marks EndClose, the machine returns to Wait and
 * releases the input lock. Close waits for the flow windows and sub parts to finish before tearing
 * everything down.
 */
using System.Collections;
using UnityEngine;

public class FieldGUIMenu : StateMenu
{
	public enum CloseEvent
	{
		Button,
		Num
	}

	private enum FieldGUIMenuStatus
	{
		Wait,
		StartClose,
		UnderClosing,
		EndClose
	}

	private FieldMenuCommand recordMenuCommand;

	private FieldMenuCursorRecordBuffer cursorRecBuf;

	private bool updateGUIMenu;

	private FieldGUIMenu.FieldGUIMenuStatus currentStatus;

	private bool requestClose;

	private FieldMenuCommand.Main currentCommand;

	public bool RestoreUI
	{
		get;
		set;
	}

	/// <summary>
	/// One slot per CloseEvent, sized by CloseEvent.Num; only the Button slot is ever invoked.
	/// </summary>
	private FieldGUIMenuPressCloseDelegate[] pressCloseDelegate = new FieldGUIMenuPressCloseDelegate[1];

	public static bool IsEndMenu
	{
		get;
		set;
	}

	/// <summary>
	/// The cursor buffer is created in Start, so destruction disposes of it after terminating the
	/// menu. The interface is popped only when the menu is still open and leak measures are on.
	/// </summary>
	private void OnDestroy()
	{
		if (TouchGameUtility.fieldMenuOpened && UIDebug.IsMeasuresMemoryLeak)
		{
			this.TermPhysicalButtonManager();
		}
		this.TermFieldGUIMenu();
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.cursorRecBuf.DestroyBuffer();
		}
		this.cursorRecBuf.Dispose();
		this.cursorRecBuf = null;
	}

	private void Awake()
	{
		// Starts true so Close runs its full teardown; when false, Close skips straight to
		// EndClose.
		FieldGUIMenu.IsEndMenu = true;
		this.RestoreUI = true;
	}

	private void Start()
	{
		this.cursorRecBuf = new FieldMenuCursorRecordBuffer();
	}

	private void InitFieldGUIMenu()
	{
		this.InitFlowParam();
		this.InitFieldMenuCommand();
	}

	private void TermFieldGUIMenu()
	{
		this.TermFlowParam();
		this.TermFieldMenuCommand();
	}

	private void Update()
	{
		if (this.updateGUIMenu)
		{
			this.UpdateGUIMenu();
		}
	}

	public override void OnClickPhysicalBackButton()
	{
		// The back button is acted on only when the character tab currently has a close or
		// back-close available.
		if (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().IsThereCloseOrBackClose())
		{
			base.OnClickPhysicalBackButton();
			this.PressBack();
		}
	}

	public override bool CanOpenQuitDialog()
	{
		bool result = false;
		FieldCharacterTab fieldCharacterTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get();
		// Without a character tab, the quit dialog is refused.
		if (fieldCharacterTab != null)
		{
			result = fieldCharacterTab.CanOpenQuitDialog();
		}
		return result;
	}

	public void StartCloseMenu()
	{
		// Ignores repeated requests until the current close has finished and updateGUIMenu is
		// cleared again.
		if (this.requestClose || this.updateGUIMenu)
		{
			return;
		}
		this.requestClose = true;
		this.updateGUIMenu = true;
		// Locks input under the game object's name; EndClose and Close unlock that same key.
		UICamera.LockInput(base.gameObject.name);
	}

	private void UpdateGUIMenu()
	{
		switch (this.currentStatus)
		{
		case FieldGUIMenu.FieldGUIMenuStatus.Wait:
			if (this.requestClose)
			{
				UIDebug.LogWarning("Receive Field Menu Close Request");
				this.requestClose = false;
				this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.StartClose;
			}
			break;
		case FieldGUIMenu.FieldGUIMenuStatus.StartClose:
			this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.UnderClosing;
			// Close sets currentStatus to EndClose when done, which moves the machine on; until
			// then UnderClosing only logs.
			base.StartCoroutine("Close");
			break;
		case FieldGUIMenu.FieldGUIMenuStatus.UnderClosing:
			UIDebug.Log("Field Menu Under Closing...");
			break;
		case FieldGUIMenu.FieldGUIMenuStatus.EndClose:
			this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.Wait;
			this.updateGUIMenu = false;
			// UnlockInput is called until it returns below 1, so nested locks under this name are
			// all released.
			while (1 <= UICamera.UnlockInput(base.gameObject.name))
			{
			}
			break;
		}
	}

	public override void Open()
	{
		// The open flag is shared, so a second Open while a menu is open does nothing.
		if (TouchGameUtility.fieldMenuOpened)
		{
			return;
		}
		TouchGameUtility.fieldMenuOpened = true;
		this.InitFieldGUIMenu();
		this.InitPhysicalButtonManager();
		this.ResetFlowParam();
		this.StartFieldMenu();
		this.StartFieldMenuSubParts();
		StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().StartMenu();
		this.SetMenuCommand(FieldMenuCommand.Main.None);
		App.captureNGUI.Enable(null, false);
	}

	public override IEnumerator Close()
	{
		if (!FieldGUIMenu.IsEndMenu)
		{
			this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.EndClose;
			yield break;
		}
		if (!TouchGameUtility.fieldMenuOpened)
		{
			this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.EndClose;
			yield break;
		}
		// Windows and sub parts are all told to close first, then waited on frame by frame, plus
		// one extra frame, before teardown.
		this.EndMenuFlow();
		this.CloseMenuFlowWindows();
		this.EndFieldMenuSubParts();
		while (!this.WaitCloseMenuFlowWindows())
		{
			yield return 0;
		}
		while (!this.IsEndFieldMenuSubParts())
		{
			yield return 0;
		}
		yield return 0;
		// RestoreUI applies to one close only and is reset to true right after.
		this.EndFieldMenu(this.RestoreUI);
		this.RestoreUI = true;
		this.SetMenuCommand(FieldMenuCommand.Main.None);
		this.TermFieldGUIMenu();
		this.TermPhysicalButtonManager();
		RadioButtonGroup.RemoveAllGroup();
		ResourceUnloader.CallDirect();
		do
		{
		}
		while (1 <= UICamera.UnlockInput(base.gameObject.name));
		// Cleared only after teardown, so an Open during the close still returns early.
		TouchGameUtility.fieldMenuOpened = false;
		App.captureNGUI.Disable();
		dq_main.GetMainDrawInfo().SetBit(4, false);
		this.currentStatus = FieldGUIMenu.FieldGUIMenuStatus.EndClose;
		yield break;
	}

	protected override void StartCloseButtonDelegate()
	{
		if (this.pressCloseDelegate[0] != null)
		{
			this.pressCloseDelegate[0]();
		}
	}

	public void SetPressCloseDelegate(FieldGUIMenu.CloseEvent closeEvent, FieldGUIMenuPressCloseDelegate dFunc)
	{
		this.pressCloseDelegate[(int)closeEvent] = dFunc;
	}

	public void EventCloseDelegate()
	{
		if (this.pressCloseDelegate[0] != null)
		{
			this.pressCloseDelegate[0]();
		}
	}

	public void StartCloseByMagic()
	{
		this.StartCloseButtonDelegate();
	}

	private void InitFieldMenuCommand()
	{
		this.recordMenuCommand = new FieldMenuCommand();
		this.recordMenuCommand.Init();
	}

	private void TermFieldMenuCommand()
	{
		if (this.recordMenuCommand != null)
		{
			this.recordMenuCommand.Term();
			this.recordMenuCommand = null;
		}
	}

	public void SetMenuCommand(FieldMenuCommand.Main newCmd)
	{
		this.currentCommand = newCmd;
	}

	public FieldMenuCommand.Main GetMenuCommand()
	{
		return this.currentCommand;
	}

	private void StartFieldMenu()
	{
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.FieldMenu);
		// The buffer lives from here until EndFieldMenu calls DestroyBuffer.
		this.cursorRecBuf.CreateBuffer();
	}

	private void EndFieldMenu(bool restoreUI)
	{
		this.cursorRecBuf.DestroyBuffer();
		if (restoreUI)
		{
			this.RestoreFieldUI();
		}
	}

	private void StartFieldMenuSubParts()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().Begin();
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().Begin();
		StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().Begin();
	}

	private void EndFieldMenuSubParts()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().CloseButton();
		StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().CloseButton();
		StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().CloseButton();
	}

	private bool IsEndFieldMenuSubParts()
	{
		bool result = false;
		// True only when all three sub parts report that their quit has ended; Close polls this
		// each frame.
		if (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().CheckQuitEnd() && StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().CheckQuitEnd() && StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().CheckQuitEnd())
		{
			result = true;
		}
		return result;
	}

	public bool IsReadyToUseFieldMenuSubParts()
	{
		bool result = false;
		// Mirrors IsEndFieldMenuSubParts, but checks the ready-to-use status of all three parts.
		if (StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().IsStatusReadyToUse() && StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().IsStatusReadyToUse() && StateFlowBaseTemplate<CommonOther, CommonOtherStatus>.Get().IsStatusReadyToUse())
		{
			result = true;
		}
		return result;
	}

	public void RestoreFieldUI()
	{
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.FieldMenu);
	}

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}
}
