// The monster data of the battle (chara file, size), looked up by unit id.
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
		int idx = unit_id - dq_battle_data.MONSTER_UNIT_ID_TOP;
		if (m_pData == null || idx < 0 || m_pData.monster_num <= idx) {
			return null;
		}
		return m_pData.data[idx];
	}
}
