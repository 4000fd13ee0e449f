// Tables of the menu parts entered into the parts manager: the field status frame and the battle status control.
public static class menu_parts_tbl
{
	public static eMPTS_UNIQUE_ID[] _menu_parts_fieldsts_table = { eMPTS_UNIQUE_ID.MUID_FLDSTS_MAINFRAME };
	public static eMPTS_UNIQUE_ID[] _menu_parts_btl_status = { eMPTS_UNIQUE_ID.MUID_FRM_BTL_STATUS_CONTROL };
}
