// The command menu: its argument and environment, message data, the menu's message windows, the menu parts control and event driver, and the command strings.
public static class dq_menu
{
	// a loaded message file
	public class MESSAGE_DATA
	{
		public BytePtr	buff;
		public int		size;
	}

	// the menu now open
	public class MENU_INFO
	{
		public DQ_CMD	mode;
	}

	// the command's message windows
	public class DQ_COMMAND
	{
		public CDQMes[]	AnalyzeMes = new CDQMes[2];
		public CDQMes	ListMes2;
		public CDQMes	ListMes3;
		public CDQMes	ListMes4;
		public CDQMes	ListMes5;
		public CDQMes	ListMesSub;
	}

	// message windows that are drawn clipped, by clip number
	public class MENUWIN_MAN
	{
		public const int CLIP_NUM = 16;
		private CDQMes[] m_clip = new CDQMes[CLIP_NUM];

		public void InitClipInfo()
		{
			for (int i = 0; i < CLIP_NUM; i++) {
				m_clip[i] = null;
			}
		}

		public void AssignClipDQMes(int clip_no, CDQMes mes)
		{
			m_clip[clip_no] = mes;
		}
	}

	public static DQ_CMDARG			DQCmdArg		= new DQ_CMDARG();
	public static DQCMDENV_INFO		DQCmdEnv		= new DQCMDENV_INFO();
	public static MENU_INFO			menu_info		= new MENU_INFO();
	public static DQ_COMMAND		DqCommand		= new DQ_COMMAND();
	public static MENUWIN_MAN		menuwin_man		= new MENUWIN_MAN();
	public static dqCScene.BGM_STATUS	save_bgm_state	= new dqCScene.BGM_STATUS();

	public static MESSAGE_DATA		cmd_message_data			= new MESSAGE_DATA();
	public static MESSAGE_DATA		cmd_shoptalk_message_data	= new MESSAGE_DATA();
	public static MESSAGE_DATA		mc_talk_message_data		= new MESSAGE_DATA();
	private static MESSAGE_DATA		fld_message_data			= new MESSAGE_DATA();

	private static object			CommandText;		// id → string of the command messages
	private static object			FieldCommandText;	// id → string of the field command messages
	private static CMenuPartsCtrlIF	MenuCtrlIF;
	private static CMenuEventDriven	MenuDriver;
	private static bool				FieldMenuOpen;		// the field menu was open at the last step
	private static int				RulaJumpMapNo = -1;	// where the closed menu's Rula goes
	private static UnityEngine.GameObject	CommandRoot;		// where the called command's screen stands
	private const int				CMDENV_READ_SIZE = 0x10000;	// the command environment's read memory, in 16-byte units

	public static DQ_CMDARG GetCmdArgInfo()
	{
		return DQCmdArg;
	}

	public static DQCMDENV_INFO GetCmdEnvInfo()
	{
		return DQCmdEnv;
	}

	public static CMenuPartsCtrlIF GetMenuCtrlIF()
	{
		return MenuCtrlIF;
	}

	public static CMenuEventDriven GetMenuDriver()
	{
		return MenuDriver;
	}

	//-------------------------------------------
	// load the menu's message files (texture blocks: menu, count, gaiji)
	public static void DQCommandLoad(mgCStack stack, int texb_menu, int texb_num, int texb_gaiji)
	{
		DQCmdEnv.texb_no	= (short)texb_menu;
		DQCmdEnv.texb_num	= (short)texb_num;
		DQCmdEnv.texb_sys_no	= (short)texb_gaiji;
		DQCmdEnv.m_scene	= mloop.GetMainScene();		// the scene the menus fade and play sound in
		DQCmdEnv.SetBuffer(new BytePtr(new byte[CMDENV_READ_SIZE * 16]), CMDENV_READ_SIZE);	// the church's icons, the models of the equipment

		LoadMessage(stack, "menu/cmd_message.txt", cmd_message_data);
		LoadMessage(stack, "menu/cmd_shoptalk_message.txt", cmd_shoptalk_message_data);
		LoadMessage(stack, "menu/mc_talk_message.txt", mc_talk_message_data);
		LoadMessage(stack, "menu/fld_message.txt", fld_message_data);
		CommandText			= menu_mes.LoadIDMessageText(stack, cmd_message_data.buff, cmd_message_data.size);
		FieldCommandText	= menu_mes.LoadIDMessageText(stack, fld_message_data.buff, fld_message_data.size);
		FileBytePtr common = (FileBytePtr)BytePtr.Null;
		if (lang_func.LoadFile2_Lang("menu/common_message.bin", ref common)) MessageManager.SetCommonMsgBuff(common.bytes);
		TalkMsgManager.SetMsgBuff();	// the church and shop talk tables that the screens' message boxes read
		MessageManager.LoadActionDescMsg();		// the actions' descriptions that the spell and skill lists show

		MenuCtrlIF	= new CMenuPartsCtrlIF();
		MenuDriver	= new CMenuEventDriven();
	}

