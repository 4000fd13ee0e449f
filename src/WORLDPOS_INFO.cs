// Where a map lies on the world: its map number, a show flag and the field position (x, z).
public class WORLDPOS_INFO : CppClass
{
	public sbyte	flag;
	public short	map_no;
	public float[]	pos = new float[2];
}
