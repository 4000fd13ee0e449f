// Positions (group list ids) of the monsters in one battle group; MAX_BTL_POS is their count.
public enum BTL_POS
{
	MAX_BTL_POS = 8,
}
