// Message flags of one target of a visual command: which effect to report and how.
public class TARGET_MSG_INFO
{
	public bool					is_success;
	public bool					could_action;
	public ACTION_EFFECT_E		default_effect;
	public ACTION_SUBEFFECT_E	default_sub_effect;
	public bool					is_use_only_default_effect;
	public bool					is_effect_zero;
	public bool					is_state_overwrite;
	public bool					is_state_already;
	public bool					hide_dead_msg;
	public bool					is_jibaku;
	public bool					is_mikawashi;
	public ACTION_LIST_E		action_id_target;
	public bool					is_use_action_id_target;
}
