// Next state that the alchemy pot top menu hands back.
namespace nsAlchemyPot
{
	public enum eAlchemyPotUIStatus
	{
		None,
		Close,
		LoadFreeAlchemy,
		LoadRecipeAlchemy,
	}
}
