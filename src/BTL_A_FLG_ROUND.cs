// Per-round flag bits of a chara's roundFlags.
public enum BTL_A_FLG_ROUND
{
	ROUND_TURN_END = 1 << 0,
	ROUND_CONFUSE = 1 << 1,
	ROUND_SLEEP = 1 << 2,
	ROUND_PALSY = 1 << 3,
	ROUND_ASTRON = 1 << 4,
	ROUND_MOSYASU = 1 << 5,
	ROUND_MAHOKANTA = 1 << 6,
	ROUND_DOKUDOKU = 1 << 7,
	ROUND_ODOROKI = 1 << 8,
}
