// A message window's text maker: finds a message by number in its table (CMsgString[]), fills in the
// tags set for it (<strN> <numN> <itemN> <colorN>), and hands the text to its IMessageControl as pages.
// It also keeps the window's options (mode, cursor, speed, auto close) that the controls read.
using System.Text;
using UnityEngine;

public class CMessage : CppClass
{
	public enum MESNO
	{
		SYSTEM,
	}

	public enum WINDOW_MODE
	{
		SYSMES,
		SMALL,
	}

	public const int TAG_MAX = 12;			// <str0>..<str11>: the level-up window uses 0..11

	public int		AutoCloseCnt;			// 自動で閉じるまでのフレーム (0:閉じない)
	public bool		DrawOkuri = true;		// 送りマークを描く
	public bool		IsIconFreePosMode;
	public int		MakeMesNo = -1;			// 作成中のメッセージ番号
	public int		NowCursorGyou;			// カーソルの行

	protected IMessageControl	m_ctrl;
	protected CMsgString[]		m_buff;
	protected string[]			m_tagStr = new string[TAG_MAX];
	protected int[]				m_tagVal = new int[TAG_MAX];
	protected int[]				m_tagKeta = new int[TAG_MAX];
	protected int[]				m_tagItem = new int[TAG_MAX];
	protected string[]			m_tagColor = new string[TAG_MAX];
	protected string			m_mesFile;
	protected int				m_mesFileSize = -1;
	protected string			m_mesMake;
	protected int				m_windowMode;
	protected bool				m_closeFlg;
	protected bool				m_shippo;
	protected int				m_fukidashi;
	protected int				m_cursorGyou = -1;
	protected int[]				m_inactiveCursor = new int[2] { -1, -1 };
	protected float				m_drawSpeed = 1f;
	protected Vector2			m_winCP;
	protected bool				m_iconFont;
	protected int				m_linefeed;
	protected bool				m_open;
	protected IMessageControl	m_anotherBefore;	// the control the second window took over
	protected System.Collections.Generic.List<string>	m_pages = new System.Collections.Generic.List<string>();	// the pages made since MakeMesWin

	public CMessage()
	{
		InitAll();
	}

	public CMessage(IMessageControl ctrl) : this()
	{
		m_ctrl = ctrl;
	}

	public void SetControl(IMessageControl ctrl)	{ m_ctrl = ctrl; }

	public void InitAll()
	{
		for (int i = 0; i < TAG_MAX; i++) {
			m_tagStr[i] = null;
			m_tagVal[i] = 0;
			m_tagKeta[i] = 0;
			m_tagItem[i] = 0;
			m_tagColor[i] = null;
		}
		MakeMesNo = -1;
		AutoCloseCnt = 0;
		m_closeFlg = false;
		m_open = false;
	}

	public void Preset(int mode)		{ m_windowMode = mode; }
	public void InitMesWinTbl()			{ m_buff = null; }
	public void SetAutoLinefeedNum()	{ m_linefeed = 0; }
	public void SetWindowMode(int mode)	{ m_windowMode = mode; }
	public void SetWindowCloseFlg(bool flg)	{ m_closeFlg = flg; }
	public void ShippoOn(bool on)		{ m_shippo = on; }
	public void AbsFukidashiPosSet(int pos)	{ m_fukidashi = pos; }
	public void SetCursorGyou(int gyou)	{ m_cursorGyou = gyou; NowCursorGyou = gyou; }
	public void SetDrawSpeed(float speed)	{ m_drawSpeed = speed; }
	// the window's place as screen ratios: the window is put there
	public void SetDQWinCP(float x, float y)
	{
		m_winCP = new Vector2(x, y);
		if (m_ctrl != null) {
			m_ctrl.SetPos(MessageWindow.CalcPos(new Vector3(x, y, 0f)));
		}
	}
	public void SetIconFontDisp(bool disp, bool freePos)	{ m_iconFont = disp; IsIconFreePosMode = freePos; }
	public void ClearIconFont()			{ m_iconFont = false; }

	public void SetInactiveCursorPos(int x, int y)
	{
		m_inactiveCursor[0] = x;
		m_inactiveCursor[1] = y;
	}

	// ---- the message table
	public void SetBuff(CMsgString[] buff)	{ m_buff = buff; }
	public void SetBuff(byte[] data)		{ m_buff = MessageManager.SetBuff(data); }
	public CMsgString[] GetBuff()			{ return m_buff; }

	protected string FindMes(int no)
	{
		if (m_buff == null) return null;
		foreach (CMsgString s in m_buff) {
			if (s.num == no) return s.str;
		}
		return null;
	}

	// ---- tags
	public void SetStr(int no, string str)		{ m_tagStr[no] = str; }
	public void SetItemNo(int no, int item_no)	{ m_tagItem[no] = item_no; }
	public void SetTagColor2(int no, string col)	{ m_tagColor[no] = col; }

	public void SetValue(int no, int val, int keta = 0)
	{
		m_tagVal[no] = val;
		m_tagKeta[no] = keta;
	}

