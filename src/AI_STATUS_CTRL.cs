// How SetState applies a status value: or it in, set it, or clear it.
public enum AI_STATUS_CTRL
{
	AI_STATUS_CTRL_OR,
	AI_STATUS_CTRL_SET,
	AI_STATUS_CTRL_AND_INV,
}
