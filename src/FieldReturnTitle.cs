// Strategy flow of returning to the title: the command asks for the title and the menu closes;
// the menu engine goes to the title once it is closed (see MenuKeyWaitFlow).
public class FieldReturnTitle : MenuKeyWaitFlow<FieldReturnTitle, FieldReturnTitleStatus>
{
	public override void StartMenu()
	{
		SaveCommonProcess.ReturnTitleScene();
		FieldGUIManager.GUIMenu.StartCloseMenu();
		base.StartMenu();
	}
}
