// Battle groups: heroes, accompanying NPCs, then four monster groups.
public enum GROUP_ID
{
	NONE					= -1,
	HEROES					= 0,
	NPC,
	MONSTERS1,
	MONSTERS2,
	MONSTERS3,
	MONSTERS4,
	PLAYERS					= HEROES,
	GROUP_ID_HUMAN			= HEROES,
	GROUP_ALLY				= MONSTERS1,	// the groups a member's order aims at, whose markers come back each turn
	GROUP_PLAYER			= MONSTERS4,
	ENEMY_0					= MONSTERS1,
	GROUP_BATTLE_ENEMY_1	= MONSTERS1,
	GROUP_BATTLE_ENEMY_4	= MONSTERS4,
}
