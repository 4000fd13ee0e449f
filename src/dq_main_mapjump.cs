// Map jump state of the main loop: the ship function point the ship is moored at.
public static class dq_main_mapjump
{
	public static string ship_func_name = string.Empty;
}
