/*
 * Holds battle-result and HP-recovery-plan records, a parts description, and a MonoBehaviour that
 * draws an on-screen pad with GUI repeat buttons. Each GUI pass of that behaviour draws the
 * direction keys and camera keys; a held key's callback writes a direction or adds to an
 * accumulated camera offset and raises a flag. The matching Update method then consumes the flag
 * in the same pass: it clears the direction when nothing was held, or turns the accumulated offset
 * into camera rotation. Awake registers the singleton and computes the screen-based scale that the
 * rotation math needs.
 */
using System;
using System.Collections.Generic;

//----- 構造体定義 -----

public class BTL_RESULTINFO : CppClass
{
	public int result;					// BTL_RESULT型のエラーコード
	public int dead_num;				// 死亡したユニット数
	public bool first_attack;			// 先制攻撃か？
	public int kaishin_num;			// 会心の一撃を出した回数
	public CHK_BTLROUND_INFO end_inf = new CHK_BTLROUND_INFO();

}

/*! @brief HP回復作戦の個別情報構造体１ */
public class FULL_HEAL_INFO_SUB
{
	public FULL_HEAL_INFO_SUB()
	{
		target_id = 0;
		a = 0;
		b = 0;
		c = 0.0f;
	}

	public FULL_HEAL_INFO_SUB( FULL_HEAL_INFO_SUB src )
	{
		target_id	= src.target_id;
		a			= src.a;
		b			= src.b;
		c			= src.c;
	}

	public void CopyTo( FULL_HEAL_INFO_SUB dst )
	{
		dst.target_id	= this.target_id;
		dst.a			= this.a;
		dst.b			= this.b;
		dst.c			= this.c;
	}

	public int target_id;
	public int a;
	public int b;
	public float c;	// target_pointの小数点以下（繰り上げ用）
}

/*! @brief HP回復作戦の共通情報構造体 */
public class FULL_HEAL_INFO : CppClass
{
	/// <summary>
	/// Sets target_id to -1 in all four sub entries to mark them as having no target, and indexes
	/// them directly, so each of the four table slots must already hold an object.
	/// </summary>
	public FULL_HEAL_INFO()
	{
		player_id		= -1;
		action_id		= ACTION_LIST_E.NULL;
		p_action		= null;
		sub_info[0].target_id = -1;
		sub_info[1].target_id = -1;
		sub_info[2].target_id = -1;
		sub_info[3].target_id = -1;
		use_mp			= 0;
		heal_minpts		= 0;
		total_mp		= 0;
	}

	/// <summary>
	/// Copies each sub entry field by field into this object's own table, bounded by this table's
	/// length, so src must have at least as many entries.
	/// </summary>
	public FULL_HEAL_INFO( FULL_HEAL_INFO src )
	{
		int i;
		player_id	= src.player_id;
		action_id	= src.action_id;
		p_action	= src.p_action;
		for( i=0; i < sub_info.Length; i++ )
			src.sub_info[i].CopyTo( sub_info[i] );
		use_mp		= src.use_mp;
		heal_minpts	= src.heal_minpts;
		total_mp	= src.total_mp;
	}

	/// <summary>
	/// Same copy as the copying constructor, but into an existing dst whose sub_info table must
	/// already be filled.
	/// </summary>
	public void CopyTo( FULL_HEAL_INFO dst )
	{
		int i;
		dst.player_id	= this.player_id;
		dst.action_id	= this.action_id;
		dst.p_action	= this.p_action;
		for( i=0; i < sub_info.Length; i++ )
			this.sub_info[i].CopyTo( dst.sub_info[i] );
		dst.use_mp		= this.use_mp;
		dst.heal_minpts	= this.heal_minpts;
		dst.total_mp	= this.total_mp;
	}

	public int player_id;					// 作戦を建てたプレイヤー
	public ACTION_LIST_E action_id;			// 適応するスキル
	public ACTION_DATA p_action;			// 適応されたスキルの詳細
	public FULL_HEAL_INFO_SUB[] sub_info = mg_memory.NEW_TABLE<FULL_HEAL_INFO_SUB>( null, 4 );		// 回復対象者に該当する情報
	public int use_mp;						// 消費魔力（１人回復に使われる魔力）
	public int heal_minpts;					// 回復対象者３人分の回復量が重複とした場合の一人の回復量の最低値
	public int total_mp;					// 消費魔力の総量（未使用、貢ぐ魔力計算用）
}

