// Tactics a party member fights by, as the battle menu shows them. The AI tactics keep
// PLAYER_AI_TYPE's values; MeireiSasero is "follow my orders" (the player's own command).
public enum BattleTactics
{
	Invalid = -1,
	BTACT_NONE = Invalid,	// nothing chosen yet
	BatchiriGanbare = 1,	// PLAYER_AI_TYPE.BALANCE
	MeireiSasero = 5,		// PLAYER_AI_TYPE.NULL's place
	End,
}
