/*
 * Implements an on-screen eight-direction pad for field movement as a Unity component. UI press
 * and drag messages record one tracked finger's begin and current positions. Once Start has found
 * the auto-run panel, each Update has UpdateInput turn those positions into a direction relative
 * to the pad origin; CalcPadInfo maps it to one of eight sectors, and SetPadDrawInfo highlights
 * that arrow and moves the center lever. While auto-run mode is on, a fixed forward direction
 * replaces touch input. A center button dispatches clicks to one of two handlers chosen by the
 * drawBit flags, and CheckAfterInput and ClearAfterInput decide once per frame whether its
 * animation needs refreshing.
 */
using UnityEngine;
using System.Collections;

public class VirtualPadDir8 : MonoBehaviour
{
	
	public UIImageButton centerLever;
	public UISprite buttonBase;

	/// <summary>
	/// Sizes btnObject, btnObjectWrapper and renderersArrow, and CalcPadInfo only yields sector
	/// indices 0 to 7 within it.
	/// </summary>
	private const int PAD_DIR_NUM = 8;

	/// <summary>
	/// 入力がない（中心）
	/// </summary>
	private const int PAD_DIR_INVALID = -1;
	
	private const int INVALID_FINGER_ID = -1;

	private const float TOUCH_AREA_SIZE = 203f;
	/// <summary>
	/// Reaches the stick through radiusClamp, where it is halved into a dead zone, and
	/// SetCenterLeverPos also uses it directly as the lever's return step.
	/// </summary>
	private const float RADIUS_CLAMP = 40f;
	private const float CENTER_MOVE_DIST = 45f;
	private const float CENTER_MOVE_DIST_SUB = 5f;
	
	/// <summary>
	/// Small-pad counterparts of the four values above, each about 0.405 times its normal value
	/// (82.19632 / 203); UpdateThreshold switches touchAreaSize and radiusClamp to the first two.
	/// </summary>
	private const float S_TOUCH_AREA_SIZE = 82.19632f;
	private const float S_RADIUS_CLAMP = 16.19632f;
	private const float S_CENTER_MOVE_DIST = 18.22086f;
	private const float S_CENTER_MOVE_DIST_SUB = 2.02454f;
	
	/// <summary>
	/// Distance in local units the lever is pushed toward the input direction in SetPadDrawInfo; it
	/// is a constant, so UpdateThreshold does not change it.
	/// </summary>
	private const float centerMoveDist = CENTER_MOVE_DIST;
	private const float centerMoveDistSub = CENTER_MOVE_DIST_SUB;
	/// <summary>
	/// Lerp rate per second in AutoRunButtonTransition: each frame the button covers 8 × deltaTime
	/// of the remaining gap, about 13% at 60 fps.
	/// </summary>
	private const float autoRunButtonDamping = 8.0f;

	/// <summary>
	/// The second group restarts at 0, so ChildBaseCenter shares its value with ObjBase, and
	/// Child_pivot_num equals Child_pivot_07 (8) rather than being a count.
	/// </summary>
	private enum ListIndex
	{
		ObjBase = 0,
		ObjParts00,									//!< 前方
		ObjParts01,									//!< 前左方
		ObjParts02,									//!< 左方
		ObjParts03,									//!< 左後方
		ObjParts04,									//!< 後方
		ObjParts05,									//!< 後右方
		ObjParts06,									//!< 右方
		ObjParts07,									//!< 右前方
		ObjNum,
		ChildBaseCenter = 0,
		Child_pivot_00,
		Child_pivot_01,
		Child_pivot_02,
		Child_pivot_03,
		Child_pivot_04,
		Child_pivot_05,
		Child_pivot_06,
		Child_pivot_07,
		Child_pivot_num = Child_pivot_07
	}

	/// <summary>
	/// Bit positions in drawBit and indices into clickInf; Num (2) sizes both, and when several
	/// bits are set the higher one wins in ClickCenterButtonAction.
	/// </summary>
	public enum ActiveBit
	{
		AnyTouch = 0,
		MessageClick,
		Num
	}

