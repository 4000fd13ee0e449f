/// <summary>
/// Keeps the settings for drawing one text string (the string, alpha, position, clearance, font
/// mode and flags) behind small setters and getters. Init restores defaults and runs from the
/// constructor, and Copy takes another instance's settings. Draw(string, int, int) chains SetStr,
/// SetPos and Draw, so a string that SetStr rejects leaves the earlier one in place.
/// </summary>
public class CFont {

	private string				strdata; // ※注意※文字列を左から順にMAX128文字確保した領域
	private byte				Alpha;
	private int					x;
	private int					y;
	private int					DrawClearanceW;
	private int					DrawClearanceH;
	private font.FONT_MODE		FontMode;
	private byte				PropTblMode;
	private byte				ScissorFlg;
	private int					ScissorL;
	private int					ScissorR;
	private int					ScissorT;
	private int					ScissorB;
	private bool				KagikakkoFlg;
	private font.ACTIVE_MODE	ActiveMode;

	public CFont()
	{
		Init();
	}

	
	protected void DrawFontFuchi(mgCDrawPrim dprim, font.RECT put, font.RECT get, RGBAQ_TYPE color, int alpha)
	{}


	public void SetActiveMode(font.ACTIVE_MODE mode)
	{
		ActiveMode = mode;
	}

	public font.ACTIVE_MODE GetActiveMode()
	{
		return ActiveMode;
	}

	public void SetKagikakkoFlg(bool f)
	{
		KagikakkoFlg = f;
	}

	public bool GetKagikakkoFlg()
	{
		return KagikakkoFlg;
	}

	// 日本語の全角分の大きさを0としたときのバイト間の距離をセットします
	public void SetKanjiClearance(int clearance)
	{}


	public void SetScissorArea(int l, int r, int t, int b)
	{}

	public void ResetScissorArea()
	{}

	public void DrawDigit(mgCDrawPrim primp, int n, int px, int py)
	{}

	public void CalcDrawWH(string strdata, out int w, out int h)
	{
		w = 0;
		h = 0;
	}

	// 透過度を設定します
	public void SetAlpha(byte alpha)
	{
		Alpha = alpha;
	}

	public byte GetAlpha()
	{
		return Alpha;
	}

	public void SetPos(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public void SetClearance(int w, int h)
	{
		DrawClearanceW = w;
		DrawClearanceH = h;
	}

	public void GetClearance(out int w, out int h)
	{
		w = DrawClearanceW;
		h = DrawClearanceH;
	}

	public void GetDrawSize(out int dw, out int dh)
	{
		// Fixed size, whatever the stored string or font mode.
		dw = 11 * 2;
		dh = 26;
	}

	public void SetFontMode(font.FONT_MODE mode)
	{
		FontMode = mode;
	}

	public font.FONT_MODE GetFontMode()
	{
		return FontMode;
	}

	// プロポーショナルテーブルの指定モードを設定します
	public void SetPropTblMode(byte mode)
	{}

	// 現在のプロポーショナルテーブルの指定モードを取得します
	public byte GetPropTblMode()
	{
		return 0;
	}

	public int GetWidth()
	{
		int w, h;
		// The height that CalcDrawWH also outputs is dropped.
		CalcDrawWH(strdata, out w, out h);
		return w;
	}

	public void SetStr(string in_str)
	{
		// Null, empty or 128-plus-character input returns early (the long case with a message) and
		// keeps the earlier string, so 127 characters is the longest accepted.
		if (string.IsNullOrEmpty(in_str)) {
			return;
		}
		if( 128 <= in_str.Length ) {
			font.myprintf("ERR:文字数が多すぎます。\n");
			return;
		}
		strdata = string.Copy(in_str);
	}

	public void Draw()
	{
	}

	public void Draw(string in_str, int in_x, int in_y)
	{
		SetStr(in_str);
		SetPos(in_x, in_y);
		Draw();
	}

	/// <summary>
	/// Defaults: empty string, alpha 128, position 0,0, clearance 17 by 26, LARGE mode, kagikakko
	/// flag off and NORMAL active mode.
	/// </summary>
	public void Init()
	{
		strdata = string.Empty;
		SetAlpha(128);
		x = y = 0;
		SetClearance(11 + 6, 26);
		SetFontMode(font.FONT_MODE.LARGE);
		SetPropTblMode(0);
		ResetScissorArea();
		SetKagikakkoFlg(false);
		SetActiveMode(font.ACTIVE_MODE.NORMAL);
	}

	public void Copy(CFont src)
	{
		strdata = string.Copy(src.strdata);
		SetAlpha(src.GetAlpha());

		this.x = src.x;
		this.y = src.y;

		int w, h;
		src.GetClearance(out w, out h);
		SetClearance(w, h);

		SetFontMode(src.GetFontMode());
		SetPropTblMode(src.GetPropTblMode());
		// The scissor area is reset here, not copied from src.
		ResetScissorArea();
		SetKagikakkoFlg(src.GetKagikakkoFlg());
		SetActiveMode(src.GetActiveMode());
	}

	public void SetKagikakkoGaijiDrawFlg(int i)
	{}

	/// <summary>
	/// Red sits in the lowest byte and alpha in the highest. Dividing a masked value by its place
	/// value acts as a right shift, so 0x80FF4020 gives r 0x20, g 0x40, b 0xFF and a 0x80.
	/// </summary>
	public RGBAQ_TYPE RgbqFromUint(uint color)
	{
		RGBAQ_TYPE	ret = new RGBAQ_TYPE();

		ret.r = (byte)((color & 0x000000FF) / 0x00000001);
		ret.g = (byte)((color & 0x0000FF00) / 0x00000100);
		ret.b = (byte)((color & 0x00FF0000) / 0x00010000);
		ret.a = (byte)((color & 0xFF000000) / 0x01000000);
		return ret;
	}
}
