// Status bits of a battle chara's status_flag (the bits of the status table).
public enum ACTION_TARGET_INFO : long
{
	TAME = 0x1000L,
	ASTRON = 0x4L,
	PALSY = 0x8L,
	SLEEP = 0x10L,
	SUPENSION = 0x80000L,
	DEAD = 0x2L,
	CONFUSE = 0x40000L,
	MOUSUYASU = 0x20000L,
	MIGAWARI = 0x80000000L,
}
