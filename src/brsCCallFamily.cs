// Call result of an action that calls family members: whether it worked and the called units of each slot.
public class brsCCallFamily : brsCBase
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

	public void SetCallResult(bool success, CALL_UNIT_INFO info)
	{
		m_Success = success;
		m_CallUnitInfo[0] = info;
	}

	public override brsACTION_TYPE GetType()
	{
		return brsACTION_TYPE.brsACT_CALL_FAMILY;
	}

	public override bool Interface(brsACTION_TYPE type)
	{
		return type == brsACTION_TYPE.brsACT_CALL_FAMILY || base.Interface(type);
	}
}
