// Battle side of a character.
public enum GROUP_ABSID
{
	UNKNOWN		= -1,
	PLAYER		= 0,
	MONSTER,
	HERO		= PLAYER,
	SIDE_ENEMY	= MONSTER,
}
