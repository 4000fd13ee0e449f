/// <summary>
/// Bundles one script program's header, table, function, VM code and string arrays.
/// </summary>
public class SCRIPTCMD
{
	public RS_PROG_HEADER	head;
	public RS_PROG_TABLE[]	table;
	public FUNCDATA[]		func;
	public VMCODE_T[]		code;
	public string[]			str;
}
