// Control modes of the main loop.
public enum CM
{
	CM_EVENT,
}
