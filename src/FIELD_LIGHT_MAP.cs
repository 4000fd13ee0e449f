// A light map of the field: the map that holds its lighting.
public class FIELD_LIGHT_MAP : CppClass
{
	public CMap pMap;
}
