// Turns a character's head: OFF leaves it, the other modes let it turn by itself each step.
public class CTurnHead : CppClass
{
	public enum CTURN_TYPE
	{
		OFF,
	}

	private CTURN_TYPE	m_mode;
	private int			m_step_count;

	public void Initialize()
	{
		m_mode			= CTURN_TYPE.OFF;
		m_step_count	= 0;
	}

	public void SetAutoMode(CTURN_TYPE mode)
	{
		m_mode = mode;
	}

	public void Step(CScene scene)
	{
		if (m_mode == CTURN_TYPE.OFF) {
			return;
		}
		m_step_count++;
	}
}
