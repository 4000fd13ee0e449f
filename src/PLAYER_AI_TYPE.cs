// Party tactics (AI) types; NULL: commanded by the player.
public enum PLAYER_AI_TYPE
{
	GANGAN,
	BALANCE,
	LIFE,
	NOSPELL,
	TENSION,
	NULL,
}
