// How the monsters' letter ids (A, B...) are handed out: normally, reset, or saved and restored around a call.
public enum SUBID_CONTROL_MODE_E
{
	SUBID_CONTROL_MODE_NORMAL,
	SUBID_CONTROL_MODE_INITIALIZE,
	SUBID_CONTROL_MODE_PUSH,
	SUBID_CONTROL_MODE_POP,
}
