// Party member picked in the church treat list: the value is the party order, None when nothing is pressed.
namespace nsChurch
{
	public enum TreatPressBtn
	{
		None = -1,
	}
}
