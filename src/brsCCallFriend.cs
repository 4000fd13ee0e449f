// Call result of an action that calls friends: whether it worked and the called units of each slot.
public class brsCCallFriend : brsCBase
{
	protected bool m_Success;
	protected CALL_UNIT_INFO[] m_CallUnitInfo = new CALL_UNIT_INFO[4];

	public bool Success()
	{
		return m_Success;
	}

	public CALL_UNIT_INFO GetCallUnitInfo(int no)
	{
		return m_CallUnitInfo[no];
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_CALL_FRIEND;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_CALL_FRIEND || base.Interface(type);
	}
}
