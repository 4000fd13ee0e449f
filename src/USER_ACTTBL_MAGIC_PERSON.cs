// One character's table of magic learned by level: 24 records.
public class USER_ACTTBL_MAGIC_PERSON
{
	public USER_ACTTBL_MAGIC_INFO[] info = new USER_ACTTBL_MAGIC_INFO[24];

	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < info.Length; i++)
		{
			info[i] = new USER_ACTTBL_MAGIC_INFO();
			info[i].Load(ref p);
		}
	}
}
