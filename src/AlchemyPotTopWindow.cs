/// <summary>
/// Top alchemy-pot window that records whether the recipe or the free button was pressed and locks
/// UI input under its class name; Open and Close reset the recorded press to None.
/// </summary>
public class AlchemyPotTopWindow : AlchemyWindowBase
{
	private nsAlchemyPot.TopMenuPressBtnc pressBtn;

	public AlchemyPotTopWindow()
	{
	}

	public void PressRecipeBtn()
	{
		pressBtn = nsAlchemyPot.TopMenuPressBtnc.Recipe;
		UICamera.LockInput(GetType().FullName);
	}

	public void PressFreeBtn()
	{
		pressBtn = nsAlchemyPot.TopMenuPressBtnc.Free;
		UICamera.LockInput(GetType().FullName);
	}

	public bool Open()
	{
		pressBtn = nsAlchemyPot.TopMenuPressBtnc.None;
		return Open(0);
	}

	public bool Close()
	{
		pressBtn = nsAlchemyPot.TopMenuPressBtnc.None;
		return Close(0);
	}

	public nsAlchemyPot.TopMenuPressBtnc PressBtn
	{
		get
		{
			return pressBtn;
		}
	}
}
