// Whom a monster keeps hitting: no one in particular, one until it dies, the lowest HP, the last in line.
public enum CONCENTRATED_ATTACK
{
	NOTHING,
	DEAD,
	HP,
	BOTTOM,
	NUM,
}
