// Marker of a party bag window used by the free alchemy pot.
public interface IUIPartyBagAlchemyPotFree
{
}
