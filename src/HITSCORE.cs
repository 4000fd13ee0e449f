// Kinds of damage / recovery numbers popped over a battler.
public enum HITSCORE
{
	DMG,
	HEAL,
	MPDMG,
	MPHEAL,
	TENSION,
	COUNTER,
}
