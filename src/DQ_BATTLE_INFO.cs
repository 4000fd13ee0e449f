/*
 * Holds the per-battle working state of the battle scene in public fields: memory stacks for
 * monsters, motions, sound, reads and common effects, the main stack with its ID, mode and
 * progress values, camera and drawing flags, and fixed-size tables of effect characters with
 * matching flag arrays. A bitmask of scene control flags is changed through SetSceneCtrlFlag and
 * tested through CheckSceneCtrlFlag. Setting the init-data load task also resets buildCounter.
 * ReleaseAllStacks empties every stack buffer and detaches the main stack.
 */
using UnityEngine;

public class DQ_BATTLE_INFO: CppClass //毎フレームメニューの継続とか、描いたかどうか
                              //ウィンドウのキープとか
{
    public mgCStack stack_monster = new mgCStack();
    public mgCStack stack_extmotall = new mgCStack();
    /// <summary>
    /// Four motion stacks created through mg_memory.NEW_TABLE; ReleaseAllStacks walks the array by
    /// its Length, so a different size needs no other change.
    /// </summary>
    public mgCStack[] stack_extmot = mg_memory.NEW_TABLE<mgCStack>(null, 4);
    public mgCStack stack_extmotcom = new mgCStack();
    public mgCStack stack_sound = new mgCStack();
    public mgCStack stack_read = new mgCStack();
    public mgCStack stack_cmn_eff = new mgCStack();

    public DQ_BATTLE_MODE  btl_mode;
    public bool         cmd_turn_end;
    public bool         menu_off;
    public int          progress;
    public bool         battle_exit;
    public int          control_id;
    
	/// <summary>
	/// Set to -1 by ReleaseAllStacks at the same time as stack_main becomes null.
	/// </summary>
	public int           stack_main_id;	/// <summary> スタック番号 </summary>
    public mgCStack     stack_main;		/// <summary> スタック   </summary>
	
    public int          round;

	public VIS_COMMAND_OBJ vis_com_obj;/// <summary> 戦闘用メインループで利用 </summary>

	
    public BTL_MODE     mode;
    public int          menu_off_prog;
    public DQ_CMDLOOP   menu_result;
    public bool         blur_func;
    public BTL_ROUND_RESULT battle_result;

    public bool         event_mode;
    public bool         turn_end_flg;
    public bool         idoling;
    public bool         field_map;
    public bool         btl_in;
    public bool         btl_myteam;
    public float        field_angle;
    public Matrix4x4    field_trans;
    public Matrix4x4    world_trans;
    public bool         camera_zoom;
    public int          zoom_chr_id;
    public float        target_check_rot;
    public float        main_chara_alpha;
	
    public float        scene_step;
	
    public float        bl_alpha;

    public int buildCounter;

	/// <summary>
	/// Bitmask of the BTLSCN_BIT_ constants below; each constant is a separate bit, so several can
	/// be set at once.
	/// </summary>
	public int scene_ctrl_flag;	/// <summary> シーン制御フラグ </summary>
	
	public const int BTLSCN_BIT_STOP_MOSSEQ =        0x0001;	/// <summary> 稼動シーケンスを行わない              </summary>
	public const int BTLSCN_BIT_DRAWOFF_MONSTER_ALL =0x0002;	/// <summary> モンスターを全て描画しないパラメータ </summary>
	public const int BTLSCN_BIT_WAIT_BATTLE =        0x0004;	/// <summary> ターンが終わり生存シーケンスのみ行う </summary>
	public const int BTLSCN_BIT_DRAWOFF_PARTY_ALL =  0x0008;	/// <summary> PC・モンスター両方を描画しない      </summary>
	
	
	/// <summary>
	/// シーン制御フラグの設定
	/// - ex. SetSceneCtrlFlag( BTLSCN_BIT_DRAWOFF_MONSTER_ALL )
	/// </summary>
	/// <param name="st">制御ビット</param>
	/// <param name="orflag">true=orフラグ</param>
	public void SetSceneCtrlFlag( int st, bool orflag ){
		// orflag true sets the given bits and false clears them, leaving the other bits as they
		// are: with the flag at 0x0003, SetSceneCtrlFlag(BTLSCN_BIT_DRAWOFF_MONSTER_ALL, false)
		// leaves 0x0001.
		if( orflag ) scene_ctrl_flag |= st; else scene_ctrl_flag &= ~st;
	}
	
	public int GetSceneCtrlFlag(){
		return scene_ctrl_flag;
	}
	
	public bool CheckSceneCtrlFlag( int check_bit ){
		// True if any bit of check_bit is set, not all of them: checking 0x0006 against a flag of
		// 0x0004 gives true.
		return (( scene_ctrl_flag & check_bit ) != 0 );
	}
	
    public DQ_BATTLE_INFO() {
        
    }


    public SND_ID   snd_se_id;
    public SND_ID   BasicSndID;
    public SND_ID   BasicBtlSndID;
    public SND_ID   SpellSndID;

    /// <summary>
    /// Used as the length of the three effect arrays below.
    /// </summary>
    public const int BTL_INFO_EFFSPT_NUM = 8;

    public int[]        effect_script_id = new int[BTL_INFO_EFFSPT_NUM];
    public TEXB[]       texb_no = new TEXB[BTL_INFO_EFFSPT_NUM];
    public int[]        texb_num = new int[BTL_INFO_EFFSPT_NUM];
    public bool         draw_outline_flag;
    public bool         draw_shadow_flag;
    public bool         draw_hiteff_flag;
    public bool         draw_range_flag;

    public DQ_RETHIS_MODE rethis;
    public Vector3[]      abs_dir = new Vector3[2];
    public CMapParts         rethis_parts;
    public CMapPiece         rethis_piece;
    public DQ8Transform[]   rethis_frame = new DQ8Transform[9];
    public CMapParts         clowd_parts;
    public CMapPiece         tue_piece;

    public bool         rap_cam;
    public CMapParts         rap_cam_parts;
    public CMapPiece         rap_cam_piece;
    public DQ8Transform      rap_cam_pos;
    public DQ8Transform      rap_cam_ref;
    public DQ8Transform      rap_cam_rethis;
    
    public int          chagos_unit_id;
    public int          chagos_scene_id;

    /// <summary>
    /// Each character table is paired with a bool array of the same length (12, 24, 12, 16).
    /// </summary>
    public CCharacter2[]    chr_mahokanta = new CCharacter2[12];
    public bool[]          flg_mahokanta = new bool[12];
    public CCharacter2[] chr_badstatus = new CCharacter2[24];
    public bool[]          flg_badstatus = new bool[24];
    public CCharacter2[]    chr_shtaura = new CCharacter2[12];
    public bool[]          flg_shtaura = new bool[12];
    public CCharacter2[]     chr_hiteffect = new CCharacter2[16];
    public bool[]           flg_hiteffect = new bool[16];

    public bool         load_skin_exit_btlRoad;
    public int          camera_cmd;
    public int          camera_cmd_in;
    public bool         camera_cmd_skip_flg;
    public bool         win_motion_flg;
    public bool         pre_win_camera;
    public bool         dead_camera_enable;
    public bool         boss_flag;

    public float[]      scale_atkput = new float[2];

	
	//------------ init load ---------------------
	/// <summary>
	/// バトル開始時インスタンス生成管理
	/// 				dq_battle_load_lib
	/// </summary>
    public INIT_BTLDATA init_data_load {get; private set;}

    public void SetTask_InitDataLoad(INIT_BTLDATA task)
    {
        // buildCounter restarts at 0 with every new task, so counting always begins fresh for the
        // task just set.
        init_data_load = task;
        buildCounter = 0;
    }
	
    public void ReleaseAllStacks(){
		// Each stack buffer is set to null with size 0; stack_main must be non-null on entry
		// because its SetBuffer is called directly, and after the call it is null with
		// stack_main_id at -1.
		stack_cmn_eff.SetBuffer(null, 0 );
		stack_read.SetBuffer(null, 0 );
		stack_sound.SetBuffer(null, 0 );
		stack_extmotcom.SetBuffer(null, 0 );

		for(int i = 0; i < this.stack_extmot.Length; i++)
		{
			stack_extmot[i].SetBuffer(null, 0 );
		}

		stack_extmotall.SetBuffer(null, 0 );
		stack_monster.SetBuffer(null, 0 );

		stack_main.SetBuffer(null, 0 );
		stack_main = null;
		stack_main_id = -1;		
	}
	
};
