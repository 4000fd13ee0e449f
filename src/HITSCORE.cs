// Kinds of damage / recovery numbers popped over a battler (an index of the pop's texture tables).
public enum HITSCORE
{
	DMG,
	MPDMG,
	COUNTER,
	HEAL,
	TENSION,
	MPHEAL,
}