public class PUSHPARTS_OBJECTINFO
{
	/// <summary>
	/// Stores the name, the number of rotation divisions and the initial relative angle as given,
	/// with no checks.
	/// </summary>
	public PUSHPARTS_OBJECTINFO( string n, int d, float r )
	{
		name = n;
		div = d;
		init_rot = r;
	}

	public string name;//名前
	public int   div;//分割回転回数
	public float init_rot;//初期相対角度
}


public class VPS2DualShock2 : UnityEngine.MonoBehaviour
{
	// ボタンの座標
	private const float	btnOrgX		= -160f;
	private const float	btnOrgY		= -130f;

	// ボタンの表示半径
	private const float	btnRadX		= 80f;
	private const float	btnRadY		= 80f;

	// ボタンの座標（上）
	private const float	btnLUPX		= -160f;
	private const float	btnLUPY		= -50f;
	// ボタンの座標（下）
	private const float	btnLDOWNX	= -160f;
	private const float	btnLDOWNY	= -210f;
	// ボタンの座標（左）
	private const float	btnLLEFTX	= -240f;
	private const float	btnLLEFTY	= -130f;
	// ボタンの座標（右）
	private const float	btnLRIGHTX	= -80f;
	private const float	btnLRIGHTY	= -130f;

	// ボタンの表示矩形
	private const float	btnW		= 64f;
	private const float	btnH		= 64f;

	// カメラキーの座標
	private const float	camOrgX		= 0f;
	private const float	camOrgY		= -320f;

	// カメラキーの表示半径
	private const float	camRadX		= 180f;
	private const float	camRadY		= 40f;

	// カメラキーの座標（上）
	private const float	camCtrlUPX		= 0f;
	private const float	camCtrlUPY		= -280f;
	// カメラキーの座標（下）
	private const float	camCtrlDOWNX	= 0f;
	private const float	camCtrlDOWNY	= -360f;
	// カメラキーの座標（左）
	private const float	camCtrlLEFTX	= -180f;
	private const float	camCtrlLEFTY	= -320f;
	// カメラキーの座標（右）
	private const float	camCtrlRIGHTX	= 180f;
	private const float	camCtrlRIGHTY	= -320f;

	// カメラキーの表示矩形
	private const float	camCtrlW		= 128f;
	private const float	camCtrlH		= 64f;

	/// <summary>
	/// Up and down camera keys use this 64x64 size; left and right use the wider 128x64 size.
	/// </summary>
	private const float camCtrlSW		= 64f;		
	private const float camCtrlSH		= 64f;
		
	/// <summary>
	/// Each button carries its enum value, so the callbacks switch on that value and the array
	/// order has no effect.
	/// </summary>
	private readonly VPS2PadButton[] padLeftBtn = new VPS2PadButton[] {
		new VPS2PadButton( btnLUPX, btnLUPY, btnW, btnH, "UP", (int)VPS2PadLeft.UP )
	,	new VPS2PadButton( btnLDOWNX, btnLDOWNY, btnW, btnH, "DOWN", (int)VPS2PadLeft.DOWN )
	,	new VPS2PadButton( btnLLEFTX, btnLLEFTY, btnW, btnH, "LEFT", (int)VPS2PadLeft.LEFT )
	,	new VPS2PadButton( btnLRIGHTX, btnLRIGHTY, btnW, btnH, "RIGHT", (int)VPS2PadLeft.RIGHT )
	};

	//カメラキー（カメラの移動キー）
	private VPS2PadButton[] camCtrlBtn = new VPS2PadButton[] {
		new VPS2PadButton( camCtrlUPX,		camCtrlUPY,		camCtrlSW,	camCtrlSH,	"CAM\nUP",	(int)VPS2PadCtrl.CTRL_UP)	
	,	new VPS2PadButton( camCtrlDOWNX,	camCtrlDOWNY,	camCtrlSW,	camCtrlSH,	"CAM\nDOWN",(int)VPS2PadCtrl.CTRL_DOWN)
	,	new VPS2PadButton( camCtrlLEFTX,	camCtrlLEFTY,	camCtrlW,	camCtrlH,	"CAM LEFT",	(int)VPS2PadCtrl.CTRL_LEFT)
	,	new VPS2PadButton( camCtrlRIGHTX,	camCtrlRIGHTY,	camCtrlW,	camCtrlH,	"CAM RIGHT",(int)VPS2PadCtrl.CTRL_RIGHT)
	};

	// 移動方向更新フラグ
	private bool updateDirection = false;
	