	/// <summary>
	/// Must hold PAD_DIR_NUM entries, each with at least one child, because Awake wraps the first
	/// child of each entry.
	/// </summary>
	public GameObject[] btnObject = new GameObject[PAD_DIR_NUM];
	private ButtonUtility[] btnObjectWrapper = new ButtonUtility[PAD_DIR_NUM];
	private Vector2 touchAreaSize = new Vector2 (TOUCH_AREA_SIZE, TOUCH_AREA_SIZE);
	private float radiusClamp = RADIUS_CLAMP;
	private GameObject autoRunButton;
	private AutoPanelWindow autoRunWindow;
	private UISprite[] renderers;
	private UISprite[] renderersArrow;
	private Vector3 autoRunDefaultPos;
	private Vector2 directionValue = Vector2.zero;
	/// <summary>
	/// Touch ID of the finger that began the current drag, or INVALID_FINGER_ID; only this finger
	/// updates baseObjDragCurrentPos.
	/// </summary>
	private int baseObjFingerId = INVALID_FINGER_ID;
	private PrefabTag windowPrefabTag;
	private bool m_Start = false;
	private bool anywhareInputMode;
	private bool isAnywhareInput;
	private int dir8;
	private bool btnUpdateFg;
	/// <summary>
	/// The pad collider's rectangle in real-screen coordinates; a drag starts an operation only if
	/// it began inside this area.
	/// </summary>
	private Rect currentValidAreaLB;
	/// <summary>
	/// Screen position of the pad centre, used as the stick origin; it is recomputed at each
	/// StartOperation and on Mirror.
	/// </summary>
	private Vector2 padOriginLB;
	private bool isBaseObjDragging;
	private Vector2 baseObjDragBeginPos;
	private Vector2 baseObjDragCurrentPos;
	private int touchCount;
	private float	autoBtnPositionY;
	private bool centerPress;
	private bool invalidClick;
	private bool isCenterPressFalse;
	private bool isClick;
	/// <summary>
	/// One flag per ActiveBit requesting center-button handling; UpdateActiveBaseCenter copies it,
	/// packed into ints, into drawBitArray.
	/// </summary>
	private BitArray drawBit;
	private int[] drawBitArray;
	private bool enableUpdateBaseCenter;
	private VirtualPadCenterButton centerButton;
	private ButtonInvokeInf[] clickInf;		//インスタンスはAwakeで生成する。

	///======================================================
	/// level
	///======================================================
	public void UpdateThreshold(VirtualPadWindow.VirtualPadSize esize) {
		// Only the touch area and the dead-zone radius change, and they take effect on the next
		// VirtualPadAnalogStick call.
		if(esize == VirtualPadWindow.VirtualPadSize.Small)
		{
			touchAreaSize = new Vector2 (S_TOUCH_AREA_SIZE, S_TOUCH_AREA_SIZE);
			radiusClamp = S_RADIUS_CLAMP;
		}
		else{
			touchAreaSize = new Vector2 (TOUCH_AREA_SIZE, TOUCH_AREA_SIZE);
			radiusClamp = RADIUS_CLAMP;
		}
	}


	///======================================================
	/// get
	///======================================================
	public bool IsReadyVirtualPad {
		get {return m_Start;}
	}

	public bool isOperating {
		get;
		private set;
	}

	public Vector2 direction {
		get {
			return directionValue;
		}
		// Any nonzero direction latches isAnyMove to true. Only the center-button press and click
		// handlers clear it, so it records movement since the last center press or click.
		private set {
			directionValue = value;
			if(directionValue != Vector2.zero){
				isAnyMove = true;
			}
		}
	}
	public bool isAnyMove {
		get;
		private set;
	}

	public bool isAutorun {
		get;
		private set;
	}
	
	public bool isSpeedUp {
		get;
		private set;
	}
	
	public bool isShow {
		get;
		private set;
	}

	public bool isTalkCancelBlock {
		get;
		private set;
	}

	public void DebugSetDir(Vector2 dir) {
	}

	/// <summary>
	/// 最初に呼ばれる。参照を取ってくる。
	/// </summary>
	void Awake()
	{
		centerPress = false;
		isAnyMove = false;

		this.m_Start = false;
		// PrefabTag is required: its otherGameObjectList supplies the base sprites and its
		// prefabChildList supplies the arrow sprites, and all of them start hidden until
		// Visible(true).
		windowPrefabTag = GetComponent<PrefabTag>();
		dir8 = PAD_DIR_INVALID;
		btnUpdateFg = true;
		
		for ( int i = 0; i < btnObjectWrapper.Length; ++i )
		{
			btnObjectWrapper [ i ] = new ButtonUtility (btnObject [ i ].transform.GetChild ( 0 ).gameObject);
		}

		if( buttonBase.collider != null ){
			buttonBase.collider.enabled = false;
		}

		InitCenterButton();

		renderers = new UISprite[windowPrefabTag.otherGameObjectList.Length];
		for (  int i = 0; i < windowPrefabTag.otherGameObjectList.Length; ++i )
		{
			renderers [ i ] = windowPrefabTag.otherGameObjectList [ i ].GetComponentInChildren<UISprite>();
			renderers [ i ].enabled = false;
		}

		renderersArrow = new UISprite[ PAD_DIR_NUM ];

		// objindex starts at 1, so prefabChildList entry 0 is skipped and entries 1 to 8 map to
		// arrows 0 to 7.
		for( int index = 0, objindex = 1; index < PAD_DIR_NUM; ++index, ++objindex )
		{
			renderersArrow [ index ]  = windowPrefabTag.prefabChildList[ objindex ].spriteList[ 0 ];
			renderersArrow [ index ].enabled = false;
		}

	}

