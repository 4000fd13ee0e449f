// A place on the field where the ship icon is drawn.
public struct MOVE_ICON_DATA
{
	public float	x;
	public float	z;
}
