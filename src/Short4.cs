// Four shorts (a grid's width and height pair by pair).
public struct Short4 {
	public short x;
	public short y;
	public short z;
	public short w;
}
