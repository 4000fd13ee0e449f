// Field menu flow of the suspend command: the game is saved to the suspend slot, the one the title offers to resume
// (iTitleUI's interruption), and the menu closes to the title as FieldReturnTitle does (see MenuKeyWaitFlow).
public class FieldSuspend : MenuKeyWaitFlow<FieldSuspend, FieldSuspendStatus>
{
	public override void StartMenu()
	{
		if (SaveCommonProcess.StartSave(eSaveCommonProcess.SuspendSlot, eAutoSaveType.None)) {
			SaveCommonProcess.ReturnTitleScene();
			FieldGUIManager.GUIMenu.StartCloseMenu();
		}
		base.StartMenu();
	}
}
