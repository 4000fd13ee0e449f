// Result of a battle round (WIN and ESCAPE: values guessed, in the order the main loop's battle sets them).
public enum BTL_ROUND_RESULT
{
	NONE,
	WIN,		// the monsters have all fallen
	ESCAPE,		// the party fled
}
