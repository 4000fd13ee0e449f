// The arena's rank list at the reception: opens the list with the close button and ends when the
// close button is pressed.
public class CtrlRankList
{
	private iBattleLoadReceptionUI mUI;

	public CtrlRankList(iBattleLoadReceptionUI ui)
	{
		mUI = ui;
	}

	public void Init()
	{
		mUI.rankListWindow.Open(0);
		mUI.closeBtn.Open(0);
	}

	// 閉じたら true
	public bool Update()
	{
		if (mUI.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close) {
			mUI.rankListWindow.Close(0);
			mUI.closeBtn.Close(0);
			return true;
		}
		return false;
	}

	public bool CanOpenQuitDialog()
	{
		return !mUI.rankListWindow.IsMove;
	}
}
