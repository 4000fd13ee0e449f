/// <summary>
/// Loads the spell color table from btl_splcolor.bin in the btl/ directory into a header object,
/// then looks up entries by action id.
/// </summary>
public class CMonsSpelColorInfo
{
	BTL_SPELL_COLOR_INFO_HEADER	hdr;

	/***/
	public CMonsSpelColorInfo()
	{
		hdr = new BTL_SPELL_COLOR_INFO_HEADER();
	}
	
	public BTL_SPELL_COLOR Search(ACTION_LIST_E act_id)
	{
		// Search returns BTL_SPELL_COLOR.Null before Load has filled the table. It also returns
		// Null when no entry matches. With duplicate ids, the first entry wins.
		if (hdr.dat == null) return BTL_SPELL_COLOR.Null;

		foreach (var c in hdr.dat)
		{
			if (act_id == c.act_id)
			{
				return c;
			}
		}

		return BTL_SPELL_COLOR.Null;
	}

	/***/
	public void Load(FileBytePtr read_buff)
	{
		file.ChangeDir("btl/");
		int read_size;
		if (file.LoadFile2("btl_splcolor.bin", ref read_buff, out read_size))
		{
			// The file must stay under 1024 bytes, which is presumably the caller's buffer size.
			Debug.AssertMsg(1024 > read_size, "\n\n\n\nbtl_splcolor.bin SIZEOVER!!!!\n\n\n\n");
			BytePtr read_pos = read_buff;
			this.hdr.Load(ref read_pos);
		}
		// The directory is reset whether or not the file loaded.
		file.ChangeDir(null);
	}

	/***/
	public void Init(mgCStack stack)
	{
	}
}
