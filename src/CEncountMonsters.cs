// Encounter monster tables shared by the encounter groups: monster counts of each formation (range) and the special parties.
public class CEncountMonsters
{
	static CEncountMonsters s_pThis = new CEncountMonsters();

	protected int[]	m_aMinMonsters	= new int[dq_encdat_fmt.ENC_RANGE_COUNT_C];
	protected int[]	m_aMaxMonsters	= new int[dq_encdat_fmt.ENC_RANGE_COUNT_C];
	protected ENCOUNT_SPECIAL_PARTY_INFO[]	m_aSpParty = new ENCOUNT_SPECIAL_PARTY_INFO[0];
	protected ENCOUNT_TILE	m_pTile = new ENCOUNT_TILE();	// 今のタイル
	protected ENCOUNT_TILE[]	m_aTile = new ENCOUNT_TILE[0];

	// the encounter data (encount_data.bin, read with the battle data): the tile count and the special party
	// count (int32 each), the least and the most monsters of each formation (a byte each, ENC_RANGE_COUNT_C of
	// each), the tiles (ENCOUNT_TILE records; unique_id: the tile number, map * 100 + tile, or an event battle's
	// EV_BTL), then the special parties (ENCOUNT_SPECIAL_PARTY_INFO records)
	public void Load(FileBytePtr read_buff)
	{
		int size;
		if (!@file.LoadFileLocal("encount_data.bin", ref read_buff, out size)) {
			return;
		}
		BytePtr p = (BytePtr)read_buff;
		m_aTile = new ENCOUNT_TILE[p.GetInt32()];
		m_aSpParty = new ENCOUNT_SPECIAL_PARTY_INFO[p.GetInt32()];
		for (int i = 0; i < dq_encdat_fmt.ENC_RANGE_COUNT_C; i++) {
			m_aMinMonsters[i] = p.GetUInt8();
		}
		for (int i = 0; i < dq_encdat_fmt.ENC_RANGE_COUNT_C; i++) {
			m_aMaxMonsters[i] = p.GetUInt8();
		}
		for (int i = 0; i < m_aTile.Length; i++) {
			m_aTile[i] = new ENCOUNT_TILE();
			m_aTile[i].Load(ref p);
		}
		for (int i = 0; i < m_aSpParty.Length; i++) {
			m_aSpParty[i] = new ENCOUNT_SPECIAL_PARTY_INFO();
			m_aSpParty[i].Load(ref p);
		}
	}

	// the encounter groups of a tile (none where the data has no such tile): its multi, single and special
	// groups, each active where the tile gives it a rate and a monster (a special party's four singles wait
	// until it appears)
	public void CreateGroups(int tile_no)
	{
		CEncountGroup.release();
		m_pTile = System.Array.Find(m_aTile, t => t.unique_id == tile_no) ?? new ENCOUNT_TILE();
		foreach (ENCOUNT_GROUP_MULTI g in m_pTile.aMulti) {
			new CEncountGroupMulti(g)._create(true);
		}
		foreach (ENCOUNT_GROUP_SINGLE g in m_pTile.aSingle) {
			new CEncountGroupSingle(g)._create(true);
		}
		foreach (ENCOUNT_GROUP_SPECIAL g in m_pTile.aSpecial) {
			new CEncountGroupSpecial(g, new CEncountGroupSingle(), new CEncountGroupSingle(), new CEncountGroupSingle(), new CEncountGroupSingle())._create(true);
		}
	}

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
