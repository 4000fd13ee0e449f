// Status bits of a battle chara's status_flag.
public enum ACTION_TARGET_INFO : long
{
	TAME = 1L << 0,
	ASTRON = 1L << 1,
	PALSY = 1L << 2,
	SLEEP = 1L << 3,
	SUPENSION = 1L << 4,
	DEAD = 1L << 5,
	CONFUSE = 1L << 6,
	MOUSUYASU = 1L << 7,
	MIGAWARI = 1L << 8,
}
