using System.Collections.Generic;

// The talk table of the villagers (a vtalk cfg): which message a villager says for its unique
// id, the story chapter, the time band and how often it was talked to.
// A cfg is an int32 count, then per entry five int32: unique id, chapter, time, count, message.
public class CTalkMasIdManager
{
	// one entry of the table
	public class MES_CODE
	{
		public int	uniq;
		public int	chap;
		public int	time;
		public int	cont;
		public int	str;	// message number
	}

	private List<MES_CODE> mTable = new List<MES_CODE>();

	public void Initialize()
	{
		mTable.Clear();
	}

	public void Load(BytePtr buff, int size, mgCStack stack)
	{
		mTable.Clear();
		Add(buff);
	}

	public void Load(byte[] buff, int size, mgCStack stack)
	{
		Load(new BytePtr(buff), size, stack);
	}

	// the extra table goes after the main one
	public void LoadExCfg(BytePtr buff, int size, mgCStack stack)
	{
		Add(buff);
	}

	private void Add(BytePtr p)
	{
		int num = p.GetInt32();
		for (int i = 0; i < num; i++) {
			MES_CODE code = new MES_CODE();
			code.uniq	= p.GetInt32();
			code.chap	= p.GetInt32();
			code.time	= p.GetInt32();
			code.cont	= p.GetInt32();
			code.str	= p.GetInt32();
			mTable.Add(code);
		}
	}

	// null when the table has no such entry
	public MES_CODE pGetMessageCode(int uniq, int chap, int time, int cont)
	{
		foreach (MES_CODE code in mTable) {
			if (code.uniq == uniq && code.chap == chap && code.time == time && code.cont == cont) {
				return code;
			}
		}
		return null;
	}

	// the message number (-1 : none)
	public int GetMessageCode(int uniq, int chap, int time, int cont)
	{
		MES_CODE code = pGetMessageCode(uniq, chap, time, cont);
		return (code != null) ? code.str : -1;
	}
}
