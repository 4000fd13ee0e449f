// The table of world positions of the maps.
public class WORLDPOS_INFO_HEADER : CppClass
{
	public int				num;
	public WORLDPOS_INFO[]	data;
}
