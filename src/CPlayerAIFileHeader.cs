// Header of the player AI file (bin/playerai02.bin): counts of actions and judges, then the action table, the calc list and the flow data.
public class CPlayerAIFileHeader : CppClass
{
	public int		action_num;
	public int		calc_num;
	protected BytePtr	m_top;

	const int ACTION_SIZE	= 8;	// CPlayerAIAction
	const int CALC_SIZE		= 8;	// CPlayerAIJudge

	public void Load(ref BytePtr rawData)
	{
		action_num	= rawData.GetInt32();
		calc_num	= rawData.GetInt32();
		m_top		= rawData;
	}

	public CPlayerAIAction GetPlayerAIAction(int no)
	{
		if (no < 0 || no >= action_num) return null;
		CPlayerAIAction action = new CPlayerAIAction();
		BytePtr p = m_top + no * ACTION_SIZE;
		action.Load(ref p);
		return action;
	}

	public BytePtr GetCalcListHead()
	{
		return m_top + action_num * ACTION_SIZE;
	}

	public BytePtr GetFlowTop()
	{
		return GetCalcListHead() + calc_num * CALC_SIZE;
	}
}
