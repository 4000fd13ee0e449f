// Message flags of a whole visual command (the acting chara's line).
public class MSG_INFO_ACTION
{
	public bool		is_turn_action_first_visobj;
	public bool		is_confused_action_msg;
	public bool		is_use_action_id_msg;
	public short	action_id_msg;
}
