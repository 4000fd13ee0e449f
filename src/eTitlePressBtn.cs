// Button pressed on the title screen; the eight top menu buttons are indexed by their values.
public enum eTitlePressBtn
{
	None = -1,
	BeginInterrupt,
	AdventureContinue,
	BeginAutoSavedata,
	VolumeSettings,
	Communication,
	Lincense,
	DQPortal,
	Attention,
	TaptoStart,
}
