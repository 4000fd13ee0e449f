// Preset that savedata.SaveDataCtrl applies to the save data.
public enum SVCTRL_PRESET
{
	BEGIN,
}
