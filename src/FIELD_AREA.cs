// Field world areas (world ids of the area data).
public enum FIELD_AREA
{
	INVALID		= -1,
	NONE		= INVALID,
	B_WORLD		= 0,
	C_WORLD,
	I_SAVERRA,
	RETHISIA_OMOTE,
	RETHISIA_URA,
	MEDAL_QUEEN,
}
