/// <summary>
/// Item message record: item number, type, a comment, and an array of ITEM_MESINFO_FLG entries with
/// a count field.
/// </summary>
public class ITEM_MESINFO : CppClass
{
	public short item_no;

	public sbyte type;

	public sbyte flag_mesdata_num;

	public string comment;

	public ITEM_MESINFO_FLG[] flag_mesdata;
}