	// 移動方向
	private UnityEngine.Vector2	directionValue = UnityEngine.Vector2.zero;

	// パブリックパラメータ・・・角速度（Cameraの２Ｄ回転（x周りとy周り）の角速度）
	public	float		rotationAngleSpeedX = 30.0f;
	public	float		rotationAngleSpeedY = 100.0f;

	// カメラへの指示パラメータ
	private float	moveScale;
	
	private float   camXadd = 0.45f;

	private float 	camYadd = 0.25f;

	// カメラキー用移動方向フラグ
	private bool hEnable = false;

	private bool vEnable = false;

	private bool updateCamCtrl = false;
	private UnityEngine.Vector2 addCam    = UnityEngine.Vector2.zero;
	private UnityEngine.Vector2 totalCam  = UnityEngine.Vector2.zero;
	
	// カメラキー用リセットカウンタ
	private int  resetCamCnt =  0;

	private static int  camCnt;

	#region 矩形ボタン定義
	private struct VPS2PadButton
	{
		public UnityEngine.Rect						view;
		public string								text;
		public int									value;
		public ButtonRepeatDelegate				brDel;

		// コンストラクタ
		public VPS2PadButton( float ox, float oy, float width, float height, string txt, int val ) 
		{
			// The rect's x is the converted x minus half the width, which centres the key
			// horizontally; its y is the converted y plus half the height. For UP that gives x =
			// pos.x - 32 and y = pos.y + 32.
			UnityEngine.Vector2 pos = GUIUtility.CCToLT( ox, oy );

			view = new UnityEngine.Rect(pos.x - width / 2f, pos.y + height / 2f, width, height );
			text  = txt;
			value = val;
			brDel = null;

		}
	}

	private delegate void ButtonRepeatDelegate( int opt1, int opt2 );
	#endregion

	public UnityEngine.Vector2 direction
	{
		get { return directionValue; }
		private set {
			directionValue = value;
			// Once any non-zero direction is set, isAnyMove stays true; nothing in this class sets
			// it back to false.
			if (directionValue != UnityEngine.Vector2.zero) { isAnyMove = true; }
		}
	}
	public bool isAnyMove { get; private set; }

	private static VPS2DualShock2 instance = null;
	public  static VPS2DualShock2 Get() { return instance; }

	void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else {
			// A second instance fires the assert but still replaces the first, so the last Awake
			// wins.
			Debug.AssertMsg( instance == null, "Error! instance is exist." );
			instance = this;
		}

