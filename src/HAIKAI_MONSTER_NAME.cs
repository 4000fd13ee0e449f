// One wandering (haikai) monster entry: its monster id and name id.
public class HAIKAI_MONSTER_NAME
{
	public ushort	monster_id;
	public ushort	name_id;

	public void Load(ref BytePtr rawData)
	{
		monster_id	= rawData.GetUInt16();
		name_id		= rawData.GetUInt16();
	}
}
