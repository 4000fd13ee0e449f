// The table of world positions of the maps (the world map's points), read with the base data.
// Its file (bin/world_pos.bin) and layout are not named in the code: int32 count, then a record a map:
// sbyte flag, a pad byte, int16 map no, float x, float z.
public class WORLDPOS_INFO_HEADER : CppClass
{
	public int				num;
	public WORLDPOS_INFO[]	data;

	public WORLDPOS_INFO_HEADER(BytePtr p)
	{
		num = p.GetInt32();
		data = new WORLDPOS_INFO[num];
		for (int i = 0; i < num; i++) {
			data[i] = new WORLDPOS_INFO();
			data[i].flag = p.GetSByte();
			p.GetUInt8();
			data[i].map_no = p.GetInt16();
			data[i].pos[0] = p.GetFloat();
			data[i].pos[1] = p.GetFloat();
		}
	}
}
