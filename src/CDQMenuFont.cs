/// <summary>
/// Menu font that on construction initialises the base font with 16×20 clearance and small mode.
/// </summary>
public class CDQMenuFont : CFont
{
	public CDQMenuFont()
	{
		InitFontDQ();
	}

	public void SetPersonStatusFontColor(float hprate)
	{
	}

	public void InitFontDQ()
	{
		Init();
		SetClearance(16, 20);
		SetFontMode(font.FONT_MODE.SMALL);
	}
}
