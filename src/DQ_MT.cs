// Map kinds of the map info table (field, town, dungeon...).
public enum DQ_MT
{
	FIELD,
	BATTLE_FIELD,
	TOWN,
	CASTLE,
	SINDEN,
	SUB,
	TOWER,
	DUNGEON,
	FIELD_SHIP,
}
