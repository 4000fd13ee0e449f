// Strategy flow of the virtual pad settings (see MenuKeyWaitFlow).
public class SettingVirtualPad : MenuKeyWaitFlow<SettingVirtualPad, SettingVirtualPadStatus>
{
}
