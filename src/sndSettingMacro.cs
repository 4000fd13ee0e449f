// Settings handed to the sound manager at start.
public enum sndSettingMacro
{
	sndSetting_DQ8,
}
