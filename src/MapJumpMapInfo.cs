// A map slot of the map jump: its map id, the read buffer it loads into and the scene stack it holds.
public class MapJumpMapInfo
{
	public int		MapID;
	public BytePtr	read_buf = BytePtr.Null;
	public int		stack_no;
}
