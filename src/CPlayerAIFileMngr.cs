// The loaded player AI file: its header, first action, calc list and flow.
public class CPlayerAIFileMngr
{
	public CPlayerAIFileHeader	file;
	public CPlayerAIAction		action;
	public BytePtr				calclist;
	public BytePtr				flow;

	public void Init()
	{
		file		= null;
		action		= null;
		calclist	= BytePtr.Null;
		flow		= BytePtr.Null;
	}
}
