// Death result of an action: whether it killed, and whether it was a self-destruction (zibaku).
public class brsCDeath : brsCBase
{
	protected bool m_Success;
	protected bool m_Zibaku;

	public bool Success()
	{
		return m_Success;
	}

	public bool GetZibakuFlag()
	{
		return m_Zibaku;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_DEATH;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_DEATH || base.Interface(type);
	}
}
