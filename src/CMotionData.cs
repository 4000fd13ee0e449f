// One set of motions loaded for a part: its data id, the key it is deleted by and its motion keys.
public class CMotionData : CppClass
{
	public int			data_id;
	public DELETE_KEY	del_key;
	public MOTION_KEY[]	key_table = new MOTION_KEY[0];

	public MOTION_KEY GetMotionKey(int no)
	{
		if (no < 0 || no >= key_table.Length) {
			return null;
		}
		return key_table[no];
	}

	public MOTION_KEY[] GetMotionKeyTable(out int num)
	{
		num = key_table.Length;
		return key_table;
	}
}
