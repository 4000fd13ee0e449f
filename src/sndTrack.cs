// One track of a sound sequence: its play id and its voice.
public class sndTrack
{
	public const int VOICE_NUM = 1;

	public sbyte		Id;
	public sndVoice[]	Voice = new sndVoice[VOICE_NUM];

	public void Initialize()
	{
		Id = 0;
		for (int i = 0; i < VOICE_NUM; i++)
		{
			Voice[i] = new sndVoice();
		}
	}
}
