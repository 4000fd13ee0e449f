// Team technique info of an action, kept on its visual commands: how many charas take part, how many have acted, and their scene ids.
public class VIS_TECH_INFO : CppClass
{
	public int		act_num;
	public int		exec_num;
	public short[]	act_scene_id = new short[4];
}
