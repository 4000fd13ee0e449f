/// <summary>
/// Record of a short id with a name and a scene name string.
/// </summary>
public class SND_FILE_DBG : CppClass{
	public short		id;
	public string		name;
	public string		scene_name;
}
