// Encounter monster tables shared by the encounter groups: monster counts of each formation (range) and the special parties.
public class CEncountMonsters
{
	static CEncountMonsters s_pThis = new CEncountMonsters();

	protected int[]	m_aMinMonsters	= new int[dq_encdat_fmt.ENC_RANGE_COUNT_C];
	protected int[]	m_aMaxMonsters	= new int[dq_encdat_fmt.ENC_RANGE_COUNT_C];
	protected ENCOUNT_SPECIAL_PARTY_INFO[]	m_aSpParty = new ENCOUNT_SPECIAL_PARTY_INFO[0];
	protected ENCOUNT_TILE	m_pTile = new ENCOUNT_TILE();	// 今のタイル

	public static CEncountMonsters getClassPtr()
	{
		return s_pThis;
	}

	// Encounter tile the battle's monsters come from.
	public ENCOUNT_TILE TileInfo()
	{
		return m_pTile;
	}

	// Strength (level) of the encounter tile.
	public int GetEncLevel()
	{
		return m_pTile.level;
	}

	public int _getMinMonstersCount(int iRange)
	{
		if ( iRange < 0 || iRange >= m_aMinMonsters.Length ) return 0;
		return m_aMinMonsters[iRange];
	}

	public int _getMaxMonstersCount(int iRange)
	{
		if ( iRange < 0 || iRange >= m_aMaxMonsters.Length ) return 0;
		return m_aMaxMonsters[iRange];
	}

	// Monster of group i of a special party; ENC_NULL_MONSTER_ID_C when there is none.
	public int _getSpPartyMonsterIndex(int iParty, int i)
	{
		if ( iParty < 0 || iParty >= m_aSpParty.Length ) return dq_encdat_fmt.ENC_NULL_MONSTER_ID_C;
		return m_aSpParty[iParty].aGroup[i].iMonster;
	}

	public int _getSpPartyRangeIndex(int iParty, int i)
	{
		if ( iParty < 0 || iParty >= m_aSpParty.Length ) return 0;
		return m_aSpParty[iParty].aGroup[i].iRange;
	}
}
