// State of a scene memory stack slot.
public enum STACK_DEFINE
{
	NULL = -1,
	INACTIVE,
	ROOT,
	FIX,
	DEFAULT,
}
