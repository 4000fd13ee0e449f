// NG result: the action could not be done, and why.
public class brsCNG : brsCBase
{
	protected BTL_CHECK_ACTSTS m_Cause = BTL_CHECK_ACTSTS.OK;

	public BTL_CHECK_ACTSTS GetNGCasue()
	{
		return m_Cause;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_NG;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_NG || base.Interface(type);
	}
}
