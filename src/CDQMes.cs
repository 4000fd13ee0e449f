// A message of the game's own window style: on top of CMessage it keeps the window's rectangle,
// absolute place, font size, line spacing, cursor and whether it is drawn or active.
public class CDQMes : CMessage
{
	// the window's rectangle on the screen
	public struct WINRECT
	{
		public int	left;
		public int	top;
		public int	width;
		public int	height;
	}

	public WINRECT	DQWinRect;
	public int		FontW = 22;
	public int		FontH = 22;
	public int		in_active_recover_sel = -1;		// 非アクティブから戻るときのカーソル行

	protected bool		m_drawFlag;
	protected bool		m_noneActive;
	protected bool		m_kanjiSpace = true;
	protected short		m_absX;
	protected short		m_absY;
	protected int[]		m_gyouSpace = new int[16];
	protected int		m_cursorOfsX;
	protected int		m_cursorOfsY;
	protected int		m_selectCursor = -1;
	protected menu_mes.DQ_WINTYPE	m_winType;
	protected int		m_scissorY;

	public CDQMes() : base()
	{
	}

	public CDQMes(IMessageControl ctrl) : base(ctrl)
	{
	}

	// clears what the window shows and its settings
	public void ResetMesParam()
	{
		InitAll();
		m_drawFlag = false;
		m_noneActive = false;
		m_selectCursor = -1;
		in_active_recover_sel = -1;
	}

	public void DQSetWinRect(int x, int y, int w, int h)
	{
		DQWinRect.left = x;
		DQWinRect.top = y;
		DQWinRect.width = w;
		DQWinRect.height = h;
	}

	// fits the window round what it shows
	public void AdjustWinRect(menu_mes.DQMES_ADJUST adjust)
	{
		if (m_ctrl == null) return;
		UnityEngine.Vector3 size = m_ctrl.GetSize();
		DQWinRect.width = (int)size.x;
		DQWinRect.height = (int)size.y;
	}

	public void SetAbsWinXY(short x, short y)
	{
		m_absX = x;
		m_absY = y;
		if (m_ctrl != null) m_ctrl.SetPos(new UnityEngine.Vector3(x, y, 0f));
	}

	public void SetDrawFlag(bool flag)		{ m_drawFlag = flag; }
	public void SetNoneActive(bool flag)	{ m_noneActive = flag; }
	public void KanjiSpaceOff()				{ m_kanjiSpace = false; }
	public void SetGyouSpace(int gyou, int space)	{ m_gyouSpace[gyou] = space; }
	public void SetCursorOffset(int x, int y)	{ m_cursorOfsX = x; m_cursorOfsY = y; }
	public void SetSelectCursor(int sel)	{ m_selectCursor = sel; }
	public void SetDqWindowStyle(menu_mes.DQ_WINTYPE type)	{ m_winType = type; }
	public void ResetScissorY()				{ m_scissorY = 0; }

	// makes the window even while one is open
	public void MakeMesWinForce(int no)
	{
		CloseMesWin();
		MakeMesWin(no);
	}

	public void DrawMes()
	{
		if (m_drawFlag) Draw();
	}
}
