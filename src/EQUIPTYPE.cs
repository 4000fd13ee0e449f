// Weapon kinds of an equipped character.
public enum EQUIPTYPE
{
	WTYPE_BUMERAN,
}
