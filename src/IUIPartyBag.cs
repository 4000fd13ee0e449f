// Marker of a window that shows the party bag.
public interface IUIPartyBag
{
}
