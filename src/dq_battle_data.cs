// The battle data tables: monster data (models, sizes), monster parameters and the action/motion parameters, looked up by unit id.
public static class dq_battle_data
{
	public const int MONSTER_UNIT_ID_TOP = 100;	// monster unit ids (their unique ids) start here, where the word table names them

	//-------------------------------------------
	// monster data (chara file, size) by unit id
	public class CMonsterID : CppClass
	{
		private MONSTER_DATA_FILE	m_pData;

		public void Load(BytePtr read_buff)
		{
			BytePtr p = read_buff;
			m_pData = new MONSTER_DATA_FILE();
			m_pData.Load(ref p);
		}

		public void Release()
		{
			m_pData = null;
		}

		public MONSTER_DATA GetData(int unit_id)
		{
			int idx = unit_id - MONSTER_UNIT_ID_TOP;
			if (m_pData == null || idx < 0 || m_pData.monster_num <= idx) {
				return null;
			}
			return m_pData.data[idx];
		}
	}

	//-------------------------------------------
	// action/motion parameters by unit id
	public class CBattleActParam : CppClass
	{
		private DQ_ACTION_HEADER	m_pHeader;

		public void Load(BytePtr read_buff)
		{
			BytePtr p = read_buff;
			m_pHeader = new DQ_ACTION_HEADER();
			m_pHeader.Load(ref p);
		}

		public void Release()
		{
			m_pHeader = null;
		}

		public BTL_MOTION_PARAM GetBattleActionParam(int unit_id)
		{
			int idx = unit_id - MONSTER_UNIT_ID_TOP;
			if (m_pHeader == null || idx < 0 || m_pHeader.ofst_tbl_num <= idx) {
				return null;
			}
			return m_pHeader.data_tbl[m_pHeader.ofst_tbl[idx]];
		}
	}

	public static CMonsterID		btlMonsterID	= new CMonsterID();
	public static CMonsterParam		btlMonsterParam	= new CMonsterParam();
	public static CBattleActParam	btlActParam		= new CBattleActParam();
}
