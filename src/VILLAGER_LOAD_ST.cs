// Load state of a villager.
public enum VILLAGER_LOAD_ST
{
	VILLAGER_LOAD_ST_NONE,
	VILLAGER_LOAD_ST_LOADBG,
}
