// Game parameters of the console sound library; on this platform there is none to set.
public static class prog_libparam
{
	public static void InitPs2GameParam()
	{
	}
}
