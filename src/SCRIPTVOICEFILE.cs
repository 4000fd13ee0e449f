// Where an event's voice files are taken from.
public enum SCRIPTVOICEFILE
{
	VOICE_FILE_NORMAL,
}
