// Bits of the main draw info.
public enum eDRAW_INFO_Key
{
	ALLDRAW_OFF,
}
