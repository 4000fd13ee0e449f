// Spell success type; indexes the spell effective table (below 16).
public enum MAGIC_TYPE
{
	NULL,
	A_DIGITAL,
	B_DIGITAL,
	C_DIGITAL,
}
