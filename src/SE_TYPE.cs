// Kind of a sound effect entry: none, a normal sequence or one played on an external port.
public enum SE_TYPE
{
	NOT,
	NORMAL,
	EXTERN,
}
