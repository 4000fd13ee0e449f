// Who strikes first in a battle (0: nobody).
public enum FIRST_ATTACK
{
	NONE,
	PLAYER,
	MONSTER,
	NG,
}