	protected string ReplaceTag(string text)
	{
		if (text == null) return string.Empty;
		StringBuilder sb = new StringBuilder(text);
		for (int i = 0; i < TAG_MAX; i++) {
			if (m_tagStr[i] != null) sb.Replace("<str" + i + ">", m_tagStr[i]);
			string val = m_tagKeta[i] > 0 ? m_tagVal[i].ToString().PadLeft(m_tagKeta[i]) : m_tagVal[i].ToString();
			sb.Replace("<num" + i + ">", val);
			if (m_tagItem[i] != 0) {
				string name = string.Empty;
				itemdata.GetItemNameString(m_tagItem[i], ref name, 0);
				sb.Replace("<item" + i + ">", name);
			}
			if (m_tagColor[i] != null) sb.Replace("<color" + i + ">", m_tagColor[i]);
		}
		// the hero's name (<hero>) as the player named him
		string dq_text;
		dq_mes.ConvertStringDQ(sb.ToString(), out dq_text);
		return dq_text.TrimEnd('\0');
	}

	// ---- making the window
	public void MakeMesWin(int no)
	{
		MakeMesNo = no;
		MakeMesWin(FindMes(no));
	}

	public void MakeMesWin(string text)
	{
		if (m_ctrl != null) {
			m_ctrl.Reset();
		}
		if (m_ctrl is TempMessageControl) {
			((TempMessageControl)m_ctrl).Text = null;	// a new window: its pages start again
		}
		m_pages.Clear();
		AddPage(text);
	}

	// adds the message no as the next page of the window
	public void MakeMesWinAdd(int no)
	{
		AddPage(FindMes(no));
	}

	public void AddMessage(string[] msgs)
	{
		foreach (string m in msgs) AddPage(m);
	}

	protected void AddPage(string text)
	{
		m_open = true;
		string page = ReplaceTag(text);
		m_pages.Add(page);
		// a label's control takes no pages: its text is set whole
		if (m_ctrl is UILabelMessageControl) {
			((UILabelMessageControl)m_ctrl).SetMessage(page);
		}
		// a temporary control shows nothing: it keeps the made pages for the caller to read (Text)
		else if (m_ctrl is AnotherMessageControl) {
			((AnotherMessageControl)m_ctrl).Text = page;
		}
		// the money window shows the party's gold itself: the message opens it
		else if (m_ctrl is MoneyMessageControl) {
			((MoneyMessageControl)m_ctrl).Open();
		}
		else if (m_ctrl is TempMessageControl) {
			TempMessageControl temp = (TempMessageControl)m_ctrl;
			string[] pages = temp.Text ?? new string[0];
			System.Array.Resize(ref pages, pages.Length + 1);
			pages[pages.Length - 1] = page;
			temp.Text = pages;
		}
		else if (m_ctrl != null) {
			m_ctrl.AddPage(page);
		}
	}

	// ---- message files (lines "number<TAB>text")
	public void SetMesFileBuff(byte[] data, int size)
	{
		m_mesFile = data == null ? null : Encoding.UTF8.GetString(data, 0, size);
		m_mesFileSize = data == null ? -1 : size;
	}

	public string GetMesFileBuff()	{ return m_mesFile; }
	public int GetMesFileSize()		{ return m_mesFileSize; }
	public void SetMesMakePtr(string ptr)	{ m_mesMake = ptr; }
	public string GetMesMakePtr()	{ return m_mesMake; }

	// the text of message mes_no in a message file, null when it is not there
	public static string GetBuffMesIdPtr(string buff, int size, int mes_no)
	{
		string key = mes_no.ToString() + "\t";
		foreach (string line in buff.Split('\n')) {
			if (line.StartsWith(key)) return line.Substring(key.Length).TrimEnd('\r');
		}
		return null;
	}

	public void MakeMesWin2(string text, bool eventFlag)
	{
		MakeMesWin(text);
	}

	// the Ryujinou's talk is said as the text in msg
	public void CorrectRyujiouMes(string msg, bool add)
	{
		if (add) {
			AddPage(msg);
		} else {
			MakeMesWin(msg);
		}
	}

	// a second window beside the message window: the message's text goes to it until it closes
	public void OpenAnotherMessage()
	{
		AnotherMessageControl another = new AnotherMessageControl();
		another.Open(this);
		m_anotherBefore = m_ctrl;
		m_ctrl = another;
		m_open = true;
	}

	// the Ryujinou's prizes to choose from: the pages made for the message, a prize a page
	public void OpenRyujinouSelectWindow()
	{
		RyujinouMessageControl select = new RyujinouMessageControl(m_ctrl);
		string[] msgs = m_pages.ToArray();
		m_ctrl = select;
		select.Open(msgs, this);
		m_open = true;
	}

	public void CloseMesWin()
	{
		m_open = false;
		MakeMesNo = -1;
		if (m_ctrl != null) {
			m_ctrl.Close();
		}
		if (m_ctrl is AnotherMessageControl) {
			m_ctrl = m_anotherBefore;
		}
	}

	// one frame: a choice window's pick goes back to the script (_GET_MES_SELECT_IDX) and the message gets
	// its control back; the auto close counts down
	public void Step()
	{
		SPSelectorMessageControl select = m_ctrl as SPSelectorMessageControl;
		if (select != null && 0 <= select.GetSelectIndex()) {
			MessageWindowControl.LastSelectButton = select.GetSelectIndex();
			select.Close();
		}
		if (!m_open) return;
		if (AutoCloseCnt > 0 && m_ctrl != null && m_ctrl.IsDrawFinished()) {
			if (--AutoCloseCnt == 0 && m_closeFlg) {
				CloseMesWin();
			}
		}
	}

	// the controls draw the text; nothing is left to do here
	public void Draw()
	{
	}
}
