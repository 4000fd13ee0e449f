/// <summary>
/// Holds three integer fields, who, who_exe and list_no, without behavior.
/// </summary>
public class USECMD_ITEM_INFO{
	public int who;
	public int who_exe;
	public int list_no;
}
