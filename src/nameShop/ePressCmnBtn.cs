// Back and close buttons of the shop windows, as bits so a press can be edge-detected.
namespace nameShop
{
	[System.Flags]
	public enum ePressCmnBtn
	{
		None	= 0,
		Back	= 1,
		Close	= 2,
	}
}
