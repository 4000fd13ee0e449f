/// <summary>
/// Holds one CTurnHead and passes Initialize on to it.
/// </summary>
public class CMainCharaTurnHead : CppClass
{
	public CTurnHead m_TurnHead = new CTurnHead();

	public CMainCharaTurnHead()
	{
	}

	public void Initialize()
	{
		this.m_TurnHead.Initialize();
	}
}
