// Where the party face list is shown.
public enum eUPDATEDRAW_FACELIST_DISPLAY
{
}
