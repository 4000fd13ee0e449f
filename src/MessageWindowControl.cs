/*
 * The message control of the main message window: CMessage hands it its pages, and each frame it
 * draws the current page into the MessageWindow, sends pages on a tap, records the button chosen,
 * and closes the window after the last page.
 */
using UnityEngine;

public class MessageWindowControl : MonoBehaviour, IMessageControl
{
	/// <summary>
	/// Close runs this at most once per set: it clears the field before the call, so a delegate set
	/// from inside the callback waits for the next close.
	/// </summary>
	public delegate void CloseDelegate();

	// 選択肢で最後に押されたボタン (-1 : なし)
	public static int LastSelectButton = -1;
	// 最後のページを読み終えてウィンドウが閉じた
	public static bool CloseTag;
	/// <summary>
	/// Static, so it is shared by every control: while it is false, Update still draws the text and
	/// shows the cursor but takes no tap.
	/// </summary>
	private static bool _enableInput = true;

	private MessageControlDefs.DrawType _drawType = MessageControlDefs.DrawType.Immediate;
	private MessageWindow.InputStyle _inputStyle = MessageWindow.InputStyle.None;
	private CloseDelegate _closeDelegate;
	private bool _opened;
	/// <summary>
	/// Set when a tap is taken and cleared only on a frame where the window reports no input, so an
	/// input held over many frames counts once.
	/// </summary>
	private bool _inputTaken;
	private bool _playSendPageSe = true;
	private bool _playCloseSe = true;
	/// <summary>
	/// Counts AddPage calls since the last ResetPage, the first page included, while NowPage counts
	/// the pages shown so far.
	/// </summary>
	private int _pageNum;

	public MessageWindow WindowControl { get; set; }
	public CMessage Owner { get; set; }
	public CMessage Selector { get; set; }		// 選択肢を出しているメッセージ
	public bool AutoClose { get; set; }
	public bool IsWindowClosed { get; private set; }
	public int NowPage { get; set; }

	public MessageWindow.Style WindowStyle {
		get { return WindowControl.WindowStyle; }
		set { WindowControl.WindowStyle = value; }
	}

	public int DrawCount {
		get { return WindowControl.DrawCount; }
		set { WindowControl.DrawCount = value; }
	}

	public static void SetEnableInput(bool enable)
	{
		_enableInput = enable;
	}

	void Update()
	{
		// Nothing happens until AddPage has opened the control and the window exists.
		if (!_opened || WindowControl == null || !WindowControl.IsCreateWindow) {
			return;
		}

		// The text grows one step a frame until the page is fully drawn; the send cursor shows
		// only then, and only while pages are still buffered.
		if (!WindowControl.IsDrawAllText()) {
			WindowControl.AddDrawCount(1);
		}
		bool drawn = WindowControl.IsDrawAllText();
		WindowControl.SetSendingCursorDisp(drawn && WindowControl.GetBufferMessageNum() > 0);

		// the window holds a tap as input until its lock is let go: each tap is taken once
		if (!WindowControl.IsInput) {
			_inputTaken = false;
		}
		if (!_enableInput || !WindowControl.IsInput || _inputTaken) {
			return;
		}
		_inputTaken = true;
		_inputStyle = WindowControl.InputType;
		// A tap before the page is fully drawn jumps to the whole page when the window allows a
		// skip, and is swallowed either way.
		if (!drawn) {
			// タップで残りを一度に表示
			if (WindowControl.CanPageSkip()) {
				DrawCount = MessageWindow.DRAW_COUNT_MAX;
			}
			_inputStyle = MessageWindow.InputStyle.None;	// the tap is used up
			return;
		}
		// While pages wait in the buffer a tap only turns the page, and the style is cleared so
		// GetInputStyle does not report it as a choice.
		if (WindowControl.GetBufferMessageNum() > 0) {
			GoNextPage();
			_inputStyle = MessageWindow.InputStyle.None;
			return;
		}
		// On the last page the tap's style picks the button: left 0, right 1, centre 2; any other
		// style leaves LastSelectButton as it was, -1 after a fresh AddPage.
		switch (_inputStyle) {
		case MessageWindow.InputStyle.ButtonLeft:	LastSelectButton = 0; break;
		case MessageWindow.InputStyle.ButtonRight:	LastSelectButton = 1; break;
		case MessageWindow.InputStyle.ButtonCenter:	LastSelectButton = 2; break;
		}
		// Without AutoClose the window stays open, and each later tap on the last page records its
		// button again.
		if (AutoClose) {
			CloseTag = true;
			Close();
		}
	}

	public void AddMessage(string msg)
	{
		AddMessage(new string[] { msg });
	}

	public void AddMessage(string[] msgs)
	{
		MessageWindowUtility.AddMessage(msgs, false);
	}

