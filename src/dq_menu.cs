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

		LoadMessage(stack, "menu/cmd_message.txt", cmd_message_data);
		LoadMessage(stack, "menu/cmd_shoptalk_message.txt", cmd_shoptalk_message_data);
		LoadMessage(stack, "menu/mc_talk_message.txt", mc_talk_message_data);
		LoadMessage(stack, "menu/fld_message.txt", fld_message_data);
		CommandText			= menu_mes.LoadIDMessageText(stack, cmd_message_data.buff, cmd_message_data.size);
		FieldCommandText	= menu_mes.LoadIDMessageText(stack, fld_message_data.buff, fld_message_data.size);
		FileBytePtr common = (FileBytePtr)BytePtr.Null;
		if (lang_func.LoadFile2_Lang("menu/common_message.bin", ref common)) MessageManager.SetCommonMsgBuff(common.bytes);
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

	// the party can talk unless an event or battle runs
	public static bool IsCheckPartyTalkEnable()
	{
		return !dq_main.IsBattleMode() && dq_main.GetMainCtrlMode() != CM.CM_EVENT;
	}

	// the control chara is rebuilt from its new model file (after revival)
	public static void change_control_chara(dqCScene scene, FileBytePtr read_buff)
	{
		dq_mainchara.EasyLoadChrFile(scene.GetControlChara(), read_buff, mloop.GetMainStack());
	}
}
