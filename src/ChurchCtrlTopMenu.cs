// Church top menu controller: turns the close button and the top menu presses into the next church state.
public class ChurchCtrlTopMenu
{
	private ChurchUI				pChurchUI;
	private ChurchTopMenuWindow		pTopMenu;
	private FieldCloseButtonWindow	pCloseBtn;

	public ChurchCtrlTopMenu(ChurchUI churchUI, ChurchTopMenuWindow topMenu, FieldCloseButtonWindow closeBtn)
	{
		pChurchUI = churchUI;
		pTopMenu = topMenu;
		pCloseBtn = closeBtn;
	}

	public void InitCommand()
	{
	}

	public eChurchUIStatus UpdateCommand()
	{
		// ×ボタンで教会を出る
		if (pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Close)
		{
			return eChurchUIStatus.InitLeaveChurchMessage;
		}
		return pTopMenu.PressBtn;
	}

	public void TermCommand()
	{
	}
}
