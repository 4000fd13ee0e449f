// Spell defence kinds of a chara (spell sorts); MAX is the count, 7 bytes of four 2-bit entries.
public enum SPELL_DEFENCE
{
	P100,
	SKIPTURN,
	MAX = 28,
}
