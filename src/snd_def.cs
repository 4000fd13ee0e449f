// Sound library definitions: the error sound id and its check.
public static class snd_def
{
	public static readonly SND_ID SND_ERROR = (SND_ID)(-1);

	// エラーの ID なら true
	public static bool SND_CHK_ERR(SND_ID id)
	{
		return (int)id < 0;
	}
}
