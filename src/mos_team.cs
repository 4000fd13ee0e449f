/*
 * Static monster-team menu module in which every method returns a fixed value or does nothing.
 * Object getters return null, the int queries and every _KEY_MT_* handler return 0,
 * IsNewMonsTeamMenu returns false, and the void methods have empty bodies. The static constructor
 * is the only code that changes state: it fills mtTeamTable with three new member-info objects.
 */
using UnityEngine;

public static class mos_team
{
	public const int G_MOSTEAM_TEXNUM		= 10;

	public const int RESERVE_LIST_DRAWMAX	= 5;

	static mos_team()
	{
		// Exactly three entries are allocated and each is filled, so from first use of the class
		// the table holds three non-null entries.
		mtTeamTable = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[ 3 ];
		for( int i=0; i<mtTeamTable.Length; i++ )
		{
			mtTeamTable[i] = new user_monsteam.MONSTER_TEAM_MEMBER_INFO();
		}
	}

	/// <summary>
	/// Three tab values, numbered 0, 1 and 2 in declaration order.
	/// </summary>
	private enum eMT_TAB
	{
		MT_TEAMTAB_T1,
		MT_TEAMTAB_T2,

		MT_TEAMTAB_STK,
	};

	/// <summary>
	/// Two modes, team (0) and stock (1).
	/// </summary>
	private enum eMT_TEAM_MODE
	{
		MT_TEAMMODE_TEAM,
		MT_TEAMMODE_STOCK
	};

	/// <summary>
	/// Three command values, numbered 0 to 2 in declaration order.
	/// </summary>
	private enum eMT_COMMAND
	{
		MT_CMD_SWITCH,
		MT_CMD_RELEASE,
		MT_CMD_SETFREE
	};

	/// <summary>
	/// Returns null, so a caller gets no team data object and must handle that.
	/// </summary>
	public static CMonsterTeamData get_monster_team()
	{
		return null;
	}

	/// <summary>
	/// Returns null, so no parts manager is available from here.
	/// </summary>
	public static CMenuPartsGroupManager get_mt_partsman()
	{
		return null;
	}

	/// <summary>
	/// Returns null, so no parts control interface is available from here.
	/// </summary>
	public static CMenuPartsCtrlIF get_mt_ctrlif()
	{
		return null;
	}

	/// <summary>
	/// The string argument is ignored and null is returned.
	/// </summary>
	public static MKEY_CTRL_ENV get_mt_env( string s )
	{
		return null;
	}

	/// <summary>
	/// This and the other three _is_* queries below return 0 whatever the menu state is.
	/// </summary>
	public static int _is_tabnum()
	{
		return 0;
	}
	public static int _is_mt_tabmode()
	{
		return 0;
	}
	public static int _is_mt_mode()
	{
		return 0;
	}
	public static int _is_reservelist_max()
	{
		return 0;
	}

	/// <summary>
	/// Always reports false.
	/// </summary>
	public static bool IsNewMonsTeamMenu()
	{
		return false;
	}
	
	/// <summary>
	/// The stack argument is ignored. Init, End and Draw have empty bodies, and the key step
	/// returns 0.
	/// </summary>
	public static void MonsTeamArrangeInit_2( mgCStack stack )
	{
	}
	public static void MonsTeamArrangeEnd2()
	{
	}
	public static int MonsTeamArrangeKey_2()
	{
		return 0;
	}
	public static void MonsTeamArrangeDraw_2()
	{
	}

