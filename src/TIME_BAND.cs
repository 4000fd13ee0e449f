// Bands of the day clock.
public enum TIME_BAND
{
	MORNING,
}
