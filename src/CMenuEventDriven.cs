// Records which event the field menu has driven, so the menu screens can check it.
public class CMenuEventDriven
{
	private menu_drive_id.eMENU_EV_ID drive_id = menu_drive_id.eMENU_EV_ID.MENUEVID_BEGIN;
	private bool is_drive = false;

	// メニューからイベントを起動した
	public void DriveEvent(menu_drive_id.eMENU_EV_ID id)
	{
		drive_id = id;
		is_drive = true;
	}

	// 番号でイベント起動を記録する（sw:falseで取り消す）
	public void Drive(int id, bool sw)
	{
		drive_id = (menu_drive_id.eMENU_EV_ID)id;
		is_drive = sw;
	}

	public bool IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID id)
	{
		return is_drive && drive_id == id;
	}

	// 確認したら起動記録を消す
	public bool IsCheckDriveEvent_3(menu_drive_id.eMENU_EV_ID id)
	{
		bool ret = IsCheckDriveEvent(id);
		if (ret) {
			is_drive = false;
		}
		return ret;
	}
}
