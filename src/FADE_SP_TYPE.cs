// Fade speeds: indices of xobject's rate tables.
public enum FADE_SP_TYPE
{
	FADE_SP_DEF,
}
