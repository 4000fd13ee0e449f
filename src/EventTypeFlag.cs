// Type bits of an event function point.
[System.Flags]
public enum EventTypeFlag
{
	EV_ACTION = 1 << 0,
	EV_DOOR = 1 << 1,
}
