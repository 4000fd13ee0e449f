// Font definitions of the message system: font and active modes, control codes, rectangles and the font texture files per language.
using UnityEngine;

public static class font
{
	public enum FONT_MODE
	{
		LARGE,
		SMALL,
	}

	public enum ACTIVE_MODE
	{
		NORMAL,
	}

	// 制御コード（値は外字番号）
	public enum CONTROL
	{
		GAIJI26		= 26,
	}

	// 外字の制御コードを置く私用領域の先頭
	const int GAIJI_CODE_TOP = 0xE000;

	public struct RECT
	{
		public int x;
		public int y;
		public int w;
		public int h;
	}

	public static void myprintf(string str)
	{
		Debug.Log(str);
	}

	// 文字列の後ろに制御コードを付ける
	public static void StrCatControlCode(ref string str, CONTROL code)
	{
		str += (char)(GAIJI_CODE_TOP + (int)code);
	}

	// 0:日本語・アジア 1:ユーロ
	public static int GetFontId()
	{
		switch (lang_func.GetLanguageCode()) {
		case eDQ_LANG_CODE.LANG_USA:
		case eDQ_LANG_CODE.LANG_FRA:
		case eDQ_LANG_CODE.LANG_ITA:
		case eDQ_LANG_CODE.LANG_SPN:
			return 1;
		}
		return 0;
	}

	// フォントテクスチャパック内のファイル名
	public static void GetFontTexturePack(int type, int no, out string name)
	{
		name = "font_tex_" + type + "_" + no + ".tm2";
	}
}
