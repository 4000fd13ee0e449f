// Settings of the village's objects.
public static class VillageObjectEnum
{
	// a villager's collision: none, set when it is built, on, or built with it off
	public enum LOAD_COLJ
	{
		DISABLE = 0,
		ON = 1,
		ONOFF = 2,
		OFF = 3,
	}
}
