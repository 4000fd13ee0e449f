
/// <summary>
/// Names the menu textures and keeps tables of four short values for menu drawing. MN_TEX_NONE is
/// null rather than a name, and MN_FACE_TEX reuses MN_TEX_STAY2. The same file declares the state
/// holder for the team arrangement screen: fixed-size arrays allocated in its constructor, plus
/// step and list methods whose int results are constant, with StepBtlDebugLoop returning 1 and the
/// others 0.
/// </summary>
public static class menu_tex_def
{
	public const string MN_TEX_NONE = null;
	public const string MN_TEX_STAY1 = "syscmd";
	public const string MN_TEX_STAY3 = "syscmd3";
	public const string MN_TEX_STAY2 = "syscmd2";
	public const string MN_TEX_NRLEXT3 = "nmlcmd2";
	public const string MN_TEX_NRLEXT4 = "nmlcmd3";
	public const string MN_TEX_NRLEXT5 = "nmlcmd4";
	public const string MN_TEX_GAIJI = "gaiji2";
	public const string MN_TEX_ITEMBRD = "nmlcmd0";
	/// <summary>
	/// The face texture is the same string as MN_TEX_STAY2.
	/// </summary>
	public const string MN_FACE_TEX  = MN_TEX_STAY2;
	public const string MN_BTL_TEX  = "btlcmd0";

	/// <summary>
	/// These arrays are static readonly, so the references are fixed, but any code can still write
	/// their elements.
	/// </summary>
	public static readonly short[] DEF_FIELD_GROWNDWORK_TEX = new short[] {
		132, 96, 48, 16
	};
	public static readonly short[] DEF_TEXCRD_ITEMSEL_ANKER = new short[] {
		208, 56, 24, 24
	};
	public static readonly short[] DEF_TEXCRD_ITEMSEL_UNDERBRD = new short[] {
		232, 56, 24, 24
	};
	public static readonly short[] DEF_TEXCRD_GYOUSEL_ANKER = new short[] {
		220, 22, 10, 14
	};
	public static readonly short[] DEF_VIEWSTS_MOTIMONO_TEXCRD = new short[] {
		128, 60, 44, 44
	};
	public static readonly short[] DEF_RULEDLINE_TEXCRD = new short[] {
		224, 0, 32, 12
	};
}


/**********************************
 *						 *
 *     仲間モンスター編成画面		*
 *						 * 
 **********************************/






public class CMONSTEAM_ARRANGE
{
	public int[] s_flag;
	public int mode;
	public short progress;
	public int[] value;
	public int[] value2;
	public char all_cancel;
	public int draw_mes;
	public int draw_chara;
	public int mess_base_no;
	public int big_flag;
	public int _rank_flag;
	public int[] list_table;
	public int[] list_dead_table;
	public int sel_myteam;
	public short[] list_table128_i;
	public short list_table128_cnt;
	public int list_table128_page;
	public int key_min;
	public int key_max;
	public int btl_load_team_id;
	public mgCStack team_status_stack;
	public int m_team_table_num;
	public CDQMes[] m_mes;
	public CDQMes m_team_name;
	public user_monsteam.MONSTER_TEAM_MEMBER_INFO[] m_team_table;
	public CFadeInOut m_Fade;
	public CCharacter2[] m_chara;
	public CCamera m_camera;
	public CDQMes[] m_chara_statemes;
	public CMenuLight pLightMap;
	public CFireTorch pTorch;
	public CDQMes m_team_sel_mes;
	public char m_team_sel_max;

	public CMONSTEAM_ARRANGE()
	{
		m_Fade.Initialize();
		// Sizes fixed here: 16 for s_flag and value; 32 for value2, list_table and
		// list_dead_table; 128 for list_table128_i; 14 for m_mes; and 3 each for m_team_table,
		// m_chara and m_chara_statemes.
		this.s_flag = new int[16];
		this.value = new int[16];
		this.value2 = new int[32];
		this.list_table = new int[32];
		this.list_dead_table = new int[32];
		this.list_table128_i = new short[128];
		this.m_mes = new CDQMes[14];
		this.m_team_table = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[3];
		this.m_chara = new CCharacter2[3];
		this.m_chara_statemes = new CDQMes[3];
	}

	public void InitChara2()
	{
	}

	public int StepBtlArrange()
	{
		return 0;
	}

	public void _makelist_teamstatus(int team_id)
	{
	}

	public void _makelist_team_status_2(int team_id)
	{
	}

	public int CheckState(int mos_id)
	{
		return 0;
	}

	public void _team_select_init(CDQMes p_mes, CDQMes _ref)
	{
	}

	public int _team_select()
	{
		return 0;
	}

	public int StepBtlLoad()
	{
		return 0;
	}

	public void StepBtlLoadFinish(int off_mes_no = 21)
	{
	}

	public void DecideBtlLoad(int now_rank)
	{
	}

	public int _make_partyall_list()
	{
		return 0;
	}

	public int _select_partyall_list(CDQMes sel_mes, CDQMes sts_mes, int sts_type)
	{
		return 0;
	}

	public void _select_wakareru_make(CDQMes sts_mes, int page, CDQMes refMes)
	{
	}

	public void _makelist_chng_member(int team_id)
	{
	}

	public void _chng_teammate(int mode)
	{
	}

	public void _make_member_chnglist_mes()
	{
	}

	public void _make_teammate_status_inf(CDQMes p_mes, user_monsteam.MONSTER_TEAM_MEMBER_INFO pInf, int mestype, int team_id, int now_param)
	{
	}

	public void _makelist_enable_monster(int type)
	{
	}

	public void _makelist_enable_tech(int type)
	{
	}

	public void _makelist_team_caption(int type)
	{
	}

	public void StepBtlDebugJoinMos()
	{
	}

	public void StepBtlDebugJoinTch()
	{
	}

	public void StepBtlDebugJoinTeam()
	{
	}

	public int StepBtlDebugLoop()
	{
		return 1;
	}

	public void Team3DViewPre()
	{
	}

	private void _makelist_member()
	{
	}

	private void _prev_progress(int next)
	{
	}
}
