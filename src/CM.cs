// Control modes of the main loop (the loop starts in CM_NORMAL: the player walks).
public enum CM
{
	CM_NORMAL,
	CM_EVENT,
}
