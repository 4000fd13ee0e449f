// Spell defence kinds of a chara; MAX is the count.
public enum SPELL_DEFENCE
{
	P100,
	SKIPTURN,
	MAX,
}