	/// <summary>
	/// Key handlers share one shape: a call argument and a parts manager in, an int out. All four
	/// fade handlers return 0 without touching either argument.
	/// </summary>
	public static int _KEY_MT_FADEIN_KEYINIT( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return 0;
	}
	public static int _KEY_MT_FADEIN_ALWAYS( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return 0;
	}
	public static int _KEY_MT_FADEOUT_KEYINIT( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return 0;
	}
	public static int _KEY_MT_FADEOUT_ALWAYS( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	/// <summary>
	/// The tab handlers (key init, left/right push, select key, OK, cancel) all return 0.
	/// </summary>
	public static int _KEY_MT_TAB_SEL_KEYINIT( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TAB_LRPUSH( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TAB_SEL_SELKEY( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TAB_SEL_OK_2( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		
		return( 0 );
	}
	public static int _KEY_MT_TAB_SEL_CANCEL_2( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	/// <summary>
	/// The flag is ignored, and nothing is drawn.
	/// </summary>
	public static void UpdateDrawActiveTeamCursor( int flag )
	{
	}

	/// <summary>
	/// Returns 0 as the selected team id.
	/// </summary>
	public static int GetNowSelectMTeamID()
	{
		return( 0 );
	}

	/// <summary>
	/// The team select handlers all return 0.
	/// </summary>
	public static int _KEY_MT_TEAMSEL_KEYINIT( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TEAMSEL_SELKEY( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TEAMSEL_OK_2( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	public static int _KEY_MT_TEAMSEL_CANCEL_2( MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	/// <summary>
	/// Both overloads return 0, with or without team and selection arguments.
	/// </summary>
	public static int GetNowSelectTeamMateID( int team_id, int sel )
	{
		return( 0 );
	}
	public static int GetNowSelectTeamMateID()
	{
		return( 0 );
	}

	/// <summary>
	/// These draw updates for team member marks and the switch display ignore their flag.
	/// </summary>
	public static void UpdateDrawTeamMemberSelectMark( int flag )
	{			
	}
	public static void UpdateDrawTeamMemberSelectMarkSubFocus( int flag )
	{
	}
	public static void UpdateDrawTeamSwitchDisplay( int flag )
	{
	}
	

	/// <summary>
	/// Both overloads leave the selection position unchanged.
	/// </summary>
	public static void SetMtTeamMemberSelectPosition( int team_id, int sel, int next )
	{
	}
	public static void SetMtTeamMemberSelectPosition( int sel, int next )
	{		
	}

	/// <summary>
	/// The team member select handlers all return 0.
	/// </summary>
	public static int _KEY_MT_TEAM_MEMBERSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	public static int _KEY_MT_TEAM_MEMBERSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}

	
	public static int _KEY_MT_TEAM_MEMBERSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{				
		return( 0 );
	}

	public static int _KEY_MT_TEAM_MEMBERSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{	
		return( 0 );
	}
	

	/// <summary>
	/// Command setup does nothing, and get_mteam_cmd_id returns 0 for any mode and selection.
	/// </summary>
	public static void mteam_cmd_setup( int mode, MKEY_FUNC_ARG callarg )
	{				
	}
	public static int get_mteam_cmd_id( int mode, int sel )
	{

		return( 0 );
	}
	public static void mteam_cmd_cursor_move( MKEY_FUNC_ARG callarg )
	{		
	}
	
	/// <summary>
	/// The team command handlers all return 0.
	/// </summary>
	public static int _KEY_MT_TEAMCMD_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );			
	}

	public static int _KEY_MT_TEAMCMD_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );			
	}


	public static int _KEY_MT_TEAMCMD_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{

		return( 0 );			
	}
	
	public static int _KEY_MT_TEAMCMD_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );			
	}

	/// <summary>
	/// The switch handlers all return 0.
	/// </summary>
	public static int _KEY_MT_SWITCH_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );			
	}

