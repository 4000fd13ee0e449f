// Strategy flow of the virtual pad settings: the field pad is switched to its other size (VirtualPadWindow.VirtualPadSize:
// Large, Small), kept in the save's UI options, as FieldGUIManager steps its button arrangement (see MenuKeyWaitFlow).
public class SettingVirtualPad : MenuKeyWaitFlow<SettingVirtualPad, SettingVirtualPadStatus>
{
	public override void StartMenu()
	{
		bool large = dq_main.SaveData.UiOption.PadSize == (int)VirtualPadWindow.VirtualPadSize.Large;
		FieldGUIManager.Get().SetVirtualPadSize(large ? VirtualPadWindow.VirtualPadSize.Small : VirtualPadWindow.VirtualPadSize.Large);
		base.StartMenu();
	}
}
