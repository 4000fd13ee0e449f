/// <summary>
/// Provides static party helpers built on the saved user data (dq_main.SaveData.UserData) and the
/// growth and action tables. Battle-AI setup starts in GetPlayerAiActionParam, which fills a
/// DQ_AI_PARAM with fixed basic actions, then the spells and skills from GetUseableActMagicList,
/// then actions of carried items. PlayerLevelUp and CheckUserActMagicTable set learned-magic bits,
/// which GetUseableActMagicList later reads. The static Equip_Sort holds state between calls:
/// PrintNowEquipList records a pending reorder, ItemListReload carries it out once, and
/// EquipSort_InitStruct clears it.
/// </summary>
public static class user_param
{
	public const int ITEM_NULL = 0;      
	public const int EQUIP_OFF = -1;      
	public const int EQUIP_RELOAD_OFF = 0;      
	public const int EQUIP_RELOAD_ON = 1;      
	/// <summary>
	/// Recovery flags are bits, so callers combine them with | in the recv_option of
	/// HealPartyAllParam.
	/// </summary>
	public const int UNIT_PARAM_RCV_HP = (1 << 0);
	public const int UNIT_PARAM_RCV_MP = (1 << 1);
	public const int UNIT_PARAM_RCV_STS = (1 << 2);
	public const int UNIT_PARAM_RCV_INN = (1 << 3);
	public const int UNIT_PARAM_RCV_RECOVER_HP1 = (1 << 4);
	public const int UNIT_PARAM_RCV_RECOVER_HPHALF = (1 << 5);
	/// <summary>
	/// Leaves out the inn and revive flags, which must be added separately.
	/// </summary>
	public const int UNIT_PARAM_RCV_ALL = (UNIT_PARAM_RCV_HP | UNIT_PARAM_RCV_MP | UNIT_PARAM_RCV_STS);
	public const int AI_PARAM_ACTION_LIST_MAX = 196;
	/// <summary>
	/// Holds one member's AI action list: action_id, use_item_no and use_have_item_no are parallel
	/// arrays, and the first action_num entries are valid.
	/// </summary>
	public class DQ_AI_PARAM
	{
		public DQ_AI_PARAM()
		{
			int i;
			for(i=0;i<action_id.Length;i++){
				action_id[i] = 0;
			}
			for(i=0;i<use_item_no.Length;i++){
				use_item_no[i] = 0;
			}
			for(i=0;i<use_have_item_no.Length;i++){
				use_have_item_no[i] = 0;
			}
		}
		/// <summary>
		/// Number of valid entries in the arrays below, set by GetPlayerAiActionParam.
		/// </summary>
		public int action_num;      
		public int[] action_id = new int[AI_PARAM_ACTION_LIST_MAX];
		/// <summary>
		/// Item number behind an item-based action, written only for entries added from the
		/// carried-item pass.
		/// </summary>
		public short[] use_item_no = new short[AI_PARAM_ACTION_LIST_MAX];
		/// <summary>
		/// Index (0 to 11) of that item in the member's own item list.
		/// </summary>
		public short[] use_have_item_no = new short[AI_PARAM_ACTION_LIST_MAX];
	};
	/// <summary>
	/// Pending reorder of one member's item list, written by PrintNowEquipList and consumed by
	/// ItemListReload.
	/// </summary>
	public struct EQUIP_SORT
	{
		
		public int Chr_ID;
		public int PurgeItemListID;
		public int EquipNum;
		/// <summary>
		/// 1 means a reorder is waiting; ItemListReload resets it to 0 so the reorder runs once.
		/// </summary>
		public int EquipReload;
	}
	public static EQUIP_SORT Equip_Sort;

	/// <summary>
	/// Ten rows of four names, one name per character id 0 to 3 in each row.
	/// </summary>
	public static string[] main_chara_name =
	{
		"エイト", "ヤンガス", "ゼシカ", "ククール",
		"Hero", "Yangus", "Jessica", "Kukule",
		"Held", "Yangus", "Jessica", "Kukule",
		"H<'e>ros", "Yangus", "Jessica", "Kukule",
		"Eroe", "Yangus", "Jessica", "Kukule",
		"H<'e>roe", "Yangus", "Jessica", "Kukule",
		"エイト", "ヤンガス", "ゼシカ", "ククール",
		"エイト", "ヤンガス", "ゼシカ", "ククール",
		"エイト", "ヤンガス", "ゼシカ", "ククール",
		"エイト", "ヤンガス", "ゼシカ", "ククール",
	};

