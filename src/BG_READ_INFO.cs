/*
 * Plain data holders for the village NPC code. BG_READ_INFO tracks one background file read. Init
 * resets every field, and GetFileBytePtr wraps adr with fname and read_size rather than size.
 * CNpcListInfo records three ids and matches one of them in Comp. VILLAGE_PARTYNPC_INFO stores
 * three ids as 16-bit values.
 */
using UnityEngine;

public class BG_READ_INFO : CppClass
{
	// 読み込みを開始しているか
	public bool			read_flag;
	// 読み込みが終了しているか
	public bool			end_flag;
	// ファイル名(ディレクトリ指定を含む)
	public string		fname;

	public string		load_fname;

	public FileBytePtr	adr;
	public int			size;
	
	public int			read_size;
	public bool				flag_;
	public int				fd_;

	public BG_READ_INFO()
	{

	}

	public FileBytePtr GetFileBytePtr()
	{
		return new FileBytePtr(adr, fname, read_size);
	}

	public void Init()
	{
		read_flag = false;
		end_flag = false;
		fname = null;
		load_fname = null;
		adr = (FileBytePtr)BytePtr.Null;
		size = 0;

		read_size = 0;
		flag_ = false;
		fd_ = 0;
	}
}


/* 世界樹 NPCLIST INFOのson情報 */
public class CNpcListInfo : CppClass
{
	public int		chara_id;
	public int		unique_id;
	public int		map_id;

	public bool			m_bLeave;	// マップに入ってきたときに一度のみ処理


	public CNpcListInfo()
	{
		Initialize();
	}

	/// <summary>
	/// type selects the field: 0 compares chara_id, 1 compares unique_id and 2 compares map_id, and
	/// any other type returns false. After Initialize all three ids are -1, so Comp(t, -1) matches
	/// a cleared entry.
	/// </summary>
	public bool Comp(int type, int id)
	{
		bool	ret = false;
		if (type == 0 && chara_id == id)
		{
			ret = true;
		}
		else if (type == 1 && unique_id == id)
		{
			ret = true;
		}
		else if (type == 2 && map_id == id)
		{
			ret = true;
		}

		return ret;
	}

	public bool Copy(CNpcListInfo inf)
	{
		chara_id			= inf.chara_id;
		unique_id			= inf.unique_id;
		map_id				= inf.map_id;

		return true;
	}

	public void SetAddress(BytePtr[] adr)
	{
	}

	public int CheckAddrress(BytePtr adr)
	{
		return 1;
	}

	public void Initialize()
	{
		chara_id			= -1;
		unique_id			= -1;
		map_id 				= -1;
		m_bLeave			= false;
	}
}

public class VILLAGE_PARTYNPC_INFO : CppClass
{
	public short	unique_id;
	public short	game_unique_id;
	public short	model_id;

	public VILLAGE_PARTYNPC_INFO(int u, int g, int m)
	{
		unique_id	= (short)u;
		game_unique_id = (short)g;
		model_id = (short)m;
	}
}
