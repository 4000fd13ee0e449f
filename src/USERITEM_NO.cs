// Kinds of the party's items, WEAPON first and OTHER last.
public enum USERITEM_NO
{
	WEAPON,
	OTHER,
}
