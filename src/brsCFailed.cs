// Failed result of an action: the target state that made it fail.
public class brsCFailed : brsCBase
{
	protected BTL_TARGET_STAT m_FailedCause;

	public BTL_TARGET_STAT GetFailedCause()
	{
		return m_FailedCause;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_FAILED;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_FAILED || base.Interface(type);
	}
}
