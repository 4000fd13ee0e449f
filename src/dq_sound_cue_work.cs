// DBG_SOUNDDEBUG_INFO_HEADER 
public class DBG_SOUNDDEBUG_INFO_HEADER : CppClass {
	public int								num;
	public DBG_SOUNDDEBUG_INFO[]			data;
}

/// <summary>
/// Pairs a map head string with two BGM numbers.
/// </summary>
public class MAPBGM_INFO : CppClass {
	public string							map_head;
	public short[]							bgm_no = new short[2];
	
	public MAPBGM_INFO(string mh, int no1, int no2) {
		map_head = mh;
		// The ints are narrowed to short, so values outside the short range wrap.
		bgm_no[0] = (short)no1;
		bgm_no[1] = (short)no2;
	}
}

public struct MAPBGM_INTRO_CONV {
	public short							intro_on;
	public short							intro_off;
	
	/// <summary>
	/// Both ints are narrowed to short, so values outside the short range wrap.
	/// </summary>
	public MAPBGM_INTRO_CONV(int on, int off) {
		intro_on = (short)on;
		intro_off = (short)off;
	}
}
