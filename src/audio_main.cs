// Audio switches as kept in the sound options.
public class audio_main
{
	public enum SWITCH_MODE
	{
		OFF	= 0,
		ON	= 1,
	}
}
