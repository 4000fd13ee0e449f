// Mark drawn over a map event.
public enum DRAW_MARK
{
	NONE,
}
