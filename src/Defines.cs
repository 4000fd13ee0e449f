// Sizes of the scene's tables.
public static class Defines
{
	public enum SLOT_NUM
	{
		SKY = 2,	// two sky slots
	}
}
