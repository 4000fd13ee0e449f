/// <summary>
/// Plain data records for battle message handling, with no logic beyond their constructors.
/// BtlIfCode ties a BTLIF code to a keyword, the keyword length, a BtlIfFunc handler and a
/// close_add value; by default these are NONE, empty, zero, null and zero. The two German records
/// carry source and destination strings with a length, or a string pair with name info.
/// </summary>
public class BtlIfCode
{
	public BTLIF		if_code;					//!< 識別子
	public sbyte		key_word_len;				//!< キーワード文字数
	public string		key_word;					//!< キーワード
	public BtlIfFunc	pFunc;						//!< @if の処理へのファンクション
	public int			close_add;					//!< $nのフラグにその値を足した値をfalseの時書き込む
	
	public BtlIfCode()
	{
		if_code = BTLIF.NONE;
		key_word_len = 0;
		key_word = "";
		pFunc = null;
		close_add = 0;
	}

	public BtlIfCode( BTLIF ifc, sbyte kwl, string kwd, BtlIfFunc fnc, int close )
	{
		if_code = ifc;
		key_word_len = kwl;
		key_word = kwd;
		pFunc = fnc;
		close_add = close;
	}
};

public class GERMAN_MACRO_ARGUMENT
{
	public	string			beginSrc;		//特殊文字がでる直前のポインタ
	public	string			dstName;		//引数の値を入れるバッファの先頭位置
	public	int				codeLength;		//マクロの文字数

	public GERMAN_MACRO_ARGUMENT()
	{
		codeLength = 0;
	}
};

public class GERMAN_REFER_NAME
{
	//ドイツ語用追加処理
	public GERMAN_REFER_NAME(string str, string replacePtr, ref CBtlMessage.CBTLMES_NAMEINFO replaceInfo)
	{
		this.str = str;
		this.replacePtr = replacePtr;
		this.replaceInfo = replaceInfo;
	}
	public string		str;
	public string		replacePtr;
	public CBtlMessage.CBTLMES_NAMEINFO		replaceInfo = CBtlMessage.CBTLMES_NAMEINFO.empty;
}

// Battle message builder; CBTLMES_NAMEINFO is the name info a message refers to.
public class CBtlMessage
{
	public struct CBTLMES_NAMEINFO
	{
		public static readonly CBTLMES_NAMEINFO empty = new CBTLMES_NAMEINFO();
	}

	public bool		ApplyEnforcePosition;	// メッセージ位置を強制する
	protected bool	m_okuri_cursor;		// ページ送りカーソルを出すか

	public void OkuriCursorSwitch(bool on)
	{
		m_okuri_cursor = on;
	}
}
