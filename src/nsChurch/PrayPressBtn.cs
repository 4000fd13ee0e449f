// Save slot picked in the church prayer window: the value is the slot index, None when nothing is pressed.
namespace nsChurch
{
	public enum PrayPressBtn
	{
		None = -1,
	}
}
