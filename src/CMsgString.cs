/// <summary>
/// 文字列にメッセージ番号を割り振るシステム
/// MapTestTool(TextGet.cs)より移植
/// </summary>
public class CMsgString
{
	public int		num;	//メッセージ番号
	public string	str;	//対象文字列

	/// <summary>
	/// CMsgStringのコンストラクタ(デフォルト)
	/// </summary>
	public CMsgString()
		: this(0, string.Empty)
	{
	}

	/// <summary>
	/// CMsgStringのコンストラクタ(コピー)
	/// </summary>
	/// <param name="src">CMsgStringのインスタンス</param>
	public CMsgString(CMsgString src)
		: this(src.num, src.str)
	{
	}

	/// <summary>
	/// CMsgStringのコンストラクタ
	/// </summary>
	/// <param name="num">メッセージ番号</param>
	/// <param name="str">対象文字列</param>
	public CMsgString(int num, string str)
	{
		this.num = num;
		this.str = str;
	}

	/// <summary>
	/// 文字列を探し字列を取得
	/// </summary>
	/// <param name="msgs">検索する文字列リストのオブジェクト</param>
	/// <param name="msgNo">取得する文字列のメッセージ番号</param>
	/// <returns>取得した文字列</returns>
	public static string GetStr(CMsgString[] msgs, int msgNo)
	{
		foreach (CMsgString m in msgs) {
			if (m.num == msgNo) {
				return m.str;
			}
		}
		return null;
	}
}
