/// <summary>
/// Holds one stream's buffer info, flag, size, read timing, status, voice level and file name.
/// </summary>
public class STRM_CHKINFO : CppClass
{
	public snd_strm.BUFF_INFO m_strm_info = new snd_strm.BUFF_INFO();

	public bool m_flag;

	public int m_buffsize;

	public float m_read_timing;

	public int m_status;

	public int m_voice_lv;

	public string m_file;
}
