// No-action result: the chara could not act, and the status that stopped it.
public class brsCNoAction : brsCBase
{
	protected BTL_END_STAT m_Cause = BTL_END_STAT.NONE;

	public BTL_END_STAT GetNoActionCasue()
	{
		return m_Cause;
	}

	public void SetNoActionCause(BTL_END_STAT cause)
	{
		m_Cause = cause;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_NOACTION;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_NOACTION || base.Interface(type);
	}
}
