// Ship icon places for a ship function point name: index into the place table for the whole map and the big map (-1: none).
public struct MOVE_ICON_NAME
{
	public string	name;
	public sbyte	data_map;
	public sbyte	data_big;
}
