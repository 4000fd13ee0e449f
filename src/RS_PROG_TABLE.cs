// One program (event) of a compiled event script: its number and where its code starts.
public class RS_PROG_TABLE
{
	public int	prog_no;
	public int	code_pos;
}
