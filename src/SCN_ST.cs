// Status flags of a scene object.
[System.Flags]
public enum SCN_ST
{
	NONE				= 0,
	LOAD				= 1 << 0,
	ASSIGN				= 1 << 1,
	DRAW_OFF			= 1 << 2,
	CHR_COL_2			= 1 << 3,
	SHADOW_OFF			= 1 << 4,
	FADE_OFF			= 1 << 5,
	DIST_CLIP_OFF		= 1 << 6,
	CHR_LIGHT_ASSIGN	= 1 << 7,
	CHARA_LIGHT_OFF		= 1 << 8,
	CHR_AMB_LMT			= 1 << 9,
}
