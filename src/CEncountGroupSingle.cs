/// <summary>
/// Encounter group backed by ENCOUNT_GROUP_SINGLE data. It answers getAppearRate only while active
/// and when the mode includes RETRIEVE_SINGLE, and it draws its monster count from the range that
/// CEncountMonsters gives for iRange. appearBySP lets a special group reuse the instance with new
/// data.
/// </summary>
public class CEncountGroupSingle : CEncountGroup
{
	protected ENCOUNT_GROUP_SINGLE m_pData;

	public CEncountGroupSingle()
	{
	}

	public CEncountGroupSingle(ENCOUNT_GROUP_SINGLE pData)
	{
		m_pData = pData;
	}

	public override int getAppearRate(int nMode = 7)
	{
		if ( m_isActive && 0 != (nMode & RETRIEVE_SINGLE) )
			return m_pData.appearRate;
		return 0;
	}

	public override int appear()
	{
		m_cGroups++;
		return RETRIEVE_SINGLE;
	}

	public override int getMonsterID()
	{
		return m_pData.iMonster;
	}
	public override int getMonsterCount()
	{
		int n;

		int minMonstersCount = CEncountMonsters.getClassPtr()._getMinMonstersCount(m_pData.iRange);
		int maxMonstersCount = CEncountMonsters.getClassPtr()._getMaxMonstersCount(m_pData.iRange);
		// The range is clamped so the minimum is at least 1 and the maximum is never below it;
		// with min 2 and max 4, rand % 3 + 2 yields 2 to 4.
		if ( minMonstersCount < 1 )
			minMonstersCount = 1;
		if ( maxMonstersCount < minMonstersCount )
			maxMonstersCount = minMonstersCount;

		n = Conversion.rand() % ( maxMonstersCount - minMonstersCount + 1 );
		n += minMonstersCount;
		return n;
	}

	public override void _create(bool isActive)
	{
		m_isActive = isActive;
		if ( m_pData.appearRate <= 0 || m_pData.iMonster == 0xFFFF )
			m_isActive = false;
	}

	// SPビジョン用
	public void appearBySP(ENCOUNT_GROUP_SINGLE pData)
	{
		// Resets the pick count, swaps in the data, forces activation (still subject to the rate
		// and 0xFFFF checks) and counts one appearance.
		m_cGroups = 0;
		m_pData = pData;
		_create(isActive: true);
		appear();
	}
};
