/// <summary>
/// Drives the alchemy pot's top menu: InitCommand opens the top window and slides in the back/close
/// button. UpdateCommand is polled to turn button presses into the next UI status, and TermCommand
/// unlocks input under this type's full name and closes both.
/// </summary>
public class CtrlAlchemyPotTop
{
	private AlchemyPotTopWindow pTopWindow;
	private FieldBackCloseButtonWindow pBackCloseBtn;

	public CtrlAlchemyPotTop(AlchemyPotTopWindow topWindow, FieldBackCloseButtonWindow backCloseBtn)
	{
		this.pTopWindow = topWindow;
		this.pBackCloseBtn = backCloseBtn;
	}

	public void InitCommand()
	{
		this.pTopWindow.Open();
		this.pBackCloseBtn.MoveWindow(true);
	}

	public nsAlchemyPot.eAlchemyPotUIStatus UpdateCommand()
	{
		nsAlchemyPot.eAlchemyPotUIStatus result = nsAlchemyPot.eAlchemyPotUIStatus.None;
		// Close and Back on the field flow take priority over the top window's buttons, and both
		// give Close. Only an entry from the field top menu records where to exit: the field for
		// Close, the top menu for Back.
		if (StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Close)
		{
			if (AlchemyPotUI.GetAlchemyPotUIEntrance() == AlchemyPotUIEntrance.FieldTopMenu)
			{
				AlchemyPotUI.SetAlchemyPotUIExit(AlchemyPotUIExit.Field);
			}
			result = nsAlchemyPot.eAlchemyPotUIStatus.Close;
		}
		else if (StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			if (AlchemyPotUI.GetAlchemyPotUIEntrance() == AlchemyPotUIEntrance.FieldTopMenu)
			{
				AlchemyPotUI.SetAlchemyPotUIExit(AlchemyPotUIExit.FieldTopMenu);
			}
			result = nsAlchemyPot.eAlchemyPotUIStatus.Close;
		}
		else if (this.pTopWindow.PressBtn == nsAlchemyPot.TopMenuPressBtnc.Free)
		{
			result = nsAlchemyPot.eAlchemyPotUIStatus.LoadFreeAlchemy;
		}
		else if (this.pTopWindow.PressBtn == nsAlchemyPot.TopMenuPressBtnc.Recipe)
		{
			result = nsAlchemyPot.eAlchemyPotUIStatus.LoadRecipeAlchemy;
		}
		else
		{
			result = nsAlchemyPot.eAlchemyPotUIStatus.None;
		}
		return result;
	}

	public void TermCommand()
	{
		UICamera.UnlockInput(base.GetType().FullName);
		this.pTopWindow.Close();
		this.pBackCloseBtn.MoveWindow(false);
	}
}
