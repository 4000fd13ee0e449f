// The party's items: each character's own list (ITEM_MAX slots, some equipped) and the common bag (ふくろ).
using System;

[Serializable]
public class CPartyItemData
{
	public const int CHARA_MAX		= 4;
	public const int ITEM_MAX		= 12;
	public const int HUKURO_MAX		= 11 * 36;
	public const int HUKURO_WHO		= 4;		// DeleteItem: 4 はふくろ
	public const int EQUIP_TYPE_NUM	= 5;		// 武器・よろい・たて・かぶと・アクセサリー
	public const int ITEM_NUM_MAX	= 99;

	public USER_PERSON_ITEM_DATA[][]	item = new USER_PERSON_ITEM_DATA[CHARA_MAX][];
	public int[]						equip_bit = new int[CHARA_MAX];		// 装備中の欄
	public USER_ITEM_DATA[]				hukuro = new USER_ITEM_DATA[HUKURO_MAX];

	public CPartyItemData()
	{
		for (int c = 0; c < CHARA_MAX; c++) {
			item[c] = new USER_PERSON_ITEM_DATA[ITEM_MAX];
			for (int i = 0; i < ITEM_MAX; i++) item[c][i] = new USER_PERSON_ITEM_DATA();
		}
		for (int i = 0; i < HUKURO_MAX; i++) hukuro[i] = new USER_ITEM_DATA();
	}

	public void InitItemList(int cid)
	{
		for (int i = 0; i < ITEM_MAX; i++) item[cid][i].Init();
		equip_bit[cid] = 0;
	}

	public USER_PERSON_ITEM_DATA[] GetItemAdr(int cid)	{ return item[cid]; }
	public USER_ITEM_DATA[] GetItemAdrHukuro()			{ return hukuro; }
	public int GetItemListNo(int cid, int no)			{ return item[cid][no].item_no; }

	// 1: the item at list number no is equipped
	public int CheckEquipListNo(int cid, int no)
	{
		return (equip_bit[cid] >> no) & 1;
	}

	// adds an item to a character's list; 0 when it is full
	public int GetItem(int cid, short item_no)
	{
		for (int i = 0; i < ITEM_MAX; i++) {
			if (item[cid][i].item_no <= 0) {
				item[cid][i].item_no = item_no;
				return 1;
			}
		}
		return 0;
	}

	// adds num of an item to the bag
	public int GetItemHukuro(short item_no, int num)
	{
		int empty = -1;
		for (int i = 0; i < HUKURO_MAX; i++) {
			if (hukuro[i].item_no == item_no) {
				hukuro[i].num = (short)Math.Min(hukuro[i].num + num, ITEM_NUM_MAX);
				return 1;
			}
			if (empty < 0 && hukuro[i].item_no <= 0) empty = i;
		}
		if (empty < 0) return 0;
		hukuro[empty].item_no = item_no;
		hukuro[empty].num = (short)Math.Min(num, ITEM_NUM_MAX);
		return 1;
	}

	// how many more of an item the bag takes: up to ITEM_NUM_MAX in its place, or in a free place (0: none)
	public int GetHukuroSpace(short item_no)
	{
		bool empty = false;
		for (int i = 0; i < HUKURO_MAX; i++) {
			if (hukuro[i].item_no == item_no) return ITEM_NUM_MAX - hukuro[i].num;
			empty = empty || hukuro[i].item_no <= 0;
		}
		return empty ? ITEM_NUM_MAX : 0;
	}

	// takes num of an item from a character (not the equipped ones) or from the bag (who 4)
	public int DeleteItem(int who, int item_no, short num)
	{
		if (who == HUKURO_WHO) {
			for (int i = 0; i < HUKURO_MAX; i++) {
				if (hukuro[i].item_no == item_no) {
					hukuro[i].num -= num;
					if (hukuro[i].num <= 0) hukuro[i].Init();
					return 1;
				}
			}
			return 0;
		}
		int n = num;
		for (int i = 0; i < ITEM_MAX && n > 0; i++) {
			if (item[who][i].item_no == item_no && CheckEquipListNo(who, i) == 0) {
				item[who][i].item_no = 0;
				n--;
			}
		}
		PackItem(who);
		return n == 0 ? 1 : 0;
	}

	public int CountNumChara(int cid)
	{
		int n = 0;
		for (int i = 0; i < ITEM_MAX; i++) {
			if (item[cid][i].item_no > 0) n++;
		}
		return n;
	}

	public int GetItemCount(int cid)
	{
		return CountNumChara(cid);
	}

	public int CountNumItemNo(int cid, int item_no)
	{
		if (cid == HUKURO_WHO) {
			for (int i = 0; i < HUKURO_MAX; i++) {
				if (hukuro[i].item_no == item_no) return hukuro[i].num;
			}
			return 0;
		}
		int n = 0;
		for (int i = 0; i < ITEM_MAX; i++) {
			if (item[cid][i].item_no == item_no) n++;
		}
		return n;
	}

	// closes the empty slots, the equipped marks move with their items
	public void PackItem(int cid)
	{
		int dst = 0;
		int bit = 0;
		for (int i = 0; i < ITEM_MAX; i++) {
			if (item[cid][i].item_no <= 0) continue;
			short no = item[cid][i].item_no;
			if (CheckEquipListNo(cid, i) != 0) bit |= 1 << dst;
			item[cid][i].item_no = 0;
			item[cid][dst].item_no = no;
			dst++;
		}
		equip_bit[cid] = bit;
	}

	// list number of the item equipped as type, -1 for none
	public int SearchNowEquip(int cid, int type)
	{
		for (int i = 0; i < ITEM_MAX; i++) {
			if (CheckEquipListNo(cid, i) != 0 && user_param.equip_type_convert2(item[cid][i].item_no) == type) {
				return i;
			}
		}
		return -1;
	}

	public void GetEquipItemNoList(int cid, int[] list)
	{
		for (int type = 0; type < EQUIP_TYPE_NUM && type < list.Length; type++) {
			int no = SearchNowEquip(cid, type);
			list[type] = no < 0 ? 0 : item[cid][no].item_no;
		}
	}

	// equips the item at list number no in place of the one of its type; 1 when done
	public int EquipItem(int cid, int no)
	{
		int item_no = item[cid][no].item_no;
		int type = user_param.equip_type_convert2(item_no);
		if (item_no <= 0 || type < 0 || itemdata.CheckEquipItemChara(item_no, cid) == 0) {
			return 0;
		}
		RemoveEquipType(cid, type);
		equip_bit[cid] |= 1 << no;
		return 1;
	}

	public int RemoveEquip(int cid, int no)
	{
		if (CheckEquipListNo(cid, no) == 0) return 0;
		equip_bit[cid] &= ~(1 << no);
		return 1;
	}

	public void RemoveEquipType(int cid, int type)
	{
		int no = SearchNowEquip(cid, type);
		if (no >= 0) RemoveEquip(cid, no);
	}
}
