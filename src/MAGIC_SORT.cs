// Spell sort of an action (bit index of a resistance set).
public enum MAGIC_SORT
{
	NULL,
}
