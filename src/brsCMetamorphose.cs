// Metamorphose result of an action: the new unit id, the charas that joined and how the change is played.
public class brsCMetamorphose : brsCBase
{
	// How a chara metamorphoses: AUTO picks the pattern from the action, the rest are bits.
	public enum MET_PAT
	{
		AUTO = 0,
		MAIN_DETHRONEMENT = 1 << 0,
		SEQUENCE_OMISSION = 1 << 1,
		CONTINUE_ACTION = 1 << 2,
		CHANGE_POWER = 1 << 3,
		RESET_STATUS = 1 << 4,
		REFRESH_MONSTER_SUB_ID = 1 << 5,
		ON_YOUR_OWN = 1 << 6,
		RECOVER_HPMP = 1 << 7,
		ONCE_MORE_ACTION = 1 << 8,
	}

	protected bool m_Success;
	protected int m_NewUnitID = -1;
	protected bool m_NoVisual;
	protected int m_JoinedCharaCount;
	protected BTL_CHARA_INFO[] m_JoinedCharaInfo = new BTL_CHARA_INFO[8];

	public bool Success()
	{
		return m_Success;
	}

	public int GetNewUnitID()
	{
		return m_NewUnitID;
	}

	public bool IsNoVisual()
	{
		return m_NoVisual;
	}

	public int GetJoinedCharaCount()
	{
		return m_JoinedCharaCount;
	}

	public BTL_CHARA_INFO[] GetJoinedCharaInfo()
	{
		return m_JoinedCharaInfo;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_METAMORPHOSE;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_METAMORPHOSE || base.Interface(type);
	}
}
