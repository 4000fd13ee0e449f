// What a placing function point puts on the map.
public enum DQ_FP_PLACE_DATAID
{
	DQMAP_FP_PLACE_TREE,
}
