/// <summary>
/// Global constants: CAP_ values 0 to 3, INITARG_ bit flags, three-letter language codes read by
/// index, and METER set to 20. The INITARG_ flags for bits 29 to 31 are uint because int 1 &lt;&lt;
/// 31 is negative.
/// </summary>
public static class xglobal
{
	public const int	CAP_NONE		= 0;
	public const int	CAP_KEY			= 1;
	public const int	CAP_PLAY		= 2;
	public const int	CAP_PLAY_REC	= 3;
	
	public const int INITARG_BIT_SNDOFF		= 1 << 0;
	public const int INITARG_BIT_TITLE		= 1 << 1;
	public const int INITARG_BIT_SOFTRESET	= 1 << 2;
	public const uint INITARG_BIT_SLOT		= 1 << 29;
	public const uint INITARG_BIT_BINGO		= 1 << 30;
	public const uint INITARG_BIT_ROULETT	= 1u << 31;
	
	public static readonly string[] LANG_TRIGRAPH =
	{
		"p2j",
		"eng",
		"ger",
		"fre",
		"ita",
		"spa",
		"jpn",
		"kan",
		"han",
		"kor",
	};
	
	public const float METER	= 20.0f;
}
