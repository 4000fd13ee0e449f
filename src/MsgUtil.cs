// Message boxes shown from the screens, a step a frame: the first call opens the box (the screen
// behind darkened when asked), later calls wait for the answer its style asks for, and the call
// that gets it closes the box or leaves it in its end style and returns true.
public static class MsgUtil
{
	public static class MessageBox
	{
		private static bool _isOpen;
		private static MessageWindowUtility.InputResult _result = MessageWindowUtility.InputResult.None;
		private static int _clickCount;

		public static bool Main(CMessage cmsg, string[] msgs, bool fade,
			MessageWindow.Style style, MessageWindow.Style end_style, MessageWindow.Position position,
			bool is_page_cursor, bool is_auto_close, bool is_play_close_se)
		{
			if (!_isOpen) {
				MessageWindowUtility.Open(msgs, style, position, is_page_cursor, is_auto_close);
				Begin(fade);
				return false;
			}
			return Wait(fade, style, end_style, is_play_close_se);
		}

		public static bool Main(CMessage cmsg, int[] msgNo, bool fade,
			MessageWindow.Style style, MessageWindow.Style end_style, MessageWindow.Position position,
			bool is_page_cursor, bool is_auto_close, bool is_play_close_se)
		{
			if (!_isOpen) {
				MessageWindowUtility.Open(msgNo, style, position, is_page_cursor, is_auto_close);
				Begin(fade);
				return false;
			}
			return Wait(fade, style, end_style, is_play_close_se);
		}

		// 最後に答えた入力
		public static MessageWindowUtility.InputResult GetResult()
		{
			return _result;
		}

		// 開いてから count 回クリックされたか
		public static bool IsMessageClick(int count)
		{
			return _clickCount >= count;
		}

		private static void Begin(bool fade)
		{
			_isOpen = true;
			_result = MessageWindowUtility.InputResult.None;
			_clickCount = 0;
			if (fade) {
				MessageWindowUtility.FadeBg(false);
			}
		}

		private static bool Wait(bool fade, MessageWindow.Style style, MessageWindow.Style end_style, bool is_play_close_se)
		{
			MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
			if (input == MessageWindowUtility.InputResult.None) {
				return false;
			}
			if (input == MessageWindowUtility.InputResult.Window) {
				_clickCount++;
				// 選択肢の表示待ち、または残りのページがある
				if (style == MessageWindow.Style.MessageWithSelect2 || style == MessageWindow.Style.MessageWithSelect3
				 || !MessageWindowUtility.IsDrawFinished()) {
					MessageWindowUtility.ResetInput();
					return false;
				}
			}

			_result = input;
			if (end_style == MessageWindow.Style.None) {
				MessageWindowUtility.Close(is_play_close_se);
			} else {
				MessageWindowUtility.SetStyle(end_style);
			}
			if (fade) {
				MessageWindowUtility.FadeBg(true);
			}
			MessageWindowUtility.ResetInput();
			_isOpen = false;
			return true;
		}
	}
}
