// Inner part of the free alchemy party bag window: the shop bag's enable, dim and cursor-blink helpers, plus switching the list's flick area.
public class PartyBagAlchemyPotFreeInner : PartyBagShopInner
{
	private AlchemyPotWindowUtility		windowUtility;
	private NGUICircularListManager		listManager;

	public PartyBagAlchemyPotFreeInner(
		AlchemyPotFreePartyBagWindow window,
		AlchemyPotWindowUtility utility,
		NGUICircularListManager cirMan,
		UIAreaItemPanelUtility areUtil)
		: base(window, window.windowPrefabTag, cirMan, areUtil)
	{
		windowUtility = utility;
		listManager = cirMan;
	}

	// リストのフリック（ドラッグ）の当たりを入れる／切る
	public void SetListFlickAreaEnable(bool enb)
	{
		EnableObjectCollider(listManager.gameObject, enb);
	}
}
