// Modes of a running event.
public enum EVENTMODE
{
	NORMAL_EVENT,
}
