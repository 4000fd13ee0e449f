// Helper shared by the free alchemy windows: keeps the party bag window they work on.
public class AlchemyPotWindowUtility
{
	public AlchemyPotFreePartyBagWindow Window;
}
