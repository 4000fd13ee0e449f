// A monster's wits, choosing which target check its actions use.
public enum INTELLIGENCE
{
	FOOL,
	MAN,
	GOD,
}
