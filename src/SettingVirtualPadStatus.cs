// States of the SettingVirtualPad flow.
public enum SettingVirtualPadStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Finish,
	Exit,
}
