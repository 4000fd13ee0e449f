/// <summary>
/// Loads the recipe table and hint text, and derives for every item whether it may be used as an
/// alchemy material. The derived flags depend on how many materials each recipe using the item
/// needs and on the current renkin level. Recipe numbers are turned into save-table slots and into
/// hint strings for the recipe message window. LoadRenkinRecipeInfo must run first:
/// GetRecipeSaveDataElemNo returns -1 until it has, and the hint and item checks read the tables it
/// fills.
/// </summary>
public static class dq_renkin {
	public const float MOVE_CAMERA_POS_X = 0f;
	public const float MOVE_CAMERA_REF_X = 0f;
	public const float MOVE_CAMERA_REF_Y = 7.2f;
	public const float MOVE_CAMERA_REF_Z = 0f;
	public const int ONE_PAGE_ILIST_NUM = 12;
	public const string DQ_RenkinDataPath = "renkin_recipe5_touch.bin";
	public const string DQ_RenkinDataHintPath = "rkn.txt";
	public const int RENKIN_MES_PARTY_1 = 890;
	public const int RENKIN_MES_PARTY_2 = 891;
	public const int RENKIN_MES_PARTY_3 = 800;
	public const int RENKIN_MES_PARTY_4 = 801;
	public const int RENKIN_MES_ITEM = 802;
	public const int RENKIN_MES_SELECT = 803;
	public const int RENKIN_MES_SELECTED = 804;
	public const int RENKIN_MES_YESNO = 805;
	public const int RENKIN_MES_GOUSEI = 806;
	public const int RENKIN_MES_RECIPE = 807;
	public const int RENKIN_MES_TORIDASHI = 808;
	public const int USER = 0;
	public const int ITEM = 1;
	public const float MOVE_CAMERA_POS_Y = 16.6f;
	public const float MOVE_CAMERA_POS_Z = 50f;
	public const long RENKIN_NO_SELECT_COLOR = 2152220744L;
	public const int RENGKIN_BGMNO = 18;
	public const int RENKIN_KYOKA_V1 = 1;
	public const int RENKIN_KYOKA_V2 = 2;
	public const int RENKIN_OK = 580;
	public const int RENKIN_OK2 = 576;
	public const int RENKIN_RECIPE = 32;
	public const int RENKIN_CANCEL = 321;
	public const int FADE_CNT = 300;

