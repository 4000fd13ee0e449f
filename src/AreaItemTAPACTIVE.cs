// Which tap on a list item decides it: one tap or a double tap.
public enum AreaItemTAPACTIVE
{
	ONCE,
	TWICE,
}
