// Item data: the item list (one ITEM_LIST_INFO record per item, read from the item list file) and the item messages,
// with the lookups the menus, shops and battle use (type, equip, actions, price, icon, names and comments).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Both tables load lazily on the first lookup and then stay loaded. When a number is not found,
/// each lookup falls back to a fixed value: 0, -1, false, null, the number itself or empty text.
/// </summary>
public static class itemdata
{
	const string ITEM_LIST_FILE	= "item/itemlist.bin";		// 件数(int32) + レコード
	const string ITEM_MES_FILE	= "item/itemmes.txt";		// 番号<TAB>種類<TAB>説明 の行

	static ITEM_LIST_INFO[]					item_list	= null;
	/// <summary>
	/// Keyed by unique_no, not by list position. If two records share a number, the later record
	/// wins.
	/// </summary>
	static Dictionary<int, ITEM_LIST_INFO>	item_no_tbl	= new Dictionary<int, ITEM_LIST_INFO>();
	static Dictionary<int, ITEM_MESINFO>	item_mes	= null;

	static void LoadItemList()
	{
		if (item_list != null) {
			return;
		}
		// The empty array goes in before reading, so a missing or short file still counts as
		// loaded. Later calls return at once and see zero items instead of retrying.
		item_list = new ITEM_LIST_INFO[0];
		FileBytePtr read = (FileBytePtr)BytePtr.Null;
		int size;
		// A size under 4 means even the leading int32 count does not fit.
		if (!@file.LoadFile2(ITEM_LIST_FILE, ref read, out size) || size < 4) {
			return;
		}
		BytePtr p = (BytePtr)read;
		int num = p.GetInt32();
		item_list = new ITEM_LIST_INFO[num];
		for (int i = 0; i < num; i++) {
			item_list[i] = new ITEM_LIST_INFO();
			item_list[i].Load(ref p);
			item_no_tbl[item_list[i].unique_no] = item_list[i];
		}
	}

	static ITEM_LIST_INFO GetInfo(int item_no)
	{
		LoadItemList();
		ITEM_LIST_INFO info;
		// On a miss TryGetValue leaves info null, and every lookup below checks for that.
		item_no_tbl.TryGetValue(item_no, out info);
		return info;
	}

	public static int GetItemListNum()
	{
		LoadItemList();
		return item_list.Length;
	}

	public static ITEM_LIST_INFO GetItemListInfoIndex(int index)
	{
		LoadItemList();
		if (index < 0 || item_list.Length <= index) {
			return null;
		}
		return item_list[index];
	}

	public static int GetItemType(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.type1 : 0;
	}

	public static int GetWepEquipType(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.type2 : 0;
	}

