// The story state in the save data: event bit flags, the chapter of each story group, map counters,
// the progress and the opened treasure flags.
public class CScenario : CppClass
{
	/// <summary>
	/// The flag arrays hold eight flags per byte, so BITFLAG_MAX (4096) takes 512 bytes and
	/// TREASUREFLAG_MAX (2048) takes 256.
	/// </summary>
	public const int BITFLAG_MAX		= 4096;
	public const int CHAPTER_MAX		= 32;
	public const int MAPCOUNTER_MAX		= 512;
	public const int TREASUREFLAG_MAX	= 2048;

	public byte[]	bit_flag		= new byte[BITFLAG_MAX / 8];
	public int[]	chapter			= new int[CHAPTER_MAX];
	public int[]	map_counter		= new int[MAPCOUNTER_MAX];
	public byte[]	treasure_flag	= new byte[TREASUREFLAG_MAX / 8];
	public int		progress;		// シナリオイベントの進行度

	public bool GetBitFlag(int no)
	{
		// no >> 3 picks the byte and no & 7 the bit in it: flag 13 is byte 1, bit 5 (mask 0x20). A
		// number below 0 or past BITFLAG_MAX throws.
		return (bit_flag[no >> 3] & (1 << (no & 7))) != 0;
	}

	public void SetBitFlag(int no, bool on)
	{
		if (on) {
			bit_flag[no >> 3] |= (byte)(1 << (no & 7));
		} else {
			// The complement, cut to a byte, keeps every bit set but the flag's own, so &= clears
			// only that flag.
			bit_flag[no >> 3] &= (byte)~(1 << (no & 7));
		}
	}

	public int GetChapter(int group)
	{
		return chapter[group];
	}

	/// <summary>
	/// The value comes before the group, the reverse of SetMapCounter.
	/// </summary>
	public void SetChapter(int value, int group)
	{
		chapter[group] = value;
	}

	public int GetMapCounter(int no)
	{
		return map_counter[no];
	}

	public void SetMapCounter(int no, int value)
	{
		map_counter[no] = value;
	}

	public int GetProgress()
	{
		return progress;
	}

	public bool GetTreasureFlag(int no)
	{
		return (treasure_flag[no >> 3] & (1 << (no & 7))) != 0;
	}

	public void SetTreasureFlag(int no, bool on)
	{
		if (on) {
			treasure_flag[no >> 3] |= (byte)(1 << (no & 7));
		} else {
			treasure_flag[no >> 3] &= (byte)~(1 << (no & 7));
		}
	}
}
