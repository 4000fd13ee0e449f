/// <summary>
/// Holds nine unsigned 16-bit damage parameters, split into monster, wisdom and player ranges and
/// limits, which Load fills from a raw byte record.
/// </summary>
public class ACTION_DAMAGE : CppClass
{
	public ushort monster_min;

	public ushort monster_max;

	public ushort monster_alpha;

	public ushort wisdom_min;

	public ushort wisdom_max;

	public ushort player_min;

	public ushort player_max;

	public ushort monster_limit;

	public ushort player_limit;

	/// <summary>
	/// Fields are read in declaration order, so the order of these calls defines the record layout.
	/// </summary>
	public void Load(ref BytePtr rawData)
	{
		monster_min = rawData.GetUInt16();
		monster_max = rawData.GetUInt16();
		monster_alpha = rawData.GetUInt16();
		wisdom_min = rawData.GetUInt16();
		wisdom_max = rawData.GetUInt16();
		player_min = rawData.GetUInt16();
		player_max = rawData.GetUInt16();
		monster_limit = rawData.GetUInt16();
		player_limit = rawData.GetUInt16();
	}
}
