// How characters of the scene are built: for the field or for battle.
public enum CHRBUILD
{
	CHRBUILD_NORMAL,
	CHRBUILD_BTL,
}
