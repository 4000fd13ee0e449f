// The arena's rank list window at the reception.
public class iRankListWindow : ShopDelayWindow
{
}
