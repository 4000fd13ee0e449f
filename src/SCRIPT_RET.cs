// Return codes an event leaves in ED_EVENT_INFO.ret.
public enum SCRIPT_RET
{
	FUNC_RE_LOAD_SCRIPT = 5,
}
