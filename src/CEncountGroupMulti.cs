/// <summary>
/// Encounter group backed by ENCOUNT_GROUP_MULTI data: it reports its rate only while active and
/// when the mode includes RETRIEVE_MULTI, and it picks a count from 1 to cMaxMonster.
/// </summary>
public class CEncountGroupMulti : CEncountGroup
{
	protected ENCOUNT_GROUP_MULTI m_pData;

	public CEncountGroupMulti(ENCOUNT_GROUP_MULTI pData)
	{
		m_pData = pData;
	}

	public override int getAppearRate(int nMode = 7)
	{
		if ( m_isActive && 0 != (nMode & RETRIEVE_MULTI) )
			return m_pData.appearRate;
		return 0;
	}

	public override int appear()
	{
		m_cGroups++;
		return RETRIEVE_MULTI;
	}

	public override int getMonsterID()
	{
		return m_pData.iMonster;
	}
	public override int getMonsterCount()
	{
		int n;
		int cMaxMonster = m_pData.cMaxMonster;
		if ( cMaxMonster < 1 )
			cMaxMonster = 1;

		// The remainder plus one gives 1..max: with cMaxMonster 3, a roll of 7 gives 7 % 3 + 1 =
		// 2. A max below 1 is treated as 1, so the count is then always 1.
		n = Conversion.rand() % cMaxMonster;
		n++;
		return n;
	}

	public override void _create(bool isActive)
	{
		m_isActive = isActive;
		// 0xFFFF in iMonster or a rate of 0 or less keeps the group inactive whatever isActive
		// says.
		if ( m_pData.appearRate <= 0 || m_pData.iMonster == 0xFFFF )
			m_isActive = false;
	}
};
