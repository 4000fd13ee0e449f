// Wind of a map: the map number and a wind (strength, direction) for each of the four time bands.
public class MAP_DEF_WINDPARAM : CppClass
{
	public int						map_no;
	public MAP_DEF_WINDPARAM_SUB[]	sub = new MAP_DEF_WINDPARAM_SUB[4];

	public void Load(ref BytePtr p)
	{
		map_no = p.GetInt32();
		for (int i = 0; i < sub.Length; i++)
		{
			sub[i] = new MAP_DEF_WINDPARAM_SUB();
			sub[i].Load(ref p);
		}
	}
}
