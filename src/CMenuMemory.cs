/// <summary>
/// A menu memory stack whose InheritMemory returns null and whose BackMemory returns itself.
/// </summary>
public class CMenuMemory : mgCStack
{
	public CMenuMemory InheritMemory(int s = -1)
	{
		return null;
	}

	public CMenuMemory BackMemory(int back_num = 1)
	{
		return this;
	}
}