	/// <summary>
	/// 実行開始時に呼ばれる。
	/// </summary>
	IEnumerator Start()
	{
		AutoPanelWindow autoPanel = FieldGUIManager.Controller.AutoPanel;

		// Polls once per frame until the auto-panel window exists and the center button has
		// created its window; m_Start stays false meanwhile, so Update does nothing beyond the
		// drag reset.
		while( autoPanel == null || autoPanel.windowInstance == null || !centerButton.IsCreateWindow )
		{
			yield return 0;
			autoPanel = FieldGUIManager.Controller.AutoPanel;
		}
		
		this.autoRunWindow = autoPanel;
		autoRunButton = autoPanel.windowInstance;



		// The default position is captured before ShowAutoButton(false), which moves the button
		// back to it.
		this.autoRunDefaultPos = autoRunButton.transform.localPosition;
		AwakeInput();
		ShowAutoButton( false );
		SetCenterLeverPos( Vector2.zero );
		this.m_Start = true;
		ClearAfterInput();
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる。
	/// </summary>
	void Update()
	{
		// Runs even before Start completes, so a drag cannot outlive a frame with no touches.
		if( Input.touchCount == 0 )
		{
			EndBaseObjDrag();
		}
		
		if(!this.m_Start) return;

		if( !FieldGUIManager.Get().IsInitControl ){ return; }
		
		// After an anywhere-input touch, the forward direction stays fixed and pad processing is
		// skipped until ResetInput clears isAnywhareInput.
		if( this.isAnywhareInput ){ return; }

		// UpdateInput returns false only on the frame it enters anywhere-input.
		if( !UpdateInput () ) return;
		
		CalcPadInfo();
		SetPadDrawInfo();
		AutoRunButtonTransition();
		CheckAfterInput();
		// The center animation is refreshed at most once per frame, after CheckAfterInput may have
		// requested it; ClearAfterInput then drops the per-frame click flags.
		if( enableUpdateBaseCenter )
		{
			UpdateActiveBaseCenter();
			enableUpdateBaseCenter = false;
		}
		ClearAfterInput();
	}

	private void OnEnable()
	{
		// Forces the arrows and lever to be redrawn from the current direction when the component
		// is re-enabled.
		btnUpdateFg = true;
		CalcPadInfo();
		SetPadDrawInfo();
	}

	private void OnDisable()
	{
		// Returns every arrow to its default sprite and clears btnUpdateFg.
		ResetButtonInfo();
	}
	
	/// <summary>
	/// 表示・非表示切り替え
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void Show( bool show )
	{
		this.isShow = show;
		
		Visible ( show );
		
		// Hiding also ends any touch operation and leaves auto-run, so no direction persists while
		// the pad is hidden.
		if( !show )
		{
			EndOperation();
			ResetAutoButton ();
		}
	}

	/// <summary>
	/// 可視性のオフオン
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	private void Visible ( bool visible )
	{
		foreach( UISprite sp in renderers )
		{
			sp.enabled = visible;
		}
		foreach(UISprite spA in renderersArrow)
		{
			spA.enabled = visible;
		}
		collider.enabled = visible;
		centerButton.Visible ( visible );
	}
	/// <summary>
	/// パッドボタンの入力遮断
	/// </summary>
	/// <param name="flag">True to block input.</param>
	public void BlockInput( bool flag ) {
		// Disabling the component stops Update and triggers OnDisable, which resets the arrow
		// sprites; re-enabling triggers OnEnable, which redraws them.
		if (flag) {
			base.enabled = false;
		} else {
			base.enabled = true;
		}
	}

	/// <summary>
	/// シーンチェンジ抜けた時しょり
	/// </summary>
	public void ResetAtSceneChange() 
	{
		ResetInput();
	}

	/// <summary>
	/// event終了時の初期化を行う。
	/// </summary>
	public void PadEventInit() {
		this.direction = Vector2.zero;
	}
	/// <summary>
	/// 終了時の初期化を行う。
	/// </summary>
	public void PadEventInit2() {
		this.ResetInput ();
	}

	
	/// <summary>
	/// ミラー設定が入った時、有効エリア、原点座標の変換を行う
	/// </summary>
	public void Mirror( bool isMirror )
	{
		CalcValidAreaLB( ref currentValidAreaLB );
		CalcPadOriginPos();

		// Only the x of the stored auto-run position is negated, so two calls with true flip it
		// back.
		if( isMirror )
		{
			autoRunDefaultPos.x *= -1;
		}
	}
	
	/// <summary>
	/// 任意のタッチで移動させる
	/// </summary>
	/// <param name="on">If set to <c>true</c> on.</param>
	public void SetAnywhareInputMode ( bool on )
	{
		this.anywhareInputMode = on;	
		this.ResetInput ();
	}

	/// <summary>
	///  ボタンの設定内容をリセットする。
	/// </summary>
	private void ResetButtonInfo()
	{
		
		for ( int i = 0; i < btnObjectWrapper.Length; ++i )
		{
			if ( btnObjectWrapper [ i ] == null ) continue;
			btnObjectWrapper [ i ].ChangeToDefaultSprite ();
		}

		btnUpdateFg = false;
	}

	/// <summary>
	/// センターレバーの表示位置設定
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	private void SetCenterLeverPos( Vector2 targetPos )
	{
		if (centerLever != null && centerLever.enabled)
		{
			Vector2 p = targetPos;
			// A nonzero target is placed directly. A zero target makes the lever ease back: from
			// (100, 0) it moves RADIUS_CLAMP = 40 units toward the centre, to (60, 0), and once
			// within 40 units it snaps to the origin.
			if(targetPos == Vector2.zero)
			{
				p = centerLever.transform.localPosition;
				Vector2 dir = (targetPos - p);
				if(dir!=Vector2.zero)
				{
					float dist = Vector2.Distance(p, targetPos);
					if(dist>RADIUS_CLAMP)
					{
						dir.Normalize();
						dir = dir*RADIUS_CLAMP;
						p = p+dir;
					}
					else{
						p = Vector2.zero;
					}
				}
			}
			centerLever.transform.localPosition = new Vector3(p.x, p.y, centerLever.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// 回転筐体検知、方向入力検知
	/// </summary>
	private void CalcPadInfo()
	{
		int dir8Before = dir8;
		
		if(direction == Vector2.zero)
		{
			dir8 = PAD_DIR_INVALID;
		}
		else
		{
			// Adding 180 shifts Atan2 into 0 to 360, and the extra 22.5 centres each 45° sector.
			// For example, (0, 1) gives 270, then 292.5, truncated to 292, and 292 / 45 = 6; (-1,
			// 0) gives 360, then 382 % 360 = 22, which is sector 0.
			float rad = Mathf.Atan2( direction.y, direction.x );
			float deg = rad * 180.0f / Mathf.PI + 180.0f;
			
			dir8 = ((int)(deg + 22.5f) % 360) / 45;
		}

		// Sets btnUpdateFg when the sector changes; SetPadDrawInfo skips its work while that flag
		// is false.
		if( dir8 != dir8Before ) btnUpdateFg = true;
	}

	private void SetPadDrawInfo()
	{
		if( !btnUpdateFg ) return;

		for ( int i = 0; i < btnObjectWrapper.Length; ++i )
		{
			if ( btnObjectWrapper [ i ] == null ) continue;
			btnObjectWrapper [ i ].ChangeToDefaultSprite ();
		}

		if ( dir8 != PAD_DIR_INVALID && dir8 < btnObjectWrapper.Length) 
		{
			btnObjectWrapper [ dir8 ].ChangeToSelectedSprite ();
		}

		// Normalize keeps a zero vector at zero, so with no input the lever eases back; otherwise
		// it sits centerMoveDist units along the direction, whatever the stick's magnitude.
		Vector2 targetPos = direction;
		targetPos.Normalize ();

		targetPos *= centerMoveDist;

		SetCenterLeverPos ( targetPos );
	}
	
	private void AwakeInput()
	{
		CalcValidAreaLB( ref currentValidAreaLB );
		ResetInput();
	}

	private void CalcValidAreaLB( ref Rect area )
	{
		// Requires this object's collider to be a BoxCollider. The rectangle's corner is the box
		// centre minus half its size in world x and y, before conversion from GUI axes and base
		// size to the real screen.
		BoxCollider boxCollider = collider as BoxCollider;
		Rect baseRect = new Rect( base.transform.position.x + boxCollider.center.x - boxCollider.size.x / 2.0f,
		                               base.transform.position.y + boxCollider.center.y - boxCollider.size.y / 2.0f,
		                               boxCollider.size.x, boxCollider.size.y );

		TouchInputEventBase.ConvertAxisGUIToUnity( ref area, baseRect );
		TouchInputEventBase.ConvertBaseToRealRect( ref area, area );
		
	}
	
	private void CalcPadOriginPos()
	{
		// Puts the pad origin through the same GUI-to-screen conversion so that it shares
		// coordinates with the touch positions.
		Vector2 padOrigin = base.transform.position;
		TouchInputEventBase.AdjustPos ( ref padOrigin, true );
		
		TouchInputEventBase.ConvertAxisGUIToUnity(
			 ref padOriginLB
			,padOrigin );

		TouchInputEventBase.ConvertBaseToRealPos(
			 ref padOriginLB
			,padOriginLB );
	}
	
	private void ResetInput()
	{
		// Sets isOperating false directly rather than through EndOperation, and does not end the
		// drag, so isBaseObjDragging may remain set.
		this.isOperating = false;
		this.direction = Vector2.zero;
		this.isTalkCancelBlock = false;
		this.isAnywhareInput = false;
		ResetAutoButton ();
		ResetSpeedUpButton ();
		ClearAfterInput ();
	}
	
	private bool UpdateInput( )
	{
		// A fade block ends the operation and resets the center button, yet still returns true so
		// the pad redraws with zero direction.
		if( UICamera.IsFadeBlockInput() )
		{
			EndOperation();
			ClearActiveBaseCenter();
			UpdateActiveBaseCenter();
			if(centerButton != null){
				centerButton.InitCenterAnim();
			}
			return true;
		}

		// Consumes the mode: the direction is set forward once, and anywhareInputMode is cleared,
		// so only the first press triggers it.
		if ( this.anywhareInputMode && BackEndCollider.Instance.IsPress() )
		{
			this.direction = new Vector2( 0.0f, 1.0f );
			this.isAnywhareInput = true;
			this.anywhareInputMode = false;
			return false;
		}
		
		if ( this.isAutorun )
		{		
			if( dq_main.GetActiveScene().GetActiveCamera().IsRotBackFlag() )	// カメラが正面状態に戻るまでは止める
			{
				direction = Vector2.zero;
			}else{
				direction = new Vector2( 0.0f, 1.0f );
			}
			
			return true;
		}
		
		if( !this.isBaseObjDragging )
		{
			EndOperation();
			return true;
		}

		// An operation starts only if the drag began inside the valid area; a drag that starts
		// outside gives no direction, even if the finger later moves inside.
		if(!this.isOperating)
		{
			Vector2 addedBeginPosLB = this.baseObjDragBeginPos;

			if ( this.currentValidAreaLB.Contains( addedBeginPosLB ) )
			{
				StartOperation ( this.baseObjFingerId, this.isAutorun );
			}
		}
		
		if ( this.isOperating )
		{
			Vector2 addedCurrentPosLB;
			
			addedCurrentPosLB = this.baseObjDragCurrentPos;

			// While the talk-cancel block is on, the previous direction is kept unchanged.
			if(!isTalkCancelBlock)
			{
				this.direction = VirtualPadAnalogStick( addedCurrentPosLB );
			}	
		}
		
		return true;
	}
	
	/// <summary>
	/// UIのタッチ遮断
	/// </summary>
	private FieldGUIManager.HideRequestPatturn GetPadTouchType()
	{
		// Any controller type not listed below falls back to PadTouch.
		FieldGUIManager.HideRequestPatturn requestType = FieldGUIManager.HideRequestPatturn.PadTouch;
		switch (FieldGUIManager.Controller.Type)
		{
		case FieldControllerType.GodBird:
			requestType = FieldGUIManager.HideRequestPatturn.PadTouchShincho;
			break;
		case FieldControllerType.Ship:
			requestType = FieldGUIManager.HideRequestPatturn.PadTouchShip;
			break;
		case FieldControllerType.Topo:
			requestType = FieldGUIManager.HideRequestPatturn.PadTouchTopo;
			break;
		}
		return requestType;
	}
	
	/// <summary>
	/// オートランボタンのUI遮断
	/// </summary>
	private FieldGUIManager.HideRequestPatturn GetAutoRunType()
	{
		// Only Topo differs; GodBird, Ship and every other type use AutoRun.
		FieldGUIManager.HideRequestPatturn requestType = FieldGUIManager.HideRequestPatturn.AutoRun;
		switch(FieldGUIManager.Controller.Type)
		{
		case FieldControllerType.GodBird:
			requestType = FieldGUIManager.HideRequestPatturn.AutoRun;
			break;
		case FieldControllerType.Ship:
			requestType = FieldGUIManager.HideRequestPatturn.AutoRun;
			break;
		case FieldControllerType.Topo:
			requestType = FieldGUIManager.HideRequestPatturn.AutoRunTopo;
			break;
		}
		return requestType;
	}
	
	/// <summary>
	/// 操作開始
	/// </summary>
	/// <param name="finger_id">Finger_id.</param>
	/// <param name="autorun">If set to <c>true</c> autorun.</param>
	private void StartOperation( int finger_id, bool autorun )
	{
		// The guard keeps repeated calls from issuing a second hide request; with autorun true no
		// pad-touch hide is requested.
		if( this.isOperating ) return;
		this.isOperating = true;
		CalcPadOriginPos();
		
		if( !autorun )
		{
			FieldGUIManager.Get().HideRequest ( GetPadTouchType() );
		}
		UIDebug.Log( "start operation" );
	}
	/// <summary>
	/// 操作終了
	/// </summary>
	private void EndOperation()
	{
		// Does nothing when no operation is running, so its restore requests pair with an earlier
		// StartOperation or PressAutoRun.
		if( !this.isOperating ) return;
		this.isOperating = false;
		this.direction = Vector2.zero;
		this.EndBaseObjDrag();
		FieldGUIManager.Get().RestoreRequest ( GetPadTouchType() );
		FieldGUIManager.Get ().RestoreRequest ( GetAutoRunType() );
		UIDebug.Log ( "end operation" );
	}
	
	Vector2 VirtualPadAnalogStick( Vector2 posLB )
	{
		// The dead zone is radiusClamp × ratio.x / 2, and the scale is half the touch area. With
		// ratio 1 on the normal pad, offsets under 20 px give zero, (50.75, 0) gives (0.5, 0), and
		// (203, 0) gives 2.0, which is normalized to (1, 0).
		Vector2 operationVector = posLB - this.padOriginLB;

		float clampRadiusConverted = radiusClamp * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x /2.0f;

		// 微小入力で反応しないための不感エリア
		if ( operationVector.magnitude < clampRadiusConverted )
		{
			operationVector.x = 0.0f;
			operationVector.y = 0.0f;
		}
		
		// canvasサイズがWVGA固定出ない可能性があるため、BaseResolutionで割らない。（FootPanelの１/2）
		operationVector.x /= touchAreaSize.x / 2.0f * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.x;
		operationVector.y /= touchAreaSize.y / 2.0f * TouchInputEventBase.ConvertRatio_GUIBaseToRealScreen.y;
		
		if( operationVector.sqrMagnitude > 1.0f ) operationVector.Normalize();
		
		return operationVector;
		
	}
	
	private void OnDrag( Vector2 delta )
	{
		// Drag and press messages share StartBaseObjDrag, which adopts the first finger and
		// afterwards follows only that finger's position.
		StartBaseObjDrag(UICamera.lastTouchPosition );
	}
	
	private void OnPress( bool isPressed )
	{
		if( isPressed )
		{
			touchCount += 1;
			StartBaseObjDrag(UICamera.lastTouchPosition );
		}
		else
		{
			// touchCount changes on every press and release, but only releasing the tracked finger
			// ends the drag.
			touchCount -= 1;
			if( this.baseObjFingerId == UICamera.currentTouchID ) EndBaseObjDrag();
		}
		
	}
	
	private void StartBaseObjDrag( Vector2 touchPos )
	{
		if( !isBaseObjDragging )
		{
			isBaseObjDragging = true;
			baseObjDragBeginPos = touchPos;
			baseObjFingerId = UICamera.currentTouchID;
		}
		
		if( baseObjFingerId == UICamera.currentTouchID )
		{
			baseObjDragCurrentPos = touchPos;
		}
	}
	
	private void EndBaseObjDrag()
	{
		
		if( isBaseObjDragging )
		{
			// Resets the positions and the finger ID so the next press becomes the tracked finger.
			isBaseObjDragging = false;
			baseObjDragBeginPos = Vector2.zero;			
			baseObjDragCurrentPos = Vector2.zero;
			baseObjFingerId = INVALID_FINGER_ID;
		}
	}

	/// <summary>
	/// centerが押されているか判定用。
	/// </summary>
	public bool isPressCenter {
		get {
			return centerPress;
		} 
	}
	
	public void PressAutoRun()
	{
		// Turning auto-run on hides the pad, marks an operation so a later EndOperation restores
		// the AutoRun hide request, zeroes the direction and sets rot_back. Turning it off shows
		// the pad and leaves isOperating for the next UpdateInput to clear.
		if( this.isAutorun )
		{
			ShowAutoButton( false );
			FieldGUIManager.Controller.CameraControl.SetAutoRunMode( false );
			Visible( true );
		}
		else
		{
			isOperating = true;
			this.direction = Vector2.zero;  
			FieldGUIManager.Controller.CameraControl.SetAutoRunMode( true );
			Visible( false );
			ShowAutoButton( true );
			FieldGUIManager.Get().HideRequest ( GetAutoRunType() );
			camctrl.unityControl.rot_back = true;
		}

		this.isAutorun = !this.isAutorun;
	}
	
	public void PressSpeedUp()
	{
		this.isSpeedUp = !this.isSpeedUp;
	}

	public void SetAutoRunButtonPosition(float f )
	{
		this.autoBtnPositionY = f;
	}
	
	/// <summary>
	/// 自動移動ボタンの表示・復元
	/// </summary>
	private void AutoRunButtonTransition()
	{
		if( !this.isAutorun ) return;
		
		Vector3 buttonPos = autoRunButton.transform.position;
		// Only y moves, toward the value given by SetAutoRunButtonPosition.
		buttonPos.y = Mathf.Lerp( buttonPos.y, autoBtnPositionY, autoRunButtonDamping * Time.deltaTime );
		autoRunButton.transform.position = buttonPos;
	}
	
	public void ResetAutoButton()
	{
		// Clears auto-run without toggling through PressAutoRun; the pad is shown again only if
		// the GUI manager allows the joypad to be shown.
		if( isAutorun )
		{
			FieldGUIManager.Controller.CameraControl.SetAutoRunMode( false );
			if( FieldGUIManager.Get().IsShowEnabled( FieldGUIManager.PredefinedIndex.Joypad ) )
			{
				Visible( true );
			}
			autoRunWindow.SetPressed( false );
			isAutorun = false;
		}
		ShowAutoButton( false );
	}
	
	public void ResetSpeedUpButton()
	{
		if(isSpeedUp)
		{
			autoRunWindow.SetPressed( false );
			isSpeedUp = false;
		}
	}

	private void ShowAutoButton( bool show ){
		// Only hiding has an effect, snapping the button back to its stored default position.
		if( !show ) {
			autoRunButton.transform.localPosition = autoRunDefaultPos;
		}
	}

	private void ClickCenterButtonAction()
	{
		UIDebug.Log("Run Center Action");
		//タッチ入力とDraw部位がアクティブの時は、タッチ入力を優先させる。
		for(int i = (int)ActiveBit.Num-1; i>=0; i--) {
			if(drawBit.Get(i)){
				UIButtonInvoke.PlayButtonInvokeInf(clickInf[i]);
				break;
			}
		}
		// All center requests are cleared after a single dispatch, which also schedules an
		// animation refresh.
		ClearActiveBaseCenter();
	}
	
	private void OnPressTrueCenterButton()
	{
		centerPress = true;
		isAnyMove = false;
		centerButton.SetCenterButtonAnime(VirtualPadCenterButton.AnimeState.Light);
	}
	
	private void OnPressFalseCenterButton()
	{
		UIDebug.Log("Center Press Off");
		centerPress = false;
		isCenterPressFalse = true;
	}
	
	private void OnClickCenterButton()
	{
		isClick = true;
		// A click counts only if there was no movement since the last center press or click;
		// either way isAnyMove is cleared afterwards.
		if(IsValidClickInput())
		{
			UIDebug.Log("Center Click is valid.");
			ClickCenterButtonAction();
			invalidClick = false;
		}
		else
		{
			UIDebug.Log("Center Click is invalid.");
			invalidClick = true;
		}
		isAnyMove = false;
	}
	
	private bool IsValidClickInput()
	{
		bool isValid = false;
		if( !isAnyMove )
		{
			//なんにも入力がなかったとき
			isValid = true;
		}
		return isValid;
	}
	
	private void CheckAfterInput()
	{
		// Requests a refresh after an invalid click, or after a release with no click in the same
		// frame, so the Light state set on press is replaced by Flashing or LightOut.
		if( invalidClick || ( isCenterPressFalse && !isClick ) )
		{
			enableUpdateBaseCenter = true;
		}
	}
	private void ClearAfterInput()
	{
		isCenterPressFalse = false;
		isClick = false;
		invalidClick = false;
	}

	/// <summary>
	/// centerObjectを作る
	/// </summary>
	void InitCenterButton()
	{
		centerButton = GetComponentInChildren<VirtualPadCenterButton>();
		CreateBaseCenterBit();
		CreateButtonInvokeInf();
	}

	void CreateBaseCenterBit()
	{
		drawBit = new BitArray((int)ActiveBit.Num);
		enableUpdateBaseCenter = false;
		// Gives 1 for Num = 2; BitArray.CopyTo packs 32 bits into each int, so one element holds
		// both flags.
		int index = ( (int)ActiveBit.Num + 1 ) / 2;
		drawBitArray = new int[ index ];
	}

	public bool IsEnableSetBaseCenter()
	{
		// True only when every base and arrow sprite is enabled, as after Visible(true); it is
		// also true when both lists are empty.
		bool result = true;
		foreach( UISprite sp in renderers )
		{
			result &=  sp.enabled;
		}
		foreach(UISprite spA in renderersArrow)
		{
			result &= spA.enabled;
		}
		return result;
	}

	public void SetActiveBaseCenter(bool sw, ActiveBit bit)
	{
		drawBit.Set((int)bit, sw);
		enableUpdateBaseCenter = true;
	}

	public  void ClearActiveBaseCenter()
	{
		drawBit.SetAll(false);
		enableUpdateBaseCenter = true;
	}
	
	public void SetTalkCancelBlock (bool sw)
	{
		this.isTalkCancelBlock = sw;

		// Blocking sets the base sprites to half alpha, the arrows to alpha 0 and disables the
		// collider; unblocking sets the base to full alpha and the arrows to 0.5.
		for(int i=0;i<renderers.Length;i++)
		{
			UISprite  r = renderers[i];
			Color color = r.color;
			if (sw){
				color.a = 0.5f;
			}else{
				color.a = 1f;
			}
			r.color = color;
		}
		
		for(int i=0;i<renderersArrow.Length;i++)
		{
			UISprite  r = renderersArrow[i];

			Color color = r.color;
			if (sw) {
				color.a = 0f;
			} else {
				color.a = 0.5f;
			}
			r.color = color;
		} 
		
		this.collider.enabled = !sw;
	}

	public void SetCenterEnableAtTalkCancelBlock(bool sw, bool is_select = false)
	{
		// The MessageClick request changes only when is_select is true, while the selector's
		// visibility always follows sw.
		if( is_select ) SetActiveBaseCenter(sw, ActiveBit.MessageClick);
		centerButton.VisibleAtSelector(sw);
	}

	void UpdateActiveBaseCenter()
	{
		drawBit.CopyTo(drawBitArray, 0);
		// Nonzero when any ActiveBit is set, which makes the button flash; with none set it goes
		// dark.
		if(drawBitArray[0] != 0)
		{
			centerButton.SetCenterButtonAnime( VirtualPadCenterButton.AnimeState.Flashing );
		}
		else
		{
			centerButton.SetCenterButtonAnime( VirtualPadCenterButton.AnimeState.LightOut );
		}
	}

	void CreateButtonInvokeInf()
	{
		// Order must match ActiveBit: AnyTouch goes to the GUI any-touch target and MessageClick
		// to the message window's OnSmartClick, so MessageWindowManager.Instance must exist when
		// Awake runs.
		clickInf = new ButtonInvokeInf[2];
		clickInf[0] = new ButtonInvokeInf(FieldGUIManager.GUIAnyTouch, "PlayInvoke", 0f);
		clickInf[1] = new ButtonInvokeInf(MessageWindowManager.Instance.Controller.WindowControl, "OnSmartClick", 0f);
	}

	public void SetCenterButtonAnime( VirtualPadCenterButton.AnimeState anmState )
	{
		centerButton.SetCenterButtonAnime(anmState);
	}
}
