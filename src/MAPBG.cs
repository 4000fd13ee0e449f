// Background map build types of the field (land, sea, bird's flight).
public enum MAPBG
{
	MAPBG_NONE	= -1,
	MAPBG_FIELD	= 0,
	MAPBG_SEA,
	MAPBG_BIRD,
	MAP8		= MAPBG_FIELD,
	SEA_2		= MAPBG_BIRD,
}
