// Kind of the navi map: world/local views (the active map index), then the map modes.
public enum DQMAP
{
	DQMAP_WORLD = 0,
	DQMAP_LOCAL = 1,
	DQMAP_DUNGEON,
	DQMAP_TOWN,
	DQMAP_FIELD_TAKA,
	DQMAP_FIELD,
	DQMAP_NONE,
	DQMAP_DUNGEON_NOMAP,
	DQMAP_NOMAP,
}
