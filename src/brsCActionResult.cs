// The list of action results (brsCAction) of one action, walked with GetStart, Get and GetEnd.
public class brsCActionResult : CListMan<brsCAction>
{
	public brsCAction Get()
	{
		int id;
		return Get(out id);
	}
}
