// Back and close buttons of the church windows, as bits so a press can be edge-detected.
namespace nsChurch
{
	[System.Flags]
	public enum PressCmnBtn
	{
		None	= 0,
		Back	= 1,
		Close	= 2,
	}
}