	// キャラが装備できれば 0 以外
	public static int CheckEquipItemChara(int item_no, int chara_id)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		// The result is the masked bit itself, not 1. For example, chara_id 2 gives 4 when that
		// bit is set.
		return (info != null) ? (info.equip_bit & (1 << chara_id)) : 0;
	}

	// 装備品なら 1
	public static int IsEnableEquipItem(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null && info.equip_bit != 0) ? 1 : 0;
	}

	// sub_bit のビット（1:呪い 4:貴重品 8:大事なもの）
	public static int IsCheckItemBit(int item_no, int bit)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		// bit may combine flags, and the result is the AND. For example, bit 5 on an item whose
		// sub_bit is 4 gives 4.
		return (info != null) ? (info.sub_bit & bit) : 0;
	}

	// 使うとなくなる道具か
	public static bool IsItemSpend(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return info != null && info.enable_spend != 0;
	}

	public static SKILL_INDEX_ID GetItemSkillType(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		// A miss gives the enum value -1.
		return (SKILL_INDEX_ID)((info != null) ? info.skill_type : -1);
	}

	public static short GetActionBattleID(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.action_id : (short)0;
	}

	public static short GetActionNormalID(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.action_id_normal : (short)0;
	}

	public static int GetBtlItemNo(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.battle_item_id : -1;
	}

	// 戦闘のアクション ID から道具番号
	public static int GetItemNoFromActionID(ACTION_LIST_E action_id)
	{
		// Linear scan in file order. The first record whose action_id matches wins, and 0 means
		// none matched.
		LoadItemList();
		for (int i = 0; i < item_list.Length; i++) {
			if (item_list[i].action_id == (int)action_id) {
				return item_list[i].unique_no;
			}
		}
		return 0;
	}

	public static int GetItemIconNo(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		return (info != null) ? info.icon_no : 0;
	}

	public static void GetItemValue(int item_no, out int cost)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		cost = (info != null) ? info.money_buy : 0;
	}

	// 効果値（最大の値とその種類も）
	public static ITEM_EFFECT_VALUE GetItemEffectiveValue(int item_no)
	{
		ITEM_EFFECT_VALUE ev = new ITEM_EFFECT_VALUE();
		ITEM_LIST_INFO info = GetInfo(item_no);
		if (info == null) {
			return ev;
		}
		ev.type = info.type1;
		// Copies ev.value.Length entries, so effective_value must be at least that long. Only a
		// strictly greater value replaces max_vol, so on a tie the lower index keeps max_type.
		for (int i = 0; i < ev.value.Length; i++) {
			ev.value[i] = info.effective_value[i];
			if (ev.max_vol < ev.value[i]) {
				ev.max_vol	= ev.value[i];
				ev.max_type	= i;
			}
		}
		return ev;
	}

	//----------------------------------------------------------------
	// 名前と説明
	//----------------------------------------------------------------
	public static int GetItemNameSystemNo(int item_no)
	{
		ITEM_LIST_INFO info = GetInfo(item_no);
		// On a miss the input number itself is used as the word number.
		return (info != null) ? info.unique_no : item_no;
	}

	public static void GetItemNameString(int item_no, ref string buff, int mode)
	{
		buff = lang_func.GetSystemWordItem(GetItemNameSystemNo(item_no)) ?? string.Empty;
	}

	static void LoadItemMes()
	{
		if (item_mes != null) {
			return;
		}
		item_mes = new Dictionary<int, ITEM_MESINFO>();
		string text = @file.ReadAllText(ITEM_MES_FILE);
		if (text == null) {
			return;
		}
		// CRLF is turned into LF first, so the last column does not keep a trailing carriage
		// return.
		foreach (string line in text.Replace("\r\n", "\n").Split('\n')) {
			string[] col = line.Split('\t');
			// Lines with fewer than three tab-separated columns, blank lines included, are
			// skipped. Columns past the third are ignored.
			if (col.Length < 3) {
				continue;
			}
			ITEM_MESINFO mes = new ITEM_MESINFO();
			mes.item_no	= short.Parse(col[0]);
			mes.type	= sbyte.Parse(col[1]);
			// A literal backslash-n in the file becomes a real newline, which
			// GetItemSubCommentString2 splits on.
			mes.comment	= col[2].Replace("\\n", "\n");
			// A repeated item number overwrites the earlier line.
			item_mes[mes.item_no] = mes;
		}
	}

	public static ITEM_MESINFO GetItemMesInfo(int item_no)
	{
		LoadItemMes();
		ITEM_MESINFO mes;
		// A miss returns a fresh record with an empty comment, so callers can use comment without
		// a null check. That record is not added to the table.
		if (!item_mes.TryGetValue(item_no, out mes)) {
			mes = new ITEM_MESINFO();
			mes.item_no = (short)item_no;
			mes.comment = string.Empty;
		}
		return mes;
	}

	public static void GetItemCommentString(int item_no, ref string buff, int mode)
	{
		buff = GetItemMesInfo(item_no).comment;
	}

	// 説明の２行目（改行の後）
	public static void GetItemSubCommentString2(int item_no, ref string buff)
	{
		string comment = GetItemMesInfo(item_no).comment;
		int idx = comment.IndexOf('\n');
		// Returns everything after the first newline, further lines included. For example,
		// "A\nB\nC" gives "B\nC".
		buff = (idx < 0) ? string.Empty : comment.Substring(idx + 1);
	}

	// 種類の名前（mode 1 は装備の種類）：メッセージ表の flag_mesdata に種類ごとの文があればそれ
	public static void GetItemTypeString(int item_no, ref string buff, int mode)
	{
		ITEM_MESINFO mes = GetItemMesInfo(item_no);
		buff = string.Empty;
		// With no per-kind texts, or a mode past their end, buff stays empty.
		if (mes.flag_mesdata != null && mode < mes.flag_mesdata.Length) {
			buff = mes.flag_mesdata[mode].comment;
		}
	}
}
