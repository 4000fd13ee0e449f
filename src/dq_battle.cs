// The battle's shared state: the chara manager, main info, monster AI, message, result and encounter, and the battle data loaders.
public static class dq_battle
{
	//-------------------------------------------
	// the battle's result: defeated monsters and what they leave
	public class CBattleResult : CppClass
	{
		private CHK_BTLROUND_INFO	m_result = new CHK_BTLROUND_INFO();
		private int					m_defeated;
		private int[]				m_tame_hit = new int[8];
		private int					m_steal_num;

		public void Clear()
		{
			m_result = new CHK_BTLROUND_INFO();
			m_defeated = 0;
			m_tame_hit = new int[8];
			m_steal_num = 0;
		}

		// a monster died: count it by its unit id, and add its exp and gold
		public void Add(BTL_CHARA_INFO info, ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by)
		{
			m_defeated++;
			int i = 0;
			for (; i < m_result.defeat_unit_id.Length; i++) {
				if (m_result.defeat_unit_num[i] == 0 || m_result.defeat_unit_id[i] == info.unit_id) {
					break;
				}
			}
			if (i < m_result.defeat_unit_id.Length) {
				if (m_result.defeat_unit_num[i] == 0) {
					m_result.defeat_unit_types++;
				}
				m_result.defeat_unit_id[i] = info.unit_id;
				m_result.defeat_unit_num[i]++;
			}
			m_result.exp += info.sts_param.exp;
			m_result.gold += info.sts_param.gold;
		}

		// the highest tension a hit was made with, by party slot
		public void UpdateTameHit(BTL_CHARA_INFO info, int idx, int tame)
		{
			if (m_tame_hit[idx] < tame) {
				m_tame_hit[idx] = tame;
			}
		}

		public void UpdateStealItem(BTL_CHARA_INFO info)
		{
			m_steal_num++;
		}

		public int GetDefeatedCount()
		{
			return m_defeated;
		}

		public CHK_BTLROUND_INFO GetResult()
		{
			return m_result;
		}
	}

	//-------------------------------------------
	// on/off of the high tension aura, by scene id
	public class CShtAuraEffectMan : CppClass
	{
		private bool[]	m_enable = new bool[256];

		public void SetEnable(int scene_id, bool flag)
		{
			m_enable[scene_id] = flag;
		}

		public bool IsEnable(int scene_id)
		{
			return m_enable[scene_id];
		}
	}

	public static CBattleCharaMan	btlChrMan			= new CBattleCharaMan();
	public static DQ_BATTLE_INFO	btlMainInfo			= new DQ_BATTLE_INFO();
	public static CMonsterAI		monsterAI			= new CMonsterAI();
	public static CBtlMessage		BtlMess;
	public static CBattleResult		BtlResult			= new CBattleResult();
	public static CShtAuraEffectMan	ShtAuraEffectMan	= new CShtAuraEffectMan();

	public static CEncountMonsters EncountMonsters
	{
		get { return CEncountMonsters.getClassPtr(); }
	}

	// ordered encounter (event or scout): -1 and a list gives the monsters to meet
	private static int						OrderEncountNo = -1;
	private static ENCOUNT_MONSTER_LIST		OrderEncountList;

	// the battle data of each party chara's extra motions and blades
	private static FileBytePtr[]	ExtMotion	= new FileBytePtr[4];
	private static FileBytePtr[]	BladeData	= new FileBytePtr[4];

	private const string BT_COMMON_FILENAME = "bt_common";

	public static string GetBtCommonFilename()
	{
		return BT_COMMON_FILENAME;
	}

	public static void SetOrderEncount(int no, ENCOUNT_MONSTER_LIST list)
	{
		OrderEncountNo = no;
		OrderEncountList = list;
	}

	// monster parameters are used as they are written
	public static int AdjustMonsterParam(int param)
	{
		return param;
	}

	//-------------------------------------------
	// load the battle data (null: release it)
	public static void LoadBattleDataFile(FileBytePtr read_buff)
	{
		if (!read_buff) {
			dq_battle_data.btlMonsterID.Release();
			dq_battle_data.btlActParam.Release();
			return;
		}
		int size;
		if (@file.LoadFileLocal("btl_monster_data.bin", ref read_buff, out size)) {
			dq_battle_data.btlMonsterID.Load((BytePtr)read_buff);
		}
		if (@file.LoadFileLocal("btl_action_param.bin", ref read_buff, out size)) {
			dq_battle_data.btlActParam.Load((BytePtr)read_buff);
		}
		dq_battle_data.btlMonsterParam.Load((BytePtr)read_buff);
		monsterAI.Load((BytePtr)read_buff, dq_battle_data.btlMonsterParam);
	}

	//-------------------------------------------
	// monster names: one a line, in the order of the monster parameters
	public static void LoadMonsterName(BytePtr read_buff, bool set_param, bool ext, string dir)
	{
		LoadMonsterName((FileBytePtr)read_buff, set_param, ext, dir);
	}

	public static void LoadMonsterName(FileBytePtr read_buff, bool set_param, bool ext, string dir)
	{
		int size;
		string fname = (dir ?? "") + "monster_name.txt";
		if (!lang_func.LoadFile2_Lang(fname, ref read_buff, out size)) {
			return;
		}
		byte[] text = new byte[size];
		read_buff.byteptr.GetByteArray(text);
		string[] names = System.Text.Encoding.UTF8.GetString(text).Split('\n');
		if (!set_param) {
			return;
		}
		CMonsterParam param = dq_battle_data.btlMonsterParam;
		for (int i = 0; i < names.Length && i < param.GetMonsterNum(); i++) {
			param.GetArrayData(i).name = names[i].TrimEnd('\r');
		}
	}

	//-------------------------------------------
	// extra battle motions and blade of a party chara
	public static void BuildExtMotion(dqCScene scene, mgCStack stack, int unit_id, FileBytePtr mot, bool f1, bool f2)
	{
		ExtMotion[unit_id] = mot;
	}

	public static void BuildBlade(dqCScene scene, FileBytePtr mot, int unit_id)
	{
		BladeData[unit_id] = mot;
	}
}
