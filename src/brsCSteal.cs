// Steal result of an action: whether it stole, and the gold or item taken.
public class brsCSteal : brsCBase
{
	protected bool m_Success;
	protected int m_StealGold;
	protected int m_StealItemNo;

	public bool Success()
	{
		return m_Success;
	}

	public int GetStealGold()
	{
		return m_StealGold;
	}

	public int GetStealItemNo()
	{
		return m_StealItemNo;
	}

	public void SetStealResult(bool success, int gold, int item_no)
	{
		m_Success = success;
		m_StealGold = gold;
		m_StealItemNo = item_no;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_STEAL;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_STEAL || base.Interface(type);
	}
}