	public void SetCloseDelegate(CloseDelegate method)
	{
		_closeDelegate = method;
	}

	public void SetPlaySendPageSe(bool enable)
	{
		_playSendPageSe = enable;
	}

	public void SetPlayCloseSe(bool enable)
	{
		_playCloseSe = enable;
	}

	public void ForceDispSendPageCursor()
	{
		WindowControl.SetSendingCursorForceDisp(true);
	}

	public MessageWindow.InputStyle GetInputStyle()
	{
		return _inputStyle;
	}

	// ページを最初から描き直す
	public void Restart()
	{
		// Only the draw count goes back to its start for the current draw type; the page text,
		// buffer and page counts stay.
		DrawCount = MessageWindow.GetDrawCountInitialValue(_drawType);
	}

	public void ResetPage()
	{
		WindowControl.ClearMessageString();
		NowPage = 0;
		_pageNum = 0;
	}

	#region IMessageControl
	public bool IsOpened()
	{
		return _opened;
	}

	public void Close()
	{
		// Closing an already closed control does nothing, so the close sound and the delegate run
		// once per opening.
		if (!_opened) {
			return;
		}
		_opened = false;
		if (_playCloseSe) {
			// The close sound is the page send sound.
			WindowControl.PlaySendPageSe();
		}
		WindowControl.SetSendingCursorForceDisp(false);
		WindowControl.SetSendingCursorDisp(false);
		WindowControl.SetOutScreenPos();
		WindowControl.SetSuccessionInputLockFlag(false);	// the tap that closed it is let go: the next box takes a new one
		IsWindowClosed = true;
		if (_closeDelegate != null) {
			CloseDelegate method = _closeDelegate;
			_closeDelegate = null;
			method();
		}
	}

	public void Reset()
	{
		ResetPage();
		_inputStyle = MessageWindow.InputStyle.None;
		// These two are static, so this clears the choice and close flag for every control.
		LastSelectButton = -1;
		CloseTag = false;
		WindowControl.SetSendingCursorForceDisp(false);
	}

	public void SetDrawType(MessageControlDefs.DrawType type)
	{
		_drawType = type;
	}

	public void SetPos(Vector3 pos)
	{
		WindowControl.SetMessageWindowPosition(pos);
	}

	public void SetScale(Vector3 scale)
	{
		WindowControl.SetMessageWindowScale(scale);
	}

	public Vector3 GetSize()
	{
		return new Vector3(MessageWindow.WIDTH, MessageWindow.HEIGHT, 0.0f);
	}

	public void SetLabelPosOfs(Vector2 ofs)
	{
		WindowControl.LabelPosOfs = ofs;
	}

	public void SetDispFrame(bool disp)
	{
		WindowControl.EnableMessageWindowFrame(disp);
	}

	public bool IsDispFrame()
	{
		return WindowControl.IsEnableMessageWindowFrame();
	}

	public float GetTextWidth(string text)
	{
		return TextUtility.GetTextWidth(WindowControl.targetMessageArea, text);
	}

	// 最初のページはすぐ表示し, 続きはウィンドウのバッファへ
	public bool AddPage(string msg)
	{
		_pageNum++;
		// A page opens a new window when the control is closed or NowPage is 0; for example three
		// calls on a closed control show the first page, set NowPage to 1 and _pageNum to 3, and
		// buffer the other two.
		if (!_opened || NowPage == 0) {
			_opened = true;
			IsWindowClosed = false;
			CloseTag = false;
			LastSelectButton = -1;
			NowPage = 1;
			WindowControl.SetMessageString(msg);
			DrawCount = MessageWindow.GetDrawCountInitialValue(_drawType);
		}
		else {
			WindowControl.SetMessageToBuffer(msg);
		}
		return true;
	}

	public void GoNextPage()
	{
		// NowPage moves on, and the sound plays, only when the window reports that a buffered page
		// was moved in.
		if (WindowControl.GetBufferToMessage()) {
			NowPage++;
			DrawCount = MessageWindow.GetDrawCountInitialValue(_drawType);
			if (_playSendPageSe) {
				WindowControl.PlaySendPageSe();
			}
		}
	}

	public int GetPageNum()
	{
		return _pageNum;
	}

	public bool IsDrawFinished()
	{
		// True only when the current page is fully drawn and no page is left in the buffer.
		return WindowControl.IsDrawAllText() && WindowControl.GetBufferMessageNum() == 0;
	}

	public string GetText()
	{
		return WindowControl.GetLabelText();
	}

	public bool UseReplaceTag() { return true; }

	public bool UseBranchTag() { return true; }

	public bool HasNameTab() { return true; }

	public void SetCenteringLabel(bool sw2)
	{
		WindowControl.EnableCenteringLabel(sw2);
	}

	public bool IsCenteringLabel()
	{
		return WindowControl.IsEnableCenteringLabel();
	}
	#endregion
}
