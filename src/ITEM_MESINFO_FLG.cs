/// <summary>
/// Record that pairs progress and chapter values with a comment string.
/// </summary>
public class ITEM_MESINFO_FLG : CppClass
{
	public short progress;

	public short chapter;

	public string comment;
}
