/// <summary>
/// Thin static helpers over snd_strm. InitLibStream sets the library up with master volume 1.
/// GameStreamFlag is a process-wide switch that starts true. GetStreamSize ignores its channel
/// argument. BGM and any unknown mode get the ADPCM buffer size for 2 channels, 4 and 48000,
/// matching STREAM_DEF_CHANNEL and BGMSTREAM_BUFFSIZE, while voice always gets 51200.
/// </summary>
public static class game_stream
{
	public const int STREAM_DEF_CHANNEL = 2;

	public const int BGMSTREAM_BUFFSIZE = 4;

	public const int GAME_STRM_WORKBIT_FILLBUFF = 1;

	public const float STREAM_READ_TIMING_MIN = 0.01f;

	public const float STREAM_READ_TIMING_MAX = 0.9f;

	public const float STREAM_READ_TIMING_DEF = 0.75f;

	public const int STRM_HDL_ERR = -1;

	public const float STRM_BASE_FPS = 60f;

	private static bool GameStreamFlag = true;

	public static void InitLibStream()
	{
		snd_strm.InitStream(40);
		snd_strm.SetMasterVol(1f);
	}

	public static void SetStreamMasterVolume(float fvol)
	{
		snd_strm.SetMasterVol(fvol);
	}

	public static void SetGameStreamFlag(bool f)
	{
		game_stream.GameStreamFlag = f;
	}

	public static bool GetGameStreamFlag()
	{
		return game_stream.GameStreamFlag;
	}

	public static int GetStreamSize(int channel, int mode)
	{
		int result = 0;
		switch ((eSTRM_CREATEMODE)mode)
		{
		case eSTRM_CREATEMODE.STRM_CREATE_BGM:
		default:
			result = snd_strm.ADPCM_BUFF_SIZE(2, 4, 48000);
			break;
		case eSTRM_CREATEMODE.STRM_CREATE_VOICE:
			result = 51200;
			break;
		}
		return result;
	}
}
