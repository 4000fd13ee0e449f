/// <summary>
/// Area record of a world ID and a sound set; ClearA sets them to INVALID and -1.
/// </summary>
public class AREA_DATA_INFO : CppClass
{
	public FIELD_AREA	world_id;					// ROMのエリアID
	public short		sound_set;					// SEデータだぞ

	public AREA_DATA_INFO()
	{
	}

	public void ClearA()
	{
		world_id = FIELD_AREA.INVALID;
		sound_set = -1;
	}
};
