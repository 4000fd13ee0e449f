// Debug flags that stay on (DEBUG_INFO's always flags).
public enum eDBG_VIEW_AL
{
	EV_SND_TEST,
	BTLDBG_VIEW,
	BTL_LIGHTONOFF,
	RULA_FORCEON,
}
