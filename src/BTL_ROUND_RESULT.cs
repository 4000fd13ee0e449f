// Result of a battle round (values guessed, in the order the main loop's battle sets them).
public enum BTL_ROUND_RESULT
{
	NONE,
	WIN,		// the monsters have all fallen
	ESCAPE,		// the party fled
	LOSE,		// the whole party has fallen
}
