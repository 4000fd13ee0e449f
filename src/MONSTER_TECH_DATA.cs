// Bonus got when a monster technique is learned: the action and its bonus value.
public class MONSTER_TECH_DATA : CppClass
{
	public int		action_id;
	public int		bonus;

	public void Load(ref BytePtr rawData)
	{
		action_id	= rawData.GetInt32();
		bonus		= rawData.GetInt32();
	}
}
