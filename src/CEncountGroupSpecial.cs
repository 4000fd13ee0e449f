/*
 * Turns one special party entry into up to four single groups. appear asks CEncountMonsters for
 * the monster and range of each of the party's four slots, skips empty slots, and packs the filled
 * ones into the leading m_aGroup entries. Each filled slot is activated through the matching
 * CEncountGroupSingle passed to the constructor.
 */
using UnityEngine;

public class CEncountGroupSpecial : CEncountGroup
{
	protected ENCOUNT_GROUP_SPECIAL m_pData;
	protected ENCOUNT_GROUP_SINGLE[] m_aGroup = new ENCOUNT_GROUP_SINGLE[4];
	protected CEncountGroupSingle[] m_paGroup = new CEncountGroupSingle[4];

	public CEncountGroupSpecial(ENCOUNT_GROUP_SPECIAL pData, CEncountGroupSingle pGroupF, CEncountGroupSingle pGroupG, CEncountGroupSingle pGroupH, CEncountGroupSingle pGroupI)
	{
		m_pData = pData;
		m_paGroup[0] = pGroupF;
		m_paGroup[1] = pGroupG;
		m_paGroup[2] = pGroupH;
		m_paGroup[3] = pGroupI;
	}

	public override int getAppearRate(int nMode = 7)
	{
		if ( m_isActive && 0 != (nMode & RETRIEVE_SPECIAL) )
			return m_pData.appearRate;
		return 0;
	}

	public override int appear()
	{
		int n = 0;
		for ( int i = 0; i < 4; i++ )
		{
			m_aGroup[n].iMonster = (ushort)CEncountMonsters.getClassPtr()._getSpPartyMonsterIndex(m_pData.iParty, i);
			if ( m_aGroup[n].iMonster == 0xFFFF )
				continue;

			m_aGroup[n].appearRate = m_pData.appearRate;
			m_aGroup[n].iRange = (byte)CEncountMonsters.getClassPtr()._getSpPartyRangeIndex(m_pData.iParty, i);
			m_paGroup[n].appearBySP(m_aGroup[n]);
			n++;
		}

		// 4 is the RETRIEVE_SPECIAL value.
		return 4;
	}

	public override int getMonsterID()
	{
		// Not meant to be called on this group; the assert fires in debug builds and 0 is
		// returned.
		Debug.Assert(false);
		return 0;
	}
	public override int getMonsterCount()
	{
		Debug.Assert(false);
		return 0;
	}

	public override void _create(bool isActive)
	{
		m_isActive = isActive;
		// 0xFF in iParty marks no party.
		if ( m_pData.appearRate <= 0 || m_pData.iParty == 0xFF )
			m_isActive = false;
	}
};