	public static CRENKIN gp_DQ_Renkin;
	public static CRenkinRecipeInfo RenkinRecipeInfo;
	public static CStrmObj gp_RenkinStrm;
	/// <summary>
	/// One entry per item-list row, with bit 1 set for two-material recipes and bit 2 for the rest;
	/// filled by LoadRenkinRecipeInfo.
	/// </summary>
	public static RENKIN_MATINFO[] pEnableItemList;
	public static object pRenkinHintData;
	public static CMenuPartsGroupManager RenkinMenuManager;
	public static int GetRenkinItemUseLicense(int item_id) {
		if (IsCheckEnableRecipeItem(item_id) == false) {
			return 0;
		}
		return 1;
	}
	/// <summary>
	/// The recipe file is read strictly in sequence: version info, an int32 count, then per record
	/// an int16 item, int16 materials, int32 walk and no, int32 dmy, and int16 hint_level and
	/// hint_id. The array lengths come from the preallocated arrays in DQ_RECIPE_INFO.
	/// </summary>
	public static bool LoadRenkinRecipeInfo(FileBytePtr read, mgCStack stack) {
		@file.ChangeDir("bin_ext/");
		int buffsize;
		bool load_result = @file.LoadFile2(DQ_RenkinDataPath, ref read, out buffsize);
		Debug.AssertMsg(load_result, "recipe data file is not exist!");
		RenkinRecipeInfo = new CRenkinRecipeInfo();
		RenkinRecipeInfo.m_verinfo = new CVersionInfo();
		RenkinRecipeInfo.m_header = new DQ_RECIPE_INFO_HEADER();
		RenkinRecipeInfo.m_verinfo.Load(ref read.byteptr);
		RenkinRecipeInfo.m_header.num = read.byteptr.GetInt32();
		int num = RenkinRecipeInfo.m_header.num;
		RenkinRecipeInfo.m_header.dat = new DQ_RECIPE_INFO[num];
		for (int i = 0; i < num; i++) {
			RenkinRecipeInfo.m_header.dat[i] = new DQ_RECIPE_INFO();
			RenkinRecipeInfo.m_header.dat[i].item = read.byteptr.GetInt16();
			read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].material);
			RenkinRecipeInfo.m_header.dat[i].walk = read.byteptr.GetInt32();
			RenkinRecipeInfo.m_header.dat[i].no = read.byteptr.GetInt32();
			read.byteptr.GetInt32Array(RenkinRecipeInfo.m_header.dat[i].dmy);
			read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].hint_level);
			read.byteptr.GetInt16Array(RenkinRecipeInfo.m_header.dat[i].hint_id);
		}
		pRenkinHintData = null;
		// Hint text is optional; if it fails to load, pRenkinHintData stays null.
		if (lang_func.LoadFile2_Lang(DQ_RenkinDataHintPath, ref read, out buffsize) == true) {
			pRenkinHintData = menu_mes.LoadIDMessageText(null, (BytePtr)read, buffsize, true);
		}
		pEnableItemList = mg_memory.NEW_sTABLE<RENKIN_MATINFO>(null, itemdata.GetItemListNum());
		// For each item, every recipe is scanned, and ng counts its positive material slots. With
		// materials {10,20,0}, item 10 gets bit 1; with {10,20,30} it gets bit 2. The loop stops
		// at the first null info, leaving later entries at their defaults.
		for (int i = 0; i < itemdata.GetItemListNum(); i++) {
			ITEM_LIST_INFO info = itemdata.GetItemListInfoIndex(i);
			if (info == null) {
				break;
			}
			pEnableItemList[i].item_no = info.unique_no;
			pEnableItemList[i].kyoka_bit = 0;
			DQ_RECIPE_INFO[] data = RenkinRecipeInfo.m_header.dat;
			for (int d = 0; d < RenkinRecipeInfo.m_header.num; d++) {
				int ng = 0;
				bool is_match = false;
				for (int m = 0; m < 3; m++) {
					if (0 < data[d].material[m]) {
						if (data[d].material[m] == pEnableItemList[i].item_no) {
							is_match = true;
						}
						ng++;
					}
				}
				if (is_match == true) {
					if (ng == 2) {
						pEnableItemList[i].kyoka_bit |= RENKIN_KYOKA_V1;
					} else {
						pEnableItemList[i].kyoka_bit |= RENKIN_KYOKA_V2;
					}
				}
			}
		}
		@file.ChangeDir(null);
		return true;
	}
	/// <summary>
	/// Returns 1 while LEFT or RIGHT is held, 2 when RB or LB is pressed that frame, and -1
	/// otherwise. Left and right win if both kinds occur.
	/// </summary>
	public static int message_step() {
		if (mloop.GetMainPadCtrl().Btn(eCtrlButton.LEFT)) {
			return 1;
		}
		if (mloop.GetMainPadCtrl().Btn(eCtrlButton.RIGHT)) {
			return 1;
		}
		if (input.GamePad.Down(eKeyDef.RB)) {
			return 2;
		}
		if (input.GamePad.Down(eKeyDef.LB)) {
			return 2;
		}
		return -1;
	}
	/// <summary>
	/// On a miss, buff is left unchanged.
	/// </summary>
	public static bool GetRenkinHintString(int hint_no, ref string buff) {
		string str;
		str = menu_mes.GetMesStringData(pRenkinHintData, hint_no);
		if (str != null) {
			buff = str;
			return true;
		}
		return false;
	}
	/// <summary>
	/// hint_lv 1 shows the hint text, levels above 1 show the item name, and 0 or below shows the
	/// invalid-entry string.
	/// </summary>
	public static void GetRenkinRecipeString(ref string buff, int hint_id, int item_no, int hint_lv) {
		if (hint_lv == 1) {
			GetRenkinHintString(hint_id, ref buff);
		} else if (1 < hint_lv) {
			itemdata.GetItemNameString(item_no, ref buff, 4);
		} else {
			buff = MsgUtility.GetInvalidListItemString();
		}
	}
	/// <summary>
	/// Without loaded info the result is -1. Otherwise it is whatever GetRecipeInfo writes into n,
	/// which starts at 0.
	/// </summary>
	public static int GetRecipeSaveDataElemNo(int recipe_no) {
		if (RenkinRecipeInfo == null) {
			return -1;
		}
		int n = 0;
		RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref n);
		return n;
	}
	/// <summary>
	/// Slot 0 receives the product; slots 1 onward receive the present materials packed in order,
	/// with empty slots skipped. hint_id and hint_level use index 0 for the product and 1 + i for
	/// material i. The return value is the material count plus one, so two materials give 3.
	/// hint_str needs four entries.
	/// </summary>
	public static int GetRecipeHintTango(int recipe_no, ref string[] hint_str) {
		int n = 0;
		DQ_RECIPE_INFO p;
		p = RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref n);
		if (p == null) {
			return 0;
		}
		int m = 0;
		for (int i = 0; i < 3; i++) {
			if (0 < p.material[i]) {
				GetRenkinRecipeString(ref hint_str[1 + m], p.hint_id[1 + i], p.material[i], p.hint_level[1 + i]);
				m++;
			}
		}
		m++;
		GetRenkinRecipeString(ref hint_str[0], p.hint_id[0], p.item, p.hint_level[0]);
		return m;
	}
	/// <summary>
	/// All four strings are set even when fewer were filled, so unused slots pass through
	/// unchanged. A count of 3 (two materials) selects message 501, and any other count selects
	/// 502. The chosen message number is returned.
	/// </summary>
	public static int MakeRecipeHintMessage(CMessage mes, int recipe_no) {
		if (mes == null || RenkinRecipeInfo == null) {
			return 0;
		}
		int n = 0;
		DQ_RECIPE_INFO p;
		p = RenkinRecipeInfo.GetRecipeInfo(recipe_no, ref n);
		if (p == null) {
			return 0;
		}
		string[] hint_str = new string[4];
		int i;
		i = GetRecipeHintTango(recipe_no, ref hint_str);
		for (int j = 0; j < 4; j++) {
			mes.SetStr(j, hint_str[j]);
		}
		int item_no;
		item_no = 502;
		if (i == 3) {
			item_no = 501;
		}
		mes.MakeMesWinAdd(item_no);
		return item_no;
	}
	/// <summary>
	/// Below level 2, only bit-1 items qualify; from level 2, either bit does. An item found only
	/// in three-material recipes (bit 2) is therefore rejected at level 1. The scan covers the
	/// whole list, so pEnableItemList must already be built.
	/// </summary>
	public static bool IsCheckEnableRecipeItem(int item_no) {
		for (int i = 0; i < itemdata.GetItemListNum(); i++) {
			if (pEnableItemList[i].item_no == item_no) {
				if ((pEnableItemList[i].kyoka_bit & 1) != 0 && savedata.CheckRenkinLevel() < 2) {
					return true;
				}
				if ((pEnableItemList[i].kyoka_bit & 2) != 0 || (pEnableItemList[i].kyoka_bit & 1) != 0) {
					if (2 <= savedata.CheckRenkinLevel()) {
						return true;
					}
				}
			}
		}
		return false;
	}
	public struct RENKIN_MATINFO {
		public short item_no;
		public short kyoka_bit;
	}
}
