// Marker of a party bag window used by the shop.
public interface IUIPartyBagShop
{
}
