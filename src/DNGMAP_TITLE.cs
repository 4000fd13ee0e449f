// Title of the town or dungeon map: where it is drawn and its text.
public struct DNGMAP_TITLE
{
	public short	x;
	public short	y;
	public string	DisplayName;
}
