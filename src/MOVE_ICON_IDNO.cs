// Ship icon places for a map number: index into the place table for the whole map and the big map (-1: none).
public struct MOVE_ICON_IDNO
{
	public int		idno;
	public sbyte	data_map;
	public sbyte	data_big;
}
