// Growth of the player characters: level experience, base parameters, learned magic and the skills of the skill lines.
// The tables are filled per character (4 characters, 5 skill lines each); level experience and base parameters are
// read from GROW_FILE when first asked for, the skill lines from btl_file.SKILL_INFO_TXT: LEARN_SKILL_INFO records,
// SKILL_LEVEL_NUM a skill in SKILL_INDEX_ID order (the layout is ours); a skill's first record names the member whose
// next line it is.
public static class player_grow
{
	// a line: キャラ レベル 次のレベルまでの経験値 HP MP ちから すばやさ みのまもり かしこさ
	// or a learned spell: キャラ 入手魔法テーブルの番号 アクションID レベル ビット番号
	const string GROW_FILE	= "bin/player_grow.txt";
	const int CHARA_NUM		= 4;
	const int SKILL_LINE	= 5;
	const int MAGIC_MAX		= 24;
	const int SKILL_LEVEL_NUM	= 10;

	static int[,]						next_exp		= new int[CHARA_NUM, 100];						// レベルごとの必要経験値
	static int[,,]						base_param		= new int[CHARA_NUM, 100, 6];					// レベルごとの基本パラメータ
	static USER_ACTTBL_MAGIC_INFO[,]	act_magic		= new USER_ACTTBL_MAGIC_INFO[CHARA_NUM, MAGIC_MAX];
	static SKILL_INDEX_ID[,]			personal_skill	= new SKILL_INDEX_ID[CHARA_NUM, SKILL_LINE];
	static LEARN_SKILL_INFO[][]			skill_learn		= new LEARN_SKILL_INFO[0][];					// スキルラインごとの習得表

	static bool grow_loaded	= false;
	static bool skill_loaded	= false;

	static void LoadSkillTable()
	{
		if (skill_loaded) {
			return;
		}
		skill_loaded = true;
		FileBytePtr read = (FileBytePtr)BytePtr.Null;
		int size;
		if (!@file.LoadFile2(btl_file.SKILL_INFO_TXT, ref read, out size)) {
			return;
		}
		BytePtr p = read.byteptr;
		int[] line_num = new int[CHARA_NUM];
		skill_learn = new LEARN_SKILL_INFO[size / 8 / SKILL_LEVEL_NUM][];
		for (int skill = 0; skill < skill_learn.Length; skill++) {
			skill_learn[skill] = new LEARN_SKILL_INFO[SKILL_LEVEL_NUM];
			for (int i = 0; i < SKILL_LEVEL_NUM; i++) {
				skill_learn[skill][i] = new LEARN_SKILL_INFO();
				skill_learn[skill][i].Load(ref p);
			}
			int chara = skill_learn[skill][0].chara_id;
			if (0 <= chara && chara < CHARA_NUM && line_num[chara] < SKILL_LINE) {
				personal_skill[chara, line_num[chara]++] = (SKILL_INDEX_ID)skill;
			}
		}
	}

	static void LoadGrowTable()
	{
		if (grow_loaded) {
			return;
		}
		grow_loaded = true;
		FileBytePtr read = (FileBytePtr)BytePtr.Null;
		int size;
		if (!@file.LoadFile2(GROW_FILE, ref read, out size)) {
			return;
		}
		byte[] text = new byte[size];
		read.byteptr.GetByteArray(text);
		foreach (string line in System.Text.Encoding.UTF8.GetString(text).Split('\n')) {
			string[] v = line.Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (v.Length == 5) {
				USER_ACTTBL_MAGIC_INFO m = act_magic[int.Parse(v[0]), int.Parse(v[1])] = new USER_ACTTBL_MAGIC_INFO();
				m.action_tag_id = short.Parse(v[2]);
				m.level = short.Parse(v[3]);
				m.bit_no = short.Parse(v[4]);
			}
			if (v.Length < 9) {
				continue;
			}
			int unit = int.Parse(v[0]), lv = int.Parse(v[1]);
			next_exp[unit, lv] = int.Parse(v[2]);
			for (int i = 0; i < 6; i++) {
				base_param[unit, lv, i] = int.Parse(v[3 + i]);
			}
		}
	}

	public static int GetNextExp(int unit_id, int level)
	{
		LoadGrowTable();
		return next_exp[unit_id, level];
	}

	public static int GetUserBaseParam(int unit_id, int level, _BASE_USERPARAM type)
	{
		LoadGrowTable();
		return base_param[unit_id, level, (int)type];
	}

	// 入手魔法テーブルの i 番目（なければ null）
	public static USER_ACTTBL_MAGIC_INFO GetUserActMagicInfo(int chara_id, int i)
	{
		if (chara_id < 0 || CHARA_NUM <= chara_id || i < 0 || MAGIC_MAX <= i) {
			return null;
		}
		LoadGrowTable();
		return act_magic[chara_id, i];
	}

	public static SKILL_INDEX_ID get_personal_skill_id(int chara_id, int line)
	{
		LoadSkillTable();
		return personal_skill[chara_id, line];
	}

	// 装備している武器のスキルに対応するスキルポイントの要素番号（なければ固有スキル）
	public static int get_skill_point_elemno(int chara_id, int equip_item_no)
	{
		SKILL_INDEX_ID skill = itemdata.GetItemSkillType(equip_item_no);
		LoadSkillTable();
		for (int i = 0; i < SKILL_LINE - 1; i++) {
			if (personal_skill[chara_id, i] == skill) {
				return i;
			}
		}
		return SKILL_LINE - 1;
	}

	// スキルポイント point・レベル level で覚えている特技を list に入れ、その数を返す
	public static int GetLearningSkill(int chara_id, SKILL_INDEX_ID skill, int point, int level, LEARN_SKILL_INFO[] list, int type, bool action_only = false)
	{
		int num = 0;
		LoadSkillTable();
		if ((int)skill < 0 || skill_learn.Length <= (int)skill) {
			return 0;
		}
		foreach (LEARN_SKILL_INFO info in skill_learn[(int)skill]) {
			if (point < info.point || num >= list.Length) {
				continue;
			}
			if (action_only && info.action_id <= 0) {
				continue;
			}
			list[num++] = info;
		}
		return num;
	}

	// 今の装備で特技が使えるか
	public static AC_EQUIP_CHECK_ITEMRESULT CheckEnableUseSkill(int unit_id, ACTION_LIST_E action_id, int mode = 0)
	{
		return AC_EQUIP_CHECK_ITEMRESULT.NONE;
	}
}
