// Which kind of mover a collision check is made for; also the mask a collision polygon carries.
public enum COL_SELECT
{
	NONE,
	CHARA,
}
