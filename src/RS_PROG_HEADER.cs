// Head of a compiled event script: its mark and the sizes of its tables.
public class RS_PROG_HEADER
{
	public const int MAGIC = 0x52435352;	// "RSCR"

	public int	magic;
	public int	prog_num;	// programs (events) in the table
	public int	func_num;	// extension function names
	public int	code_num;	// VM instructions
	public int	str_num;	// strings
}
