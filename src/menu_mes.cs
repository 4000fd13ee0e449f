// Menu messages: ID message texts (lines "id<TAB>text" read into a table), message windows helpers and menu cursor keys.
using System.Collections.Generic;
using System.Text;

public static class menu_mes
{
	const int PAD_UP	= 0x1000;		// 方向キー上
	const int PAD_DOWN	= 0x4000;		// 方向キー下
	const int MMSG_SKILLLIST_TOP = 0;	// スキルリストのメッセージ先頭（ユニットごと）

	public enum DQ_WINTYPE
	{
		SPHURIWAKE_LINE,
	}

	public enum DQMES_ADJUST
	{
		CURSOR,
	}

	// メッセージの状態（表示はその場で終わる）
	public enum MES_CHKSTATE
	{
		END,
	}

	// ID 付きメッセージテキストを読み、ID から引ける表にする
	public static object LoadIDMessageText(mgCStack stack, BytePtr buff, int size, bool lang = false)
	{
		// A table is returned even for a null or empty buffer, so GetMesStringData can take any
		// result of this method.
		Dictionary<int, string> tbl = new Dictionary<int, string>();
		if (buff.isNull || size <= 0) {
			return tbl;
		}
		string text = Encoding.UTF8.GetString(buff.bytes, buff.pos, size);
		foreach (string line in text.Replace("\r\n", "\n").Split('\n')) {
			int tab = line.IndexOf('\t');
			int id;
			// tab > 0 requires a non-empty id before the tab. Lines without a tab or with a
			// non-numeric id are dropped, and a later duplicate id overwrites the earlier one. For
			// example, "12<TAB>Hi" maps 12 to "Hi".
			if (tab > 0 && int.TryParse(line.Substring(0, tab), out id)) {
				tbl[id] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
		}
		return tbl;
	}

	public static string GetMesStringData(object data, int id)
	{
		// Anything other than a table from LoadIDMessageText gives null, the same as an unknown
		// id.
		Dictionary<int, string> tbl = data as Dictionary<int, string>;
		string str;
		if (tbl == null || !tbl.TryGetValue(id, out str)) {
			return null;
		}
		return str;
	}

	public static CDQMes CreateDQMes(mgCStack stack, byte[] data)
	{
		return new CDQMes();
	}

	public static MES_CHKSTATE CheckMessageState(CDQMes mes, bool key_wait, int mode)
	{
		return MES_CHKSTATE.END;
	}

	public static void SetMesAbs(CDQMes mes, int x, int y)
	{
		mes.SetAbsWinXY((short)x, (short)y);
	}

	// 上下キーでカーソルを動かす（範囲外の折り返しは呼び出し側）
	public static void dq_input_keyctrl(ref int sel, int min, int max)
	{
		// Both checks run, so up and down pressed in the same frame cancel out. sel may leave the
		// min to max range here.
		if (input.GamePad.Down(PAD_UP)) {
			sel--;
		}
		if (input.GamePad.Down(PAD_DOWN)) {
			sel++;
		}
	}

	public static string GetDQCharacterNameID(int unit_id)
	{
		return lang_func.GetSystemWordPlayerName(unit_id);
	}

	public static int MMSG_SKILLLIST_NO(int unit_id)
	{
		// The skill list message number is the top plus the unit id. With a top of 0, unit 3 gives
		// 3.
		return MMSG_SKILLLIST_TOP + unit_id;
	}
}
