// Battle mode; 0 is a plain battle.
public enum DQ_BATTLE_MODE
{
	ROAD = 1,
	BATTLEROAD = 2,
}
