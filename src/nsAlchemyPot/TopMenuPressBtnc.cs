// Buttons of the alchemy pot top menu.
namespace nsAlchemyPot
{
	public enum TopMenuPressBtnc
	{
		None,
		Recipe,
		Free,
	}
}
