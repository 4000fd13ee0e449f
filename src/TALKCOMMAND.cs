// Commands of the villager talk script.
public enum TALKCOMMAND
{
	SCHARA_STOP,
	SCHARA_MOT,
	SCHARA_VISI_ON,
	SCHARA_VISI_OFF,
}
