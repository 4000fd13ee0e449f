// Ids of the events that the field menu drives (begin of the menu, items and spells that start an event).
public class menu_drive_id
{
	public enum eMENU_EV_ID
	{
		MENUEVID_BEGIN,
		MENUEVID_YAMABIKO_HUE,
		MENUEVID_SKILL_SEED,
		MENUEVID_MORI_MEMO,
		MENUEVID_WORLD_MAP,
		MENUEVID_MENU_CLOSE,	// 並び替えでメニューを閉じる (Drive(5))
	}
}
