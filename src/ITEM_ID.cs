// Item numbers the scripts name directly.
public enum ITEM_ID
{
	ID_NONE,
	ITEM_SMALL_MEDAL,
}
