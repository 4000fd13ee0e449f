// Saved record of one monster of the battle record: how many were defeated.
public class SAVE_MONSTER_DATA : CppClass
{
	public int kill_num;
}
