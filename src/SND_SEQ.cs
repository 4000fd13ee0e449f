// Status of a sound sequence.
public enum SND_SEQ
{
	STOP,
}
