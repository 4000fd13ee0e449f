// Field item command: the state the item menu shares with the map and lists (picked-up list, transfer page, selected item).
public static class fldcmd_item
{
	public static short				_transfer_item_page	= 0;		// 渡す相手のページ
	public static GUID_SUBI			drive_world_map_info;			// 地図を開いた道具
	public static PICKUP_ITEMINFO[]	g_PickUpList		= ItemUtility.DimCreate<PICKUP_ITEMINFO>(396);
	public static int				g_PickUpListNum		= 0;

	// 装備できる道具の一覧（そうび画面）: the member's items of one equip type that he can equip, in his list's order
	public static void set_equip_pickup_list(int unit, int type)
	{
		CPartyItemData pd = dq_main.SaveData.UserData.PartyItemData;
		g_PickUpListNum = 0;
		for (int i = 0; i < CPartyItemData.ITEM_MAX; i++) {
			int item_no = pd.GetItemListNo(unit, i);
			if (item_no <= 0 || user_param.equip_type_convert2(item_no) != type || itemdata.CheckEquipItemChara(item_no, unit) == 0) {
				continue;
			}
			PICKUP_ITEMINFO info = g_PickUpList[g_PickUpListNum++];
			info.item_no	= (short)item_no;
			info.list_pos	= (short)i;
			info.equip		= (short)pd.CheckEquipListNo(unit, i);
			info.num		= 1;
		}
	}

	// 道具選択で今選んでいる道具番号（主キャラ・ページ・カーソルから）
	public static int get_now_selected_itemsel_itemno()
	{
		CUserData ud = dq_main.SaveData.UserData;
		int chara = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_item_main").pos.y;
		int index = normal_cmd.item_page_no * ToolItemListPage.FieldNumPerPage + dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_itemsel").pos.x;
		return ud.PartyItemData.GetItemListNo(ud.GetPartyOrder(chara), index);
	}

	// 道具を渡す時のメッセージ番号。相手の枠に道具があれば交換になる（exchange = 1）
	public static int get_item_exchange_mesno(int src_order, PICKUP_ITEMINFO src_item, int dst_order, int dst_index, ref int exchange)
	{
		CPartyItemData pd = dq_main.SaveData.UserData.PartyItemData;
		exchange = (src_order != dst_order && pd.GetItemListNo(dst_order, dst_index) != 0) ? 1 : 0;
		return 1200;
	}
}
