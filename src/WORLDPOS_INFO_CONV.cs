/// <summary>
/// Holds a flag, a map number, and two float and two int coordinates.
/// </summary>
public class WORLDPOS_INFO_CONV : CppClass {
	public sbyte 	flag;
	public short 	map_no;
	public float[]	pos = new float[2];
	public int[] 	pos2 = new int[2];
};
