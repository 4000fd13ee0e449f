/// <summary>
/// Holds a shared string containing a single space.
/// </summary>
public static class menu_ctrl_util {

	public static string dmy_space_string = " ";

}