	public static int _KEY_MT_SWITCH_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );			
	}


	public static int _KEY_MT_SWITCH_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );			
	}
	
	public static int _KEY_MT_SWITCH_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );			
	}

	/// <summary>
	/// The KEYINIT and ALWAYS pairs for switch execution, set-free, release and all-member display
	/// all return 0.
	/// </summary>
	public static int _KEY_MT_SWITCHEXE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	public static int _KEY_MT_SWITCHEXE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	public static int _KEY_MT_SETFREE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	public static int _KEY_MT_SETFREE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	public static int _KEY_MT_RELEASE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	public static int _KEY_MT_RELEASE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	public static int _KEY_MT_TEAMALLMEMBER_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	public static int _KEY_MT_TEAMALLMEMBER_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	/// <summary>
	/// These reserve list mark updates ignore their flag.
	/// </summary>
	public static void UpdateDrawReserveMemberSelectMark( int flag )
	{		
	}
	public static void UpdateDrawReserveMemberSelectMarkSubFocus( int flag )
	{
	}

	//-----------

	public static void SetMtReserveMemberSelectPosition( int sel, int next )
	{
	}

	/// <summary>
	/// The stock member select key-init handler returns 0.
	/// </summary>
	public static int _KEY_MT_STOCK_MEMBERSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}


	/// <summary>
	/// The stock list init and select helpers leave all state unchanged.
	/// </summary>
	public static void _key_stocklist_init( MKEY_FUNC_ARG callarg )
	{
	}


	public static void _key_stocklist_select( MKEY_FUNC_ARG callarg, int next, int mode )
	{
	}

	/// <summary>
	/// Two stock list modes, numbered 0 and 1.
	/// </summary>
	private enum eKEYSTOKLIST
	{
		KEYSTOKLIST_STOCK,
		KEYSTOKLIST_SWITCH,
	};


	/// <summary>
	/// Returns 0 for any mode.
	/// </summary>
	public static int _get_stocklist_mosid( int mode )
	{

		return( 0 );
	}

	
	/// <summary>
	/// The remaining stock member select handlers return 0.
	/// </summary>
	public static int _KEY_MT_STOCK_MEMBERSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_MEMBERSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}
	
	public static int _KEY_MT_STOCK_MEMBERSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	/// <summary>
	/// The stock command handlers all return 0.
	/// </summary>
	public static int _KEY_MT_STOCKCMD_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	public static int _KEY_MT_STOCKCMD_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}


	public static int _KEY_MT_STOCKCMD_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{				
		return( 0 );
	}
	
	public static int _KEY_MT_STOCKCMD_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}

	/// <summary>
	/// Both stock-switch team queries return 0.
	/// </summary>
	public static int	GetNowStockSwitchTeamSel()
	{
	  return( 0 );
	}
	
	public static int GetNowStockSwitchTeamMosID()
	{
		return( 0 );
	}

	/// <summary>
	/// The stock-switch position and display updates below have empty bodies.
	/// </summary>
	public static void SetMtTeamMemberSwitchSelectPosition( int sel, int next )
	{
	}

	public static void UpdateDrawMtStockSwitchTeamMonsterInfo()
	{
	}

	public static void UpdateDrawMtStockTeamSwitchDisplay( int flag )
	{
	}

	public static void UpdateDrawMtStockTeamSelectCursorAnime( int flag )
	{		
	}


	/// <summary>
	/// The stock team switch handlers all return 0.
	/// </summary>
	public static int _KEY_MT_STOCK_SWITCHTEAM_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_SWITCHTEAM_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_SWITCHTEAM_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}
	
	public static int _KEY_MT_STOCK_SWITCHTEAM_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}

	/// <summary>
	/// The stock switch handlers all return 0.
	/// </summary>
	public static int _KEY_MT_STOCK_SWITCH_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_SWITCH_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_SWITCH_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}

	
	public static int _KEY_MT_STOCK_SWITCH_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
	{		
		return( 0 );
	}

	
	/// <summary>
	/// The setting mode and folder cursor calls do nothing.
	/// </summary>
	public static void MtSettingMode( int pos )
	{
	}

	public static void MtUpdateFolderCursor( int flag, int mode )
	{		
	}

	/// <summary>
	/// teamName is passed by ref, but it keeps whatever value the caller passed in.
	/// </summary>
	public static void GetMonsterTeamName( ref string teamName, int team_id )
	{
	}

	/// <summary>
	/// The team name, member list and select info draw calls below do nothing.
	/// </summary>
	public static void UpdateDrawMtTeamName( int team_id )
	{
	}

	public static void UpdateDrawMtTeamMemberList( int team_id )
	{
	}

	public static void UpdateDrawMtTeamMemberSelectInfoInit()
	{
	}

	public static void UpdateDrawMtTeamMemberSelectInfoAuto()
	{				
	}

	/*********************************************************************************************************/
	/* UpdateDrawViewStatusWindow */
	public static void UpdateDrawViewStatusParamValue( int base_id, int[] value )
	{				
	}

	/// <summary>
	/// All three names are ignored and 0 is returned.
	/// </summary>
	public static int UpdateDrawViewStatusFontInfo( int base_id, string mons_name, string true_name, string species_name )
	{		
		return( 0 );
	}

	/// <summary>
	/// The family icon draw ignores its ids and x position.
	/// </summary>
	public static void UpdateDrawViewStatusFamilyIcon( int base_id, int mos_id, int set_x )
	{
	}

	/*********************************************************************************************************/


	public static void UpdateDrawMtTeamMemberSelectInfo( int team_id, int mos_id )
	{				
	}

	
	/// <summary>
	/// The team status and reserve list draws do nothing.
	/// </summary>
	public static void UpdateDrawMtTeamStatus( int team_id )
	{		
	}

	public static void UpdateDrawMtReserveList( int topline, int truey )
	{		
	}

	//メンバー情報ウインドウの表示を追従させるために作成
	public static void UpdateDrawMtReserveStatusInfoViewSelect( int sel )
	{
	}

	/// <summary>
	/// Nothing is drawn for the given monster id.
	/// </summary>
	public static void UpdateDrawMtReserveStatusInfoView( int mos_id )
	{
	}

	/// <summary>
	/// The cursor position and direction are ignored.
	/// </summary>
	public static void UpdateDrawMtPopupWindowCursor( int pos_y, int direct ) 
	{
	}

	/// <summary>
	/// The command text buffer is ignored.
	/// </summary>
	public static void UpdateDrawMtCommand( string _buff )
	{		
	}

	/// <summary>
	/// The all-character init, exit and draw have empty bodies.
	/// </summary>
	public static void TeamAllCharaInit()
	{
	}

	public static void TeamAlllCharaExit()
	{
	}

	public static void TeamAllCharaDraw()
	{
	}

	/// <summary>
	/// The message object and member info are not filled in.
	/// </summary>
	public static void _make_teammate_status_inf( CDQMes p_mes, user_monsteam.MONSTER_TEAM_MEMBER_INFO pInf, int team_id )
	{
	}

	private static char gMtFlag;
	private static char gMtNewCmd;
	
	private static mgCStack gMtStack;
	private static mgCStack gMtStack_2;

	private static CMenuLight	gMtLight;

	private static CMenuPartsCtrlIF gMtKey;
	private static CMenuPartsGroupManager gMtPman;		//パーツマネージャを収納している

	//-----------------

	private static CCamera mtCamera;
	private static CFireTorch mtTorch;

	/// <summary>
	/// Filled by the static constructor with three entries, and no member here replaces them.
	/// </summary>
	private static user_monsteam.MONSTER_TEAM_MEMBER_INFO[] mtTeamTable;

	
	private static short gMtReserveListMax;

	private static char gMtAllCancel;
	
	//----------------

	private static char	already_exist_switch;
	private static char	switch_team_team_id;
	private static short	switch_team_mosid;
	private static short	switch_stock_mosid;
	private static char _mt_teamall_prog;
	private static short _mt_wakareru_mos_id;
}
