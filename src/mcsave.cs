// Save sound of the memory card save: plays the save jingle and tells when it has ended.
public static class mcsave
{
	const int MC_SAVE_ME_NO = 63;		// セーブのジングル

	static bool playing = false;

	public static void MCSoundPlay(int no)
	{
		dq_sound.OpenStreamingMe(MC_SAVE_ME_NO + no, false);
		dq_sound.PlayStreamingMe(false);
		playing = true;
	}

	public static void MCSoundStep()
	{
		if (playing && !dq_sound.IsNowPlayingStreamingMe())
		{
			playing = false;
		}
	}

	public static bool MCSoundEndCheck()
	{
		return !playing;
	}

	public static void MCSoundEnd()
	{
		dq_sound.CloseStreamingMe();
		playing = false;
	}
}
