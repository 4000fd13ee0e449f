// Message numbers of the battle labels (a label's text is its message with tags filled in).
public enum MessageHeader
{
	BATTLE_LABEL_MONSTER = 62020,	// + slot: the enemy name plates
}
