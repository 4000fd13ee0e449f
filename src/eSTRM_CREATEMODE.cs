// What a stream is created for: BGM or voice.
public enum eSTRM_CREATEMODE
{
	STRM_CREATE_BGM,
	STRM_CREATE_VOICE,
}
