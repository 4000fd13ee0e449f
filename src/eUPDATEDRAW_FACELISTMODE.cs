// How the party face list is drawn.
public enum eUPDATEDRAW_FACELISTMODE
{
	NORMAL,
}
