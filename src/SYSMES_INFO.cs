/// <summary>
/// Holds the settings for one system message: class number, open wait, close frame count,
/// placement, message number, and three slots each for item numbers, values and strings. CopyTo
/// copies these into an existing record element by element. The constructor sets the class number
/// to -1 and sets the close frame count.
/// </summary>
public class SYSMES_INFO : CppClass {

	/* メッセージクラス番号 */
	public short		mes_cls_no;
	/* メッセージオープンウエイト */
	public short		open_wait;
	/* クローズフレーム数 */
	public short		close_frame;
	/* 置き方 */
	public short		direct;
	
	/* メッセージ番号 */
	public int		mes_no;
	/* 数値付加用数値 */
	public int[] item_no = new int[3];
	public int[] value = new int[3];
	/* 数値付加用文字列 */
	public string[] m_buff = new string[3];

	public void CopyTo(SYSMES_INFO dest) {
		dest.mes_cls_no = mes_cls_no;
		dest.open_wait = open_wait;
		dest.close_frame = close_frame;
		dest.direct = direct;
		dest.mes_no = mes_no;
		item_no.CopyTo(dest.item_no,0);
		value.CopyTo(dest.value,0);
		m_buff.CopyTo(dest.m_buff,0);
	}
	
	public SYSMES_INFO() {
		Init();
	}
	
	public void Init() {
		this.mes_cls_no = -1;
		this.close_frame = 1 * 25 * 3;
	}
}
