// Positions of monster groups on the battle field; MAX_BTL_POS is their count.
public enum BTL_POS
{
	BTL_POS_0,
	BTL_POS_1,
	BTL_POS_2,
	BTL_POS_3,
	MAX_BTL_POS,
}
