/// <summary>
/// Holds two public integers, scene_id and dmg_p, on a CppClass subclass.
/// </summary>
public class MAXDMG_SEARCH : CppClass
{
	public int scene_id;
	public int dmg_p;
}
