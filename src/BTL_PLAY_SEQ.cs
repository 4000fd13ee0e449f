// One playback sequence of a battle action: the visual command it plays and its integer parameters.
public class BTL_PLAY_SEQ
{
	public VIS_COMMAND_OBJ	vis_com_obj;
	public int[]			iprm = new int[8];
}
