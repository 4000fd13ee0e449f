// Mode of the shop's count window (how many to buy or sell).
namespace nameShop
{
	public enum eIncDecMode
	{
	}
}