	private static void LoadMessage(mgCStack stack, string fname, MESSAGE_DATA data)
	{
		FileBytePtr read_buff = (FileBytePtr)BytePtr.Null;
		int size;
		if (lang_func.LoadFile2_Lang(fname, ref read_buff, out size)) {
			data.buff = read_buff.byteptr;
			data.size = size;
		}
	}

	public static string GetCommandString(int mes_id)
	{
		return menu_mes.GetMesStringData(CommandText, mes_id);
	}

	public static string GetFieldCommandString(int mes_id)
	{
		return menu_mes.GetMesStringData(FieldCommandText, mes_id);
	}

	//-------------------------------------------
	// the field menu, opened from the field's menu button: the screens start, the top control takes the keys
	// the Loura button (FieldGUIManager.PressLoura) asks for it too: the menu goes straight to Rula's destinations,
	// their list on the spell screen's flow, the shortcut (InitShortcutLoura) running until the pick
	public static void OpenFieldMenu()
	{
		bool shortcut = FieldGUIManager.Get().IsRequestShortcutLoura();
		FieldGUIManager.Get().OpenMenu();
		MenuCtrlIF.SetActiveKey("k_fld_main", true);
		if (shortcut) {
			FieldGUIManager.Get().InitShortcutLoura();
			SetRulaDestination();
			MenuCtrlIF.SetActiveKey("k_field_jumpto", true);
			// the spell screen's flow brings up the destination list alone (FieldMagic)
			StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().enableState = true;
			StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().StartMenu();
		}
	}

	// the command a villager's script calls (_DQ_COMMAND: DQCmdArg's callmode and initvol): the town's screen of the command
	// opens (the arena's reception too); a shop or inn is given its number, message block, mode and people from initvol, the church its priest
	public static void DQCommandCall()
	{
		menu_info.mode = DQCmdArg.callmode;
		dq_shop.shop_menu_info.id			= DQCmdArg.initvol[0];
		dq_shop.shop_menu_info.mes_offset	= DQCmdArg.initvol[1];
		dq_shop.shop_menu_info.now_mode		= DQCmdArg.initvol[2];
		dq_shop.shop_menu_info.people		= DQCmdArg.initvol[3];
		SubMenuPrefabs sub = SubMenuPrefabs.Instance;
		FieldGUIManager fgm = FieldGUIManager.Get();
		switch (DQCmdArg.callmode) {
		case DQ_CMD.DQ_CMD_SHOP:
		case DQ_CMD.DQ_CMD_SHOP2:
		case DQ_CMD.DQ_CMD_CASINO_SHOP:
			CommandRoot = sub.shopRoot;
			fgm.OpenShop();
			break;
		case DQ_CMD.DQ_CMD_INN:
			CommandRoot = sub.innRoot;
			fgm.OpenInn();
			break;
		case DQ_CMD.DQ_CMD_CHURCH:
			CommandRoot = sub.churchRoot;
			dq_church.ChurchMenuInit(new dq_church.CHURCH_MENU_ARG());
			break;
		case DQ_CMD.DQ_CMD_BANK:
			CommandRoot = sub.bankRoot;
			fgm.OpenBank();
			break;
		case DQ_CMD.DQ_CMD_COIN:
			CommandRoot = sub.coinRoot;
			fgm.OpenCoin();
			break;
		case DQ_CMD.DQ_CMD_STAFFROLL:
			CommandRoot = sub.staffRollRoot;
			fgm.OpenStaffRoll();
			((CMovie)DQCmdArg.p_value[0]).Start();		// the event's movie, which the roll keeps time with
			StaffRollUI.StartStaffRoll(-1, (CMovie)DQCmdArg.p_value[0]);
			break;
		case DQ_CMD.DQ_CMD_BATTLELOAD:
			CommandRoot = sub.battleLoadReceptionRoot;
			fgm.OpenBattleLoadReception();
			break;
		}
	}