		InitCam();
	}
	
	// Use this for initialization
	void Start()
	{
	}

	void OnDestroy()
	{
		// Clears the singleton even when this object is not the registered instance.
		instance = null;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	void OnGUI()
	{
		// Draws the pad only when the flag is on and the loaded scene is named "DQMain".
		if( DebugDefs.UI_FIELDNGUI_SCENE_OFF && UnityEngine.Application.loadedLevelName=="DQMain" ) OnGUIInner();
	}

	private void DispPS2PadRepeatButton(	UnityEngine.Rect btnView, string btnText, int validValue,
											ButtonRepeatDelegate  lbrDel	)
	{
		if( UnityEngine.GUI.RepeatButton(	btnView, btnText ) ) if( lbrDel != null ) lbrDel( validValue, 0 );
	}

	private void OnGUIInner()
	{
		// LEFT
		for (int i = 0; i < padLeftBtn.Length; ++i )
		{
			DispPS2PadRepeatButton( padLeftBtn[i].view, padLeftBtn[i].text, padLeftBtn[i].value,
									new ButtonRepeatDelegate( PadLeftButton ) );
		}
		// Must run after the key loop, because it reads the flag that the callbacks set in this
		// same pass.
		UpdateLeftButton();

		// CAM_CONTROL
		for (int i = 0; i < camCtrlBtn.Length; ++i )
		{
			DispPS2PadRepeatButton( camCtrlBtn[i].view, camCtrlBtn[i].text, camCtrlBtn[i].value,
									new ButtonRepeatDelegate( CamCtrlButton ) );
		}
		UpdateCamCtrlButton();
	}

	private void PadLeftButton( int dir, int opt2 )
	{
		switch ( dir ) {
		case (int)VPS2PadLeft.UP:
			direction = new UnityEngine.Vector2( 0f, 1f );
			break;
		case (int)VPS2PadLeft.DOWN:
			direction = new UnityEngine.Vector2( 0f, -1f );
			break;
		case (int)VPS2PadLeft.LEFT:
			direction = new UnityEngine.Vector2( -1f, 0f );
			break;
		case (int)VPS2PadLeft.RIGHT:
			direction = new UnityEngine.Vector2( 1f, 0f );
			break;
		}
		updateDirection = true;
	}

	private void UpdateLeftButton()
	{
		// A key held in this pass keeps its direction and only clears the flag; otherwise the
		// direction returns to zero.
		if (updateDirection) { updateDirection = false; return; }
		// Writes the field directly, so the setter is skipped and isAnyMove is left unchanged.
		directionValue = UnityEngine.Vector2.zero;
	}

	// カメラキー＋－（カメラの左、右、下、上移動キー）
	private void CamCtrlButton( int dir, int opt2 )
	{
		// UP and DOWN add to y only and LEFT and RIGHT add to x only, with LEFT positive and UP
		// negative; the result goes into the running totalCam. Holding LEFT for three passes gives
		// totalCam.x = 1.35.
		addCam = UnityEngine.Vector2.zero;
		
		switch (dir) {
		case (int)VPS2PadCtrl.CTRL_UP:
				vEnable = true;
				addCam = new UnityEngine.Vector2(0.0f , -camYadd);
			break;	
		case (int)VPS2PadCtrl.CTRL_DOWN:
				vEnable = true;
				addCam = new UnityEngine.Vector2(0.0f , camYadd);
			break;
		case (int)VPS2PadCtrl.CTRL_LEFT:
				hEnable = true;
				addCam = new UnityEngine.Vector2(camXadd , 0.0f);
			break;
		case (int)VPS2PadCtrl.CTRL_RIGHT:
				hEnable = true;
				addCam = new UnityEngine.Vector2(-camXadd, 0.0f);
			break;
		}

		totalCam += addCam;
		updateCamCtrl = true;
	}

	private void UpdateCamCtrlButton()
	{
		// カメラ制御用はカウント
		camCnt++;

		// After a pass with no press, the axis flags clear at once, but totalCam lasts until the
		// seventh idle pass in a row. A key pressed again within six idle passes keeps adding to
		// the old total.
		if (updateCamCtrl) {
			// カメラ制御実行
			MoveViewDirection(totalCam, hEnable, vEnable);
			
			// 実行済
			updateCamCtrl = false;

			// 空状態はカウンタをリセット
			resetCamCnt = 0;
		} else {
			// カウンタ更新
			resetCamCnt++;

			// リセットタイミング以降はカメラ制御のトータル総和をクリア
			if (resetCamCnt > 6) {
				totalCam = UnityEngine.Vector2.zero;
			}
				
			// 横回転フラグをリセット
			hEnable = false;

			// 縦回転フラグをリセット
			vEnable = false;
		}
	}

	/// 二次元座標を受け取って、カメラビューを制御する
	private void MoveViewDirection( UnityEngine.Vector2 pos, bool horiEnable, bool virtEnable )
	{
		// どっちから
		UnityEngine.Vector2 origin2d = UnityEngine.Vector2.zero;
		// どっちへ
		UnityEngine.Vector2 target2d = pos - origin2d;
		// どっちに送る
		UnityEngine.Vector2 rot  = UnityEngine.Vector2.zero;

		// 横回転の場合
		if (horiEnable) {
			// The origin is zero, so target2d equals pos. At a screen width of 1080, moveScale is
			// 2.25/1080; totalCam.x = 0.45 then gives 0.45 * 100 * 2.25/1080 = 0.09375, and roth
			// becomes -0.01875.
			rot.y = target2d.x * moveScale * rotationAngleSpeedY;
		}
		    
		// 縦回転の場合
		if (virtEnable) {
			// Vertical uses the slower X speed (30). Its sign is flipped here and flipped again
			// below, so rotv ends up with the same sign as totalCam.y.
			rot.x = - target2d.y * moveScale * rotationAngleSpeedX;
		}

		// An axis whose flag is off keeps rot at zero, so its value is overwritten with zero
		// rather than left as it was.
		camctrl.unityControl.roth = -rot.y * 0.2f;
		camctrl.unityControl.rotv = -rot.x * 0.2f;
	}

	void InitCam()
	{
			// Runs once from Awake, so a later change in screen width does not change the scale;
			// at a width of 1920 it is 2.25/1920 ≈ 0.00117.
			moveScale = 225f / 100f / UnityEngine.Screen.width;
	}

}// class VPS2DualShock2
