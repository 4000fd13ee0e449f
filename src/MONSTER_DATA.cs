using System.Runtime.InteropServices;

/* モンスターデータ (one record of the monster status file) */
[StructLayout(LayoutKind.Sequential)]
public class MONSTER_DATA : CppClass
{
	private const int	CHR_FILE_NAME_LEN = 16;
	public string		szCHRFileName;	/* モデルファイル名(chara/以下)  */
	public float		width;			/* 幅 (m)                      */
	public float		height;			/* 高さ (m)                    */
	public float		fly_height;		/* 浮いている高さ (m)          */

	public void Load(ref BytePtr rawData)
	{
		szCHRFileName	= rawData.GetString(CHR_FILE_NAME_LEN, block:false);
		width			= rawData.GetFloat();
		height			= rawData.GetFloat();
		fly_height		= rawData.GetFloat();
	}
}