	// true once the called command's screen has closed itself (the church: ChurchMenuKey); the menu mode is off again.
	// The staff roll plays its movie and is quit when the movie is over; once it has gone the ending save opens in its place
	public static bool DQCommandKey()
	{
		if (DQCmdArg.callmode == DQ_CMD.DQ_CMD_STAFFROLL && CommandRoot == SubMenuPrefabs.Instance.staffRollRoot) {
			CMovie movie = (CMovie)DQCmdArg.p_value[0];
			if (movie.Step() == 0) StaffRollUI.QuitStaffRoll();
			if (CommandRoot.transform.childCount == 0) {
				movie.Dispose();
				CommandRoot = SubMenuPrefabs.Instance.endingSaveRoot;
				FieldGUIManager.Get().OpenEndingSave();
			}
		}
		bool end = (DQCmdArg.callmode == DQ_CMD.DQ_CMD_CHURCH) ? dq_church.ChurchMenuKey(0, 0) != 0 : CommandRoot.transform.childCount == 0;
		if (end) {
			menu_info.mode = DQ_CMD.DQ_CMD_OFF;
		}
		return end;
	}

	// each main-loop frame: the OK (49) and cancel (50) that the screens press work on the active control
	public static void MenuStep()
	{
		if (MenuCtrlIF == null) return;
		CPadControl pad = mloop.GetMainPadCtrl();
		CUserData ud = dq_main.SaveData.UserData;
		// the field menu or the church has closed: back to the title, if its command asked for it at the end
		if (!TouchGameUtility.fieldMenuOpened && ChurchUI.Get() == null && DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_GOTO_TITLE) {
			DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
			mloop.NextLoop(DQLOOP.TITLE, new InitLoopArg());
			dq_main.ExitDQMainLoop = true;
		}
		// a Rula cast: the main loop jumps to the destination that CheckRoolaBoot put in the event data
		if (FieldMenuOpen && !TouchGameUtility.fieldMenuOpened && DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_RULA) {
			DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
			RulaJumpMapNo = DQCmdEnv.GetScene().GetEventData().rula_mapno;
		}
		FieldMenuOpen = TouchGameUtility.fieldMenuOpened;
		// the party order was changed: the menu closes
		if (MenuDriver.IsCheckDriveEvent_3(menu_drive_id.eMENU_EV_ID.MENUEVID_MENU_CLOSE)) {
			FieldGUIManager.GUIMenu.StartCloseMenu();
		}
		switch (MenuCtrlIF.GetActiveKeyName()) {
		case "k_fld_main":
			FieldMenuCommand.Main main_cmd = (FieldMenuCommand.Main)MenuCtrlIF.GetEnvOrder("k_fld_main").pos.x;
			if (!pad.Btn(49)) {
				MenuDriver.DriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_BEGIN);	// the top waits for a command
			} else if (main_cmd == FieldMenuCommand.Main.Tool) {
				MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			} else if (main_cmd == FieldMenuCommand.Main.Magic) {
				// the spell screen's use (FieldMagic): the user's field spell at the list place, on the member picked
				FieldMenuCommand.RecordMenuCommand rec = null;
				FieldMenuCommand.Get().GetCurrentCommand(ref rec);
				if (rec == null) break;	// the bare OK of FieldTopMenu.BranchFlow: the spell screen comes up, the top key stays
				FieldMenuCommand.MCAction c = rec.param.actionCmd;
				ACTION_LIST_E spell = GUIUtility.GetUsableMagicList(c.fromOrderIndex, ACTION_RADIUS.FIELD)[c.logicalPageNo * 12 + c.selectIndex];
				FieldMenuCommand.Get().SendRemoveCommand();
				if (spell == ACTION_LIST_E.RULA) {
					// Rula: the destination list (FieldMagcLuraWindow) waits on the jump key
					SetRulaDestination();
					fldcmd_tactics.jumpto_ability = 1;
					MenuCtrlIF.SetActiveKey("k_field_jumpto", true);
					break;
				}
				CastHeal(ud, ud.GetPartyOrder(c.fromOrderIndex), ud.GetPartyOrder(c.toOrderIndex), spell);
			} else if (main_cmd == FieldMenuCommand.Main.HpFull) {
				HpFull(ud);
			}
			break;
		case "k_fld_itemsel":
			if (pad.Btn(50)) {
				MenuCtrlIF.SetActiveKey("k_fld_main", true);
			} else if (pad.Btn(49) && (FieldMenuCommand.Sub)MenuCtrlIF.GetEnvOrder("k_fld_itemcmd").pos.y != FieldMenuCommand.Sub.Use) {
				ItemCommand(ud, (FieldMenuCommand.Sub)MenuCtrlIF.GetEnvOrder("k_fld_itemcmd").pos.y);
			} else if (pad.Btn(49)) {
				int item_no = fldcmd_item.get_now_selected_itemsel_itemno();
				if (369 <= item_no && item_no <= 371) {
					// モリーのメモ: the memo screen, as an event the menu drives
					field_use_item.morimemo = item_no - 369;
					if (FieldTool.Get() != null) {
						FieldTool.Get().SetStartMenuEventDrivenBegin();
					}
					MenuDriver.DriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO);
					MorryMemo.Get().enableState = true;
					MorryMemo.Get().StartMenu();
					MenuCtrlIF.SetActiveKey("k_fld_itemcmd_use", true);
					break;
				}
				// an item for one member asks whom
				ACTION_DATA act = btl_act.bactGetActionData((ACTION_LIST_E)itemdata.GetActionNormalID(item_no));
				MenuCtrlIF.SetActiveKey(act.range == TARGET_RANGE.ONE ? "k_fld_itemcmd_target_sel" : "k_fld_itemcmd_use", true);
			}
			break;
		case "k_fld_item_hukurocmd_select":
			// the bag's tab (FieldMenuCommand.SendChangeHukuroCommand): its items are listed, the tool screen's buttons pick the command
			MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			break;
		case "k_field_jumpto":
			// the destination picked in the list (FieldTool.ToDecideMagicRulaLocation: its place in objectIndex, the caster's tab in fromOrderIndex)
			// the Loura button's shortcut has no caster and spends nothing; a pick or back ends it
			bool shortcut = FieldGUIManager.Get().IsRequestShortcutLoura();
			if (shortcut && (pad.Btn(49) || pad.Btn(50))) {
				FieldGUIManager.Get().RequestShortcutLoura(false);
				FieldGUIManager.Get().AfterPressLoura();
			}
			if (pad.Btn(50)) {
				MenuCtrlIF.SetActiveKey("k_fld_main", true);
			} else if (pad.Btn(49)) {
				FieldMenuCommand.RecordMenuCommand jump = null;
				FieldMenuCommand.Get().GetCurrentCommand(ref jump);
				FieldMenuCommand.Get().SendRemoveCommand();
				int caster = ud.GetPartyOrder(jump.param.actionCmd.fromOrderIndex);
				int use_mp = btl_act.bactGetActionData(ACTION_LIST_E.RULA).usedMP;
				int map_no = MagicSpellUtility.GetRulaDestination(jump.param.actionCmd.objectIndex);
				int err_type;
				if (shortcut ? dq_evboot.CheckShortcutRoolaBoot(DQCmdEnv.GetScene(), DQ_CMDENDACT.DQ_CMDENDACT_RULA, map_no, out err_type)
					: ud.GetMp(caster, GETUSER_PARAM.GETUSER_PARAM_NOW) >= use_mp && dq_evboot.CheckRoolaBoot(DQCmdEnv.GetScene(), DQ_CMDENDACT.DQ_CMDENDACT_RULA, map_no)) {
					if (shortcut) {
						DQCmdEnv.GetScene().GetEventData().rula_mapno = map_no;	// CheckShortcutRoolaBoot writes no event data
					} else {
						ud.AddMp(caster, -use_mp);
					}
					DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_RULA;
					MenuDriver.DriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MENU_CLOSE);	// the menu closes for the jump
				}
				MenuCtrlIF.SetActiveKey("k_fld_main", true);
			}
			break;
		case "k_fld_item_douguseiri_charasel":
			// the member's tidy (the tool screen's Dispose, shown while he carries an item he does not equip:
			// FieldToolPanel_TopWindow.IsEnableDispDisposeItemButton): those items go into the bag
			DouguSeiri(ud.PartyItemData, ud.GetPartyOrder(MenuCtrlIF.GetEnvOrder("k_fld_item_douguseiri_charasel").pos.y));
			MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			break;
		case "k_fld_item_hukuroseiri_select":
			// the bag sorted in the order the tool screen asked (HUKURO_SEIRI), then back to the item list
			ud.SeiriHukuro(MenuCtrlIF.GetEnvOrder("k_fld_item_hukuroseiri_select").pos.y);
			MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			break;
		case "k_fld_itemcmd_use":
			// back to the item list when the event the item drove is over
			if (MorryMemo.Get() == null || !MorryMemo.Get().enableState || MorryMemo.Get().IsStatusExit()) {
				MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			}
			break;
		case "k_fld_itemcmd_target_sel":
			if (pad.Btn(50)) {
				MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			} else if (pad.Btn(49)) {
				int item_no = fldcmd_item.get_now_selected_itemsel_itemno();
				int user = ud.GetPartyOrder(MenuCtrlIF.GetEnvOrder("k_fld_item_main").pos.y);
				int target = ud.GetPartyOrder(MenuCtrlIF.GetEnvOrder("k_fld_itemcmd_target_sel").pos.y);
				ACTION_DATA act = btl_act.bactGetActionData((ACTION_LIST_E)itemdata.GetActionNormalID(item_no));
				if (act.effectType == ACTION_EFFECT_E.KAIFUKU) {
					ud.AddHp(target, act.general_parameter[0]);
				}
				if (itemdata.IsItemSpend(item_no)) {
					ud.PartyItemData.DeleteItem(user, item_no, 1);
				}
				MenuCtrlIF.SetActiveKey("k_fld_itemsel", true);
			}
			break;
		}
	}

	// the member's items that he does not equip, into the bag while it takes them
	private static void DouguSeiri(CPartyItemData pd, int unit)
	{
		for (int i = 0; i < CPartyItemData.ITEM_MAX; i++) {
			short no = pd.item[unit][i].item_no;
			if (0 < no && pd.CheckEquipListNo(unit, i) == 0 && pd.GetItemHukuro(no, 1) != 0) {
				pd.item[unit][i].item_no = 0;
			}
		}
		pd.PackItem(unit);
	}

	// Rula's destinations: the visited maps that the map table marks as Rula's
	private static void SetRulaDestination()
	{
		System.Collections.Generic.List<int> maps = new System.Collections.Generic.List<int>();
		for (int i = 0; dq_mapinfo.GetMapName(i) != null; i++) {
			if (dq_main.SaveData.GetVisitMap(i) && dq_mapinfo.IsRulaDestination(i)) {
				maps.Add(i);
			}
		}
		normal_cmd._rula_map_no = maps.ToArray();
		fldcmd_tactics._rula_map_num = maps.Count;
	}

	// the map a Rula cast jumps to, once (-1: none)
	public static int TakeRulaJump()
	{
		int map_no = RulaJumpMapNo;
		RulaJumpMapNo = -1;
		return map_no;
	}

	// a heal spell cast: the user's MP for the target's HP (false: not a heal, or too little MP)
	private static bool CastHeal(CUserData ud, int user, int target, ACTION_LIST_E spell)
	{
		ACTION_DATA act = btl_act.bactGetActionData(spell);
		if (act.effectType != ACTION_EFFECT_E.KAIFUKU || ud.GetMp(user, GETUSER_PARAM.GETUSER_PARAM_NOW) < act.usedMP) {
			return false;
		}
		ud.AddMp(user, -act.usedMP);
		ud.AddHp(target, act.general_parameter[0]);
		return true;
	}

	// HP full (the strategy screen's): the members' field heal spells, while their MP lasts, on each living member short of HP
	private static void HpFull(CUserData ud)
	{
		for (bool cast = true; cast; ) {
			cast = false;
			for (int i = 0; i < 4 && !cast; i++) {
				int target = ud.GetPartyOrder(i);
				if (target < 0 || ud.GetHp(target, GETUSER_PARAM.GETUSER_PARAM_NOW) == 0 || ud.GetHp(target, GETUSER_PARAM.GETUSER_PARAM_NOW) >= ud.GetHpMax(target)) {
					continue;
				}
				for (int j = 0; j < 4 && !cast; j++) {
					foreach (ACTION_LIST_E spell in GUIUtility.GetUsableMagicList(j, ACTION_RADIUS.FIELD)) {
						cast = cast || CastHeal(ud, ud.GetPartyOrder(j), target, spell);
					}
				}
			}
		}
	}

	// equip, remove, discard or pass the item picked in the item list (member, page and cursor as the tool screen set them)
	private static void ItemCommand(CUserData ud, FieldMenuCommand.Sub cmd)
	{
		CPartyItemData pd = ud.PartyItemData;
		int unit = ud.GetPartyOrder(MenuCtrlIF.GetEnvOrder("k_fld_item_main").pos.y);
		int no = normal_cmd.item_page_no * ToolItemListPage.FieldNumPerPage + MenuCtrlIF.GetEnvOrder("k_fld_itemsel").pos.x;
		switch (cmd) {
		case FieldMenuCommand.Sub.Equip:
			pd.EquipItem(unit, no);
			break;
		case FieldMenuCommand.Sub.Remove:
			pd.RemoveEquip(unit, no);
			break;
		case FieldMenuCommand.Sub.Discard:
			// thrown away, an equipped item too: it leaves the list
			pd.RemoveEquip(unit, no);
			pd.item[unit][no].item_no = 0;
			pd.PackItem(unit);
			break;
		case FieldMenuCommand.Sub.Transfer:
			// to the other member's place: a give, or an exchange when that place holds an item
			int dst = ud.GetPartyOrder(MenuCtrlIF.GetEnvOrder("k_fld_itemcmd_transfer").pos.y);
			int dst_no = fldcmd_item._transfer_item_page * ToolItemListPage.FieldNumPerPage + MenuCtrlIF.GetEnvOrder("k_field_itemcmd_transfer_possel").pos.x;
			if (pd.CheckEquipListNo(unit, no) != 0 || pd.CheckEquipListNo(dst, dst_no) != 0) {
				break;
			}
			short item_no = pd.item[unit][no].item_no;
			pd.item[unit][no].item_no = pd.item[dst][dst_no].item_no;
			pd.item[dst][dst_no].item_no = item_no;
			pd.PackItem(unit);
			pd.PackItem(dst);
			break;
		}
	}

	// the party can talk unless an event or battle runs
	public static bool IsCheckPartyTalkEnable()
	{
		return !dq_main.IsBattleMode() && dq_main.GetMainCtrlMode() != CM.CM_EVENT;
	}

	// the control chara is rebuilt from its new model file (after revival); with no file read (another member revived) it stays
	public static void change_control_chara(dqCScene scene, FileBytePtr read_buff)
	{
		if (!read_buff) {
			return;
		}
		dq_mainchara.EasyLoadChrFile(scene.GetControlChara(), read_buff, mloop.GetMainStack());
	}
}
