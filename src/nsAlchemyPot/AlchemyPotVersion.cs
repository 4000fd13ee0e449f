// Alchemy pot level as kept in the save data (0: not yet had).
namespace nsAlchemyPot
{
	public enum AlchemyPotVersion
	{
		Version1 = 1,
		Version2,
		Version3,
	}
}
