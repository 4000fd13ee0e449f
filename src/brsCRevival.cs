// Revival result of an action: whether it revived, and whether the target was alive already.
public class brsCRevival : brsCBase
{
	protected bool m_Success;
	protected bool m_TargetAlive;

	public bool Success()
	{
		return m_Success;
	}

	public bool TargetIsAlive()
	{
		return m_TargetAlive;
	}

	public void SetRevivalResult(bool success, bool target_alive)
	{
		m_Success = success;
		m_TargetAlive = target_alive;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_REVIVAL;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_REVIVAL || base.Interface(type);
	}
}
