// Result of a battle round.
public enum BTL_ROUND_RESULT
{
	NONE,
}