	/// <summary>
	/// List of item numbers ending in EQUIP_OFF (-1), so a reader stops at the first negative entry
	/// rather than at Length.
	/// </summary>
	public static int[] CheckZesicaEnableSwordTbl =
	{
		
		3,	
		4,	
		5,	
		6,	
		7,	
		8,	
		9,	
		10,	
		11,	
		12,	
		13,	
		14,	
		15,	
		16,	
		17,	
		18,	
		19,	
		20,	
		353,	
		EQUIP_OFF		,
	};
	
	/// <summary>
	/// Linear search of the first num entries, returning the first whose item_no matches, or null;
	/// num must not exceed top.Length and those entries must be non-null.
	/// </summary>
	public static USER_ITEM_DATA SearchUSER_ITEM_DATA(int item_no, USER_ITEM_DATA[] top,int num)
	
	
	
	{
		USER_ITEM_DATA adr = null;
		for(int i = 0; i < num; i++)
		{
			adr = top[i];
			if( adr.item_no == item_no ) return adr;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first free entry (item_no 0 or negative) after calling Init on it, or null when
	/// all num entries are in use.
	/// </summary>
	public static USER_ITEM_DATA SpaceUSER_ITEM_DATA(USER_ITEM_DATA[] top,int num)
	{
		USER_ITEM_DATA adr = null;
		for(int i = 0; i < num; i++) {
			adr = top[i];
			if( adr.item_no <= 0 ) {
				adr.Init();
				return adr;
			}
		}
		return null;
	}

	
	/// <summary>
	/// Swaps contents rather than references, so each array slot keeps its own object and only the
	/// data moves between them.
	/// </summary>
	public static void SwapUSER_ITEM_DATA(USER_ITEM_DATA src, USER_ITEM_DATA des)
	{
		USER_ITEM_DATA w_data = new USER_ITEM_DATA();
		src.CopyTo(w_data);
		des.CopyTo(src);
		w_data.CopyTo(des);
	}
	
	public static void SwapUSER_PERSON_ITEM_DATA(USER_PERSON_ITEM_DATA src, USER_PERSON_ITEM_DATA des)
	{
		USER_PERSON_ITEM_DATA w_data = new USER_PERSON_ITEM_DATA();
		src.CopyTo(w_data);
		des.CopyTo(src);
		w_data.CopyTo(des);
	}

	
	public static void Swap<T>( ref T lhs, ref T rhs )
	{
		T tmp = lhs;
		lhs = rhs;
		rhs = tmp;
	}

	
	/// <summary>
	/// Replaces every member's items with a fixed pattern; out-of-range pattern numbers fall back
	/// to pattern 0.
	/// </summary>
	public static void DebugGetItem( CPartyItemData itemman, int patturnNo )
	{
		if( itemman == null ) return;

		short[][] item_swap_pattern =
			{
				
				new short[] {
					1, 31, 4, 40, 3, 180, 49, -1,
					57, 58, 64, 56, 66, 71, 67, 180, -1,
					88, 123, 124, 125, 116, 108, 114, 195, 243, -1,
					23, 88, 98, 343, -1,
				},
				
				new short[] {
					45, 133, 176, 188, 282, 274, 261, 68, 7, 54, -1,
					71, 132, 182, 189, 274, 261, 261, 87, 62, 67, -1,
					76, 119, 165, 195, 243, 298, 34, 95, 116, 123, 124, 114, -1,
					24, 139, 168, 342, 274, 261, 98, 89, 99, 118, -1
				},
		};
		// Each pattern is one flat list, with a -1 ending each member's run in party order.
		if( patturnNo < 0 || item_swap_pattern.Length <= patturnNo ) patturnNo = 0;
		short[] item_swap = item_swap_pattern[patturnNo];

		int pno=0;
		int ino=0;
		int cnt=0;

		
		cnt = 0;
		// Reads at most 13 items per member. Because cnt is advanced before the -1 check, the
		// terminator is consumed and the next member starts just after it. Example: pattern 0
		// gives member 0 the seven items 1, 31, 4, 40, 3, 180, 49, and member 1 starts at 57.
		for( pno=0, ino=0 ; pno<4; pno++, ino=0 )
		{
			itemman.InitItemList(pno);
			for( ino=0; ino<13; ino++ )
			{
				int iid;
				iid = item_swap[cnt];
				cnt++;
				if( 0 < iid ) {
					itemman.GetItem(pno, (short)iid);
				}else{
					
					break;
				}
			}
		}

		
		// Pattern 1 also calls EquipItem with indices 0 to 3 for each member (0 to 4 for member 2)
		// and puts item 343 in the bag.
		if( patturnNo == 1)	
		{
			itemman.EquipItem(0, 0);
			itemman.EquipItem(0, 1);
			itemman.EquipItem(0, 2);
			itemman.EquipItem(0, 3);
			itemman.EquipItem(1, 0);
			itemman.EquipItem(1, 1);
			itemman.EquipItem(1, 2);
			itemman.EquipItem(1, 3);
			itemman.EquipItem(2, 0);
			itemman.EquipItem(2, 1);
			itemman.EquipItem(2, 2);
			itemman.EquipItem(2, 3);
			itemman.EquipItem(2, 4);
			itemman.EquipItem(3, 0);
			itemman.EquipItem(3, 1);
			itemman.EquipItem(3, 2);
			itemman.EquipItem(3, 3);

			itemman.GetItemHukuro(343, 1);
		}

		
		// Debug flags can then empty single members' item lists after the pattern is applied.
		if( DebugDefs.UI_GALROVEX_ITEM_KARA_EIGHT ) {
			UIDebug.SetPlayerItemIsEmpty(0);
		}
		if( DebugDefs.UI_GALROVEX_ITEM_KARA_YANGASU ) {
			UIDebug.SetPlayerItemIsEmpty(1);
		}
		if( DebugDefs.UI_GALROVEX_ITEM_KARA_ZESICA ) {
			UIDebug.SetPlayerItemIsEmpty(2);
		}
		if( DebugDefs.UI_GALROVEX_ITEM_KARA_KUKURU ) {
			UIDebug.SetPlayerItemIsEmpty(3);
		}
		
	}

	
	/// <summary>
	/// Fill ratio of a gauge, for example now 30 and max 120 gives 0.25; a zero max returns 0 to
	/// avoid dividing by zero.
	/// </summary>
	public static float Get2ValueRate(COMMON_GAGE_INT cgi)
	{
		if( cgi.max == 0 ) return 0;
		float ans = (float)cgi.now / (float)cgi.max;
		return ans;
	}

	/// <summary>
	/// Table lookup; negative input gives -1, and input must be at most 10, the last index of the
	/// eleven-entry table.
	/// </summary>
	public static int convert_userparam_voltype(int effective_type)
	{
		if(effective_type < 0 )return -1;

		int[] conv_table = {	-1,
                                    0,
                                    1,
                                    2,
                                    3,
                                    0,
                                    2,
                                    4,
                                    -1,
                                    5,
                                    6};
		return conv_table[effective_type];
	}

	/// <summary>
	/// Slot 0 maps to 0 and slots 1 to 4 map to 2; anything else gives -1.
	/// </summary>
	public static int equip_param_convert(int equip_type){
		if(equip_type < 0 || equip_type >= 5 )return -1;

		int[] conv_table = {	0,
                                    2,
                                    2,
                                    2,
                                    2};
		return conv_table[equip_type];
		
	}

	/// <summary>
	/// Item source types 1 to 5 map to equip slots 0 to 4; types 0, 6 and 7 and out-of-range values
	/// give -1 (EQUIP_OFF).
	/// </summary>
	public static int equip_type_convert(int item_src_type){
		if(item_src_type < 0 || item_src_type >= 8 )return -1;

		int[] conv_table = { EQUIP_OFF,
                                0       , 
                                1       , 
                                2       , 
                                3       , 
                                4       , 
                                EQUIP_OFF   , 
                                EQUIP_OFF, };
		return conv_table[item_src_type];
	}

	/// <summary>
	/// Same mapping but starting from an item number; a type of 0 or below is rejected before the
	/// table is used.
	/// </summary>
	public static int equip_type_convert2(int item_no){
		int item_src_type;
		item_src_type = itemdata.GetItemType(item_no);
		if(item_src_type <= 0 || item_src_type >= 8 )return -1;

		return equip_type_convert(item_src_type);
	}

	/// <summary>
	/// Learns newly reached entries of the character's magic table and returns how many were added
	/// to action_id. It scans up to 24 entries and stops at the first null. An entry is learned
	/// only if its action type matches, its bit is still clear and its level is at or below the
	/// current level, so repeated calls do not add it twice.
	/// </summary>
	public static int CheckUserActMagicTable(int cid, DQ_PERSON_STATUS_PARAM chara_info,
							int[] action_id, ACTION_TYPE type)
	{
		if(chara_info == null   )return 0;  

		int action_id_num;
		int i,level;
		uint bit;
		int action_tag_id;
		USER_ACTTBL_MAGIC_INFO magic_info;
		ACTION_DATA work_act_data;
		action_id_num = 0;
		level = chara_info.GetLevel();
		for( i = 0 ; i < 24 ; i++ ) {
			magic_info = player_grow.GetUserActMagicInfo(cid,i);
			if(magic_info == null)break;
			action_tag_id = magic_info.action_tag_id;
			if(action_tag_id <= 0)continue;         
			bit = (uint)magic_info.bit_no;
			action_tag_id = magic_info.action_tag_id;
			work_act_data = dq_battle.monsterAI.getActionDataPtr((ACTION_LIST_E)action_tag_id);
			if(work_act_data == null)continue;         
			if(work_act_data.actionType != (sbyte)type)continue;         
			if(chara_info.CheckMagicBit(bit) == 0 && magic_info.level <= level) {
				chara_info.SetMagicBit((uint)(1 << (int)bit), true);
				action_id[action_id_num] = action_tag_id;
				action_id_num++;
			}
		}
		return action_id_num;
	}

	/// <summary>
	/// Returns only action 520, and only for character 1 at level 55, if that action is in the
	/// member's current battle list; other cases return 0.
	/// </summary>
	public static int CheckPowerupUserAct(int cid, int level, int[] powerup_action_table, int powerup_action_table_num, int type)
	{
		int powerup_count = 0;
		int now_equip_num;
		int i;
		int out_id;
		int use_id;

		int[] user_act_id = new int[128];

		now_equip_num = GetUseableActMagicList(cid,ACTION_RADIUS.BATTLE,user_act_id,0, 128,(ACTION_TYPE)type,0);
		for(i = 0; i < now_equip_num; i++)
		{
			out_id = user_act_id[i];
			use_id = 0;
			if(cid==1 && level==55){
				if(out_id == 520){
					use_id = out_id;
				}
			}
			if( 0 < use_id && powerup_action_table_num> powerup_count) {
				powerup_action_table[powerup_count] = use_id;
				powerup_count ++;
			}
		}
		return powerup_count;
	}

	/// <summary>
	/// Returns 1 if target is among the first total entries starting at arg_ofs; used to keep the
	/// action list free of duplicates.
	/// </summary>
	public static int _check_sameinfo(int[] tbl, int arg_ofs, int total, int target)
	{
		int i;
		for(i=0;i<total;i++){
			if( tbl[arg_ofs + i] == target )return 1;    
		}
		return 0; 
	}

	/// <summary>
	/// Writes usable actions into arg_tbl from arg_ofs and returns the count. It builds the list in
	/// three passes: learned magic-table entries, then learned skills from five skill lines, then a
	/// swap of action 541 into the place of 140. A negative action_Type accepts every type, and
	/// use_scene is matched as a bit mask against each action's radius. Unused slots up to num are
	/// zeroed afterwards.
	/// </summary>
	public static int GetUseableActMagicList(int chara_id, ACTION_RADIUS use_scene, int[] arg_tbl, int arg_ofs, int num, ACTION_TYPE action_Type, int now_equip_check)
	{
		if(!(0<=chara_id && chara_id<= 3))return 0;
		
		int action_num = 0;
		DQ_PERSON_STATUS_PARAM status = dq_main.SaveData.UserData.GetUnitParamCharaID(chara_id);
		int equip_id = dq_main.SaveData.UserData.GetNowEquipNo(chara_id,0);
		SKILL_INDEX_ID equip_skill = itemdata.GetItemSkillType(equip_id);
		// An empty weapon slot counts as the fight skill for the sword check below.
		if(equip_id==ITEM_NULL) equip_skill = SKILL_INDEX_ID.SKILL_ID_FIGHT;
		
		if(status == null)return 0;         

		
		int i=0;
		int j=0;

		int action_id;
		uint bit;
		USER_ACTTBL_MAGIC_INFO magic_info;
		ACTION_DATA work_act_data;

		for(i = 0 ; i < 24 ; i++ ) {
			magic_info = player_grow.GetUserActMagicInfo(chara_id,i);
			if(magic_info == null)break;
			action_id = magic_info.action_tag_id;
			if(action_id <= 0)continue;             

			
			if(_check_sameinfo(arg_tbl,arg_ofs, action_num, action_id) != 0) continue;

			work_act_data = dq_battle.monsterAI.getActionDataPtr((ACTION_LIST_E)action_id);
			if(work_act_data == null)continue;             
			if( (sbyte)action_Type >= 0 ) {
				if( work_act_data.actionType != (sbyte)action_Type )continue; 
			}

			
			// Action 140 is offered only while the slot-0 item has the sword skill type.
			if( magic_info.action_tag_id==140 && equip_skill != SKILL_INDEX_ID.SKILL_ID_SWORD  )continue;
			
			bit = (uint)magic_info.bit_no;
			// Only actions whose learned bit is already set, by CheckUserActMagicTable, are
			// listed.
			if(status.CheckMagicBit(bit) == 0) continue;   
			if((work_act_data.actionRadius & use_scene) == 0) continue;  

			arg_tbl[arg_ofs+action_num] = action_id;

			action_num++;
		}

		
		LEARN_SKILL_INFO[] learn_skill = new LEARN_SKILL_INFO[128];
		int get_count = 0;
		for(i = 0 ; i < 5; i++){
			get_count = player_grow.GetLearningSkill(chara_id, player_grow.get_personal_skill_id(chara_id,i),
								 status.GetSkillParam(i),
								 status.GetLevel(), learn_skill, 1, true);
			bool violation_status_check = false;
			
			if(now_equip_check!=0 && i<4){
				SKILL_INDEX_ID equip_skill_id = player_grow.get_personal_skill_id(chara_id,i);
				if(equip_skill_id != equip_skill)violation_status_check = true;

			}
			for(j = 0 ; j < get_count ; j++ ) {
				ACTION_LIST_E action_id2 = (ACTION_LIST_E)learn_skill[j].action_id;

				work_act_data = dq_battle.monsterAI.getActionDataPtr(action_id2);
				if(work_act_data == null)continue;             
				if( work_act_data.actionType==2 && violation_status_check )continue;
				if( (sbyte)action_Type >= 0 ) {
					if( work_act_data.actionType != (sbyte)action_Type )continue; 
				}
				if((work_act_data.actionRadius & use_scene) == 0) continue;  

				
				if(_check_sameinfo(arg_tbl,arg_ofs, action_num, learn_skill[j].action_id) != 0) continue;

				arg_tbl[arg_ofs+action_num] = learn_skill[j].action_id;
				action_num++;
			}
		}

		
		// If IsLearningSpell(chara_id, 1024) is nonzero, 541 is taken out and then overwrites the
		// first 140. Example: [140, 30, 541] becomes [140, 30] and then [541, 30]. With no 140 in
		// the list, 541 is only removed.
		if(dq_main.SaveData.UserData.IsLearningSpell(chara_id, 1024) != 0) {
			
			for(i=0;i<action_num;i++){
				if(arg_tbl[arg_ofs + i] == 541){
					for(j=i;j<action_num-1;j++){
						arg_tbl[arg_ofs + j] = arg_tbl[arg_ofs + j+1];      
					}
					action_num--;       
					for(j=0;j<action_num;j++){
						if(arg_tbl[arg_ofs + j]==140){
							arg_tbl[arg_ofs + j] = 541;  
							break;
						}
					}
					break;
				}
			}
		}
		// Clears the rest of the caller's window so stale ids from an earlier call are not read as
		// actions.
		for( i = action_num ; i < num ; i++ )arg_tbl[arg_ofs+i] = 0;       
		
		return action_num;
	}
	
	
	/// <summary>
	/// Applies the recv_option bits in order and does nothing for members not in the current party.
	/// </summary>
	public static void HealPartyAllParam(int unit_id, int recv_option)
	{
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return;
		if(!ud.CheckCharaNowParty(unit_id))return;	

		if( (recv_option  & UNIT_PARAM_RCV_RECOVER_HP1) != 0 ) {
			if(ud.GetHp(unit_id,GETUSER_PARAM.GETUSER_PARAM_NOW) < 1) {
				ud.AddHp(unit_id,1);
				ud.SetStatusInfo(unit_id,2L,0);
			}
		}
		// Revives to half of max HP rounded to nearest, for example max 75 gives (int)(37.5 + 0.5)
		// = 38.
		if( (recv_option  & UNIT_PARAM_RCV_RECOVER_HPHALF) != 0 ) {
			if(ud.GetHp(unit_id,GETUSER_PARAM.GETUSER_PARAM_NOW) < 1) {
				int r_val = (int)(ud.GetHp(unit_id,GETUSER_PARAM.GETUSER_PARAM_MAX) / 2.0f + 0.5f);
				ud.AddHp(unit_id,r_val);
				ud.SetStatusInfo(unit_id,2L,0);
			}
		}
		if( (recv_option  & UNIT_PARAM_RCV_HP)!=0 ) {
			ud.AddHp(unit_id, 999);
			ud.SetStatusInfo(unit_id,2L,0);
		}
		if( (recv_option  & UNIT_PARAM_RCV_MP)!=0 ) {
			ud.AddMp(unit_id, 999);
		}
		if( (recv_option  & UNIT_PARAM_RCV_STS)!=0 ) {
			ud.SetStatusInfo(unit_id,2147483647L,0);
		}
		// Inn recovery restores only members alive at this point, so combining it with a revive
		// flag also refills a member revived just above.
		if( ( recv_option & UNIT_PARAM_RCV_INN ) != 0 && 0 < ud.GetHp(unit_id,GETUSER_PARAM.GETUSER_PARAM_NOW) ) {
			ud.AddHp(unit_id, 999);
			ud.AddMp(unit_id, 999);
		}

		// Runs after every SetStatusInfo call above, so a member with any cursed equipment always
		// ends with this status call applied.
		if( 0 < NowCurseEquipAll(unit_id) ) {
			ud.SetStatusInfo(unit_id,33554432L,1);
		}
	}
	public static void HealPartyAllParamAll(int recv_option)
	{
		int chara_no=0;
		for(chara_no=0;chara_no<4;chara_no++){
			HealPartyAllParam(chara_no, recv_option);
		}
	}

	
	/// <summary>
	/// Rebuilds a member from level 1 up to lv. Stats are reset to the level-1 base parameters,
	/// then lv-1 level-ups are applied, capped at 98. Each round adds exactly the experience still
	/// missing for the next level and learns any newly reached spells and skills.
	/// </summary>
	public static void PlayerLevelUp(int unit_id,int lv)
	{
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return;
		DQ_PERSON_STATUS_PARAM status = ud.GetUnitParamCharaID(unit_id);
		if(status == null)return;
		status.Initialize();
		

		// Base parameters 0 and 1 go to max HP and MP, and parameters 2 to 5 go to character
		// parameters 0 to 3.
		int[] param = new int[8];	
		for(int i=0;i<6;i++){
			param[i] = player_grow.GetUserBaseParam(unit_id,1, (_BASE_USERPARAM)i );
		}
		status.SetHpMax( param[0] );
		status.SetMpMax( param[1] );

		for(int i=2;i<=5;i++){
			status.SetCharaParam(i-2, param[i]);
		}

		
		ud.AddHp(unit_id, 999);
		ud.AddMp(unit_id, 999);
		
		int[] action_id = new int[128];
		CheckUserActMagicTable( unit_id, status, action_id, ACTION_TYPE.SPELL);
		CheckUserActMagicTable( unit_id, status, action_id, ACTION_TYPE.SKILL);
		
		// Example: lv 3 gives two rounds (tolevel 1 and 2); lv 1 or less gives none.
		lv --;
		if( 98 < lv )lv = 98;
		for(int i=0;i<lv;i++){
			int tolevel = i+1;
			int next_exp = player_grow.GetNextExp(unit_id,tolevel);
			int add_exp = next_exp - (int)(status.GetExp());
			ud.AddExp(unit_id,add_exp);
			ud.LevelUp(unit_id,null);
			ud.AddHp(unit_id, 999);
			ud.AddMp(unit_id, 999);
			action_id = new int[128];
			CheckUserActMagicTable( unit_id, status, action_id, ACTION_TYPE.SPELL);
			CheckUserActMagicTable( unit_id, status, action_id, ACTION_TYPE.SKILL);

		}
	}
	
	
	public static int GetPartyMoney()
	{	
		
		return dq_main.SaveData.UserData.Money;
	}
	
	
	public static int CheckNowPartyExistNum()
	{
		int num=0;
		int i;
		for( i=0; i<4; i++ )
			if( dq_main.SaveData.UserData.CheckCharaNowParty(i) )
				num ++ ;
		return num;
	}
	
	public static int CheckPartyExistNumOnSaveData(CDqSaveData svd)
	{
		int num=0;
		int i;
		for( i=0; i<4; i++ )
			if( svd.UserData.CheckCharaNowParty(i) )
				num ++ ;
		return num;
	}

	
	/// <summary>
	/// Fills ai_table for one member and returns the action count. Slots 0 to 2 are fixed basic
	/// actions, and the spells and skills from GetUseableActMagicList follow from slot 3. Items are
	/// added only when useItem is set.
	/// </summary>
	public static int GetPlayerAiActionParam(int unit_id, DQ_AI_PARAM ai_table, int tactics=-1, bool useItem = false)	
	{
		if(ai_table == null)return 0;
		ai_table.action_num = 0;
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return 0;

		int get_num;
		int action_id_num = 0;

		ai_table.action_id[0] = 75;

		// BtlActionRange values 1 to 5 replace the default action 75 in slot 0.
		int range = ud.BtlActionRange(unit_id);
		if( range == 1 ) {
			ai_table.action_id[0] = 260;
		}
		else if( range == 3 ) {
			ai_table.action_id[0] = 612;
		}
		else if( range == 2 ) {
			ai_table.action_id[0] = 261;
		}
		else if( range == 4 ) {
			ai_table.action_id[0] = 613;
		}
		else if( range == 5 ) {
			ai_table.action_id[0] = 614;
		}
		ai_table.action_id[1] = 78;
		ai_table.action_id[2] = 262;
		action_id_num = 3;
		get_num = GetUseableActMagicList(unit_id, ACTION_RADIUS.BATTLE,
					   ai_table.action_id, action_id_num,  AI_PARAM_ACTION_LIST_MAX-action_id_num, ACTION_TYPE.SPELL, 1);
		action_id_num += get_num;
		get_num = GetUseableActMagicList(unit_id, ACTION_RADIUS.BATTLE,
					   ai_table.action_id, action_id_num,  AI_PARAM_ACTION_LIST_MAX-action_id_num, ACTION_TYPE.SKILL, 1);
		action_id_num += get_num;
		// Marks where the spell and skill entries end, so the duplicate check below compares only
		// item-based entries.
		int func_ok_sp_end = action_id_num;

		
		
		if( useItem )
		{
			CPartyItemData party_item = ud.PartyItemData;
			USER_PERSON_ITEM_DATA[] top_adr = party_item.GetItemAdr(unit_id);
			if(top_adr[0] != null) {
				// Looks at the member's 12 item slots, skipping items that IsItemSpend reports,
				// items already listed, and items with no battle action or with action 237.
				for(int i=0 ; i<12; i++ ) {
					int item_no = top_adr[i].item_no;
					if(itemdata.IsItemSpend(item_no))continue;      

					
					bool is_find = false;
					int j;
					for(j=func_ok_sp_end ; j<action_id_num; j++ ) {
						if(ai_table.use_item_no[j] == item_no) {
							is_find = true;
						}
					}
					if(is_find)continue;

					int action_id = itemdata.GetActionBattleID(item_no);
					if( action_id == 237 ) continue;
					if(action_id > 0){
						ai_table.action_id[action_id_num] = action_id;
						ai_table.use_item_no[action_id_num]= (short)item_no;
						ai_table.use_have_item_no[action_id_num]= (short)i;
						action_id_num ++;
					}
				}
			}
		}
		ai_table.action_num = action_id_num;
		return ai_table.action_num;
	}

	
	/// <summary>
	/// Returns 1 when the item in the given slot has item bit 1 set; member 0 always gives 0 unless
	/// p1_check_off is nonzero.
	/// </summary>
	public static int NowCurseEquip(int unit_id, EQUIP_ITEM equip_type, int p1_check_off=0)
	{
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return 0;

		if(p1_check_off == 0 && unit_id == 0)return 0;
		
		int eq_item = ud.GetNowEquipNo(unit_id,(int)equip_type);
		if( itemdata.IsCheckItemBit(eq_item,1) != 0 )return 1;
		return 0;
	}

	/// <summary>
	/// Sums slots 0 to 4, so the result is the number of flagged slots (0 to 5).
	/// </summary>
	public static int NowCurseEquipAll(int unit_id)
	{
		int ret_val=0;
		int i =0;
		for(i=0;i<5;i++) {
			ret_val += NowCurseEquip(unit_id,(EQUIP_ITEM)i);
		}
		return ret_val;
	}

	public static bool CheckPartyPoisonStatus()
	{
		bool is_poison=false;
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		for(int i=0;i<4;i++){
			if(!ud.CheckCharaNowParty(i))continue;
			DQ_PERSON_STATUS_PARAM status;
			status = ud.GetUnitParamCharaID(i);
			// Counts only living members in the current party whose status matches the mask.
			if(status.IsLive() != 0 && status.CheckStatusInfo(6291456L) != 0){
				is_poison = true;
			}
		}
		return is_poison;
	}

	public static int CheckCharaNowParty(int unit_id)
	{
		return (dq_main.SaveData.UserData.CheckCharaNowParty(unit_id))? 1 : 0;
	}
	
	/// <summary>
	/// Maps a party position to a character id; positions outside 0 to 3 are returned unchanged.
	/// </summary>
	public static int GetPartyCharaID(int no,int livecheck=0)
	{
		if( no < 0 || 4 <= no )return no;
		
		int chara_id = dq_main.SaveData.UserData.GetPartyOrder(no);
		return chara_id;

	}
	
	public static int GetPartyHp(int no)
	{
		if( no < 0 || 4 <= no )return 0;
		return dq_main.SaveData.UserData.GetHp(dq_main.SaveData.UserData.GetPartyOrder(no),GETUSER_PARAM.GETUSER_PARAM_NOW);
	}
	/// <summary>
	/// Returns 1 when the member at this party position has under 1 HP, and 0 otherwise, including
	/// for invalid positions.
	/// </summary>
	public static int CheckPartyStatus(int no)
	{
		if( no < 0 || 4 <= no )return 0;
		int hitpoint = GetPartyHp(no);
		if(hitpoint < 1)return 1;
		return 0;
	}

	
	public static string GetCharacterPartyName(int party_id)
	{
		int chara_id = GetPartyCharaID(party_id,0);
		if( party_id < 0 || 4 <= party_id )return string.Empty;
		
		return dq_main.SaveData.UserData.GetName(chara_id);
	}
	
	public static string GetNameregistUnit(int unit_id)
	{
		
		// Takes a character id directly, not a party position.
		if( unit_id < 0 || 3 < unit_id )return string.Empty;
		return dq_main.SaveData.UserData.GetName(unit_id);
	}
	
	/// <summary>
	/// Returns the character id of the first living party member in party order, after
	/// CheckPartyLine. It gives 0 when none qualifies or there is no user data, the same value as
	/// character 0.
	/// </summary>
	public static int GetPartyLiveTop()
	{
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return 0;
		ud.CheckPartyLine();
		int i;
		int chara_id;
		for(i=0;i<4;i++) {
			chara_id = ud.GetPartyOrder(i);
			if(!ud.CheckCharaNowParty(chara_id))continue;
			if(ud.GetHp(chara_id,GETUSER_PARAM.GETUSER_PARAM_NOW) < 1 )continue;
			return chara_id;
		}
		return 0;
	}

	
	public static int  GetPlayerLiveNum()
	{
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		if(ud == null)return 0;
		int i;
		int chara_id;
		int live_num = 0;
		for(i=0;i<4;i++) {
			chara_id = ud.GetPartyOrder(i);
			if(!ud.CheckCharaNowParty(chara_id))continue;
			if(ud.GetHp(chara_id,GETUSER_PARAM.GETUSER_PARAM_NOW) < 1 )continue;
			live_num ++;
		}
		return live_num;
	}

	/// <summary>
	/// Counts occupied equip slots (SearchNowEquip not -1) and stores a pending move of list index
	/// now into Equip_Sort for ItemListReload to carry out.
	/// </summary>
	public static void PrintNowEquipList(int cid,int now,int now_set)
	{
		int loop_num = 0;
		int i;
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		CPartyItemData iman = ud.PartyItemData;
		int[] item_param = new int[5];
		for(i=0;i<5;i++){
			item_param[i] = iman.SearchNowEquip(cid,i);
		}
		for(i=0;i<5;i++){
			if( item_param[i] != (-1)) {
				loop_num ++;
			}
		}
		
		Equip_Sort.Chr_ID = cid;
		Equip_Sort.PurgeItemListID = now;
		Equip_Sort.EquipNum = loop_num;
		Equip_Sort.EquipReload = 1;
	}

	/// <summary>
	/// Moves the item at index now down to index EquipNum by adjacent swaps, shifting the entries
	/// between them up by one. Example: now 7 and EquipNum 3 swaps 7↔6, 6↔5, 5↔4 and 4↔3. Nothing
	/// moves unless PrintNowEquipList set the flag, or when now is not above EquipNum.
	/// </summary>
	public static void ItemListReload()
	{
		int cid = Equip_Sort.Chr_ID;
		int now = Equip_Sort.PurgeItemListID;
		int num = Equip_Sort.EquipNum;
		
		CUserData ud;
		ud = dq_main.SaveData.UserData;
		CPartyItemData iman = ud.PartyItemData;
		USER_PERSON_ITEM_DATA[] chara_adr = iman.GetItemAdr(cid);
		
		
		if(Equip_Sort.EquipReload == 1)
		{
			Equip_Sort.EquipReload = 0;
			for( int i = now; i > num ; i-- )
				user_param.SwapUSER_PERSON_ITEM_DATA( chara_adr[i], chara_adr[i-1] );
		}
	}

	
	/// <summary>
	/// Clears any pending reorder so a later ItemListReload does nothing.
	/// </summary>
	public static void EquipSort_InitStruct()
	{
		Equip_Sort.Chr_ID = 0;
		Equip_Sort.PurgeItemListID = 0;
		Equip_Sort.EquipNum = 0;
		Equip_Sort.EquipReload = 0;
	}

}
