using UnityEngine;

// What the running event hands back to the game: the result code, the map to go to and its
// start event, a script to load instead, the event's stacks, voice and world coordinates.
public class ED_EVENT_INFO
{
	public int				ret;
	public EVENTMODE		event_mode;
	public int				start_button;
	public bool				voice;
	public SCRIPTVOICEFILE	voice_file_mode;

	public string			in_name;
	public int				in_start_event;

	public string			redoad_script_fname;
	public byte[]			redoad_script_buff;

	public int[]			stack_id = new int[8];	// ndata.cfg の STACK 番号 → シーンのスタック

	public bool				main_chara_fade_diet_flag;
	public bool				cancel_evend_resetda;
	public bool				clear_evsnd_cancel;

	public Vector3			world_pos;
	public Vector3			world_rot;
}
