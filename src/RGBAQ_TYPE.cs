// A colour as four bytes, red, green, blue and alpha (the console's RGBAQ).
public class RGBAQ_TYPE
{
	public byte r;
	public byte g;
	public byte b;
	public byte a;
}
