// Kinds of object an event object handle stands for.
public enum EOH_KIND
{
	NONE,
	CHARACTER,
}
