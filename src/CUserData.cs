// The party in the save data: each member's status, who is in the party and in what order,
// tactics, items, money and the shop's sold counts.
using System;
using System.Collections.Generic;

[Serializable]
public class CUserData : CppClass
{
	public enum CHARATYPE
	{
		HERO,
		CHARA1,
		CHARA2,
		CHARA3,
		MAX,		// ふくろ
	}

	public enum eGETPARTYLINEMODE
	{
		GETPARTYLINE_NORMAL,
	}

	public enum PTLINE
	{
		PTLINE_INIT,
	}

	// what one level up added
	public class LEVELUP_INFO
	{
		public int		level;
		public int[]	hpmp = new int[2];		// 最大HP, 最大MP
		public int[]	param = new int[4];		// ちから, すばやさ, みのまもり, かしこさ
	}

	public const int CHARA_MAX		= (int)CHARATYPE.MAX;
	public const int ITEM_KIND_MAX	= 512;

	public DQ_PERSON_STATUS_PARAM[]	unit_param = new DQ_PERSON_STATUS_PARAM[CHARA_MAX];
	public string[]					name = new string[CHARA_MAX];
	public bool[]					join = new bool[CHARA_MAX];
	public int[]					party_line = new int[CHARA_MAX];	// 並び順のユニットID (-1:なし)
	public int[]					tactics = new int[CHARA_MAX];
	public CPartyItemData			PartyItemData = new CPartyItemData();
	public int						Money;
	public int						BankMoney;
	public short[]					sell_count = new short[ITEM_KIND_MAX];
	public CPersistItem				PersistItem = new CPersistItem();	// 効果の続くアイテム
	public string					ShipBlock;							// 船を置いたブロック
	public UnityEngine.Vector3		ShipPosition;						// 船の位置
	public byte[]					got_item = new byte[ITEM_KIND_MAX];	// 一度でも手に入れたアイテム

	/// <summary>
	/// Builds a status block and an empty name for each of the four members, then empties the party
	/// line and tactics, so a new save starts with no one joined.
	/// </summary>
	public CUserData()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			unit_param[i] = new DQ_PERSON_STATUS_PARAM();
			unit_param[i].Initialize();
			name[i] = string.Empty;
		}
		InitJoinParyChara(PTLINE.PTLINE_INIT);
	}

	public DQ_PERSON_STATUS_PARAM GetUnitParamCharaID(int unit_id)
	{
		// Returns null instead of throwing for an empty party slot (-1) or the bag's id
		// (CHARA_MAX), which lets GetUnitParamOrderID pass through an empty place.
		if (unit_id < 0 || CHARA_MAX <= unit_id) return null;
		return unit_param[unit_id];
	}

	public DQ_PERSON_STATUS_PARAM GetUnitParamOrderID(int order)
	{
		return GetUnitParamCharaID(GetPartyOrder(order));
	}

	public string GetName(int unit_id)
	{
		return name[unit_id];
	}

	// 主人公の名前（名前入力で決めたもの）
	public string PlayerName
	{
		get { return name[(int)CHARATYPE.HERO]; }
		set { name[(int)CHARATYPE.HERO] = value; }
	}

	// ---- party
	public void InitJoinParyChara(PTLINE mode)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			join[i] = false;
			party_line[i] = -1;
			tactics[i] = (int)PLAYER_AI_TYPE.NULL;
		}
	}

	public void JoinPartyChara(int unit_id)
	{
		// A member already joined keeps his place; otherwise he takes the first empty (-1) place,
		// which is the end of the line while CheckPartyLine keeps the empties packed behind.
		if (join[unit_id]) return;
		join[unit_id] = true;
		for (int i = 0; i < CHARA_MAX; i++) {
			if (party_line[i] < 0) {
				party_line[i] = unit_id;
				break;
			}
		}
	}

	public void LeavePartyChara(int unit_id)
	{
		join[unit_id] = false;
		CheckPartyLine();
	}

	public bool CheckCharaNowParty(int unit_id)
	{
		return 0 <= unit_id && unit_id < CHARA_MAX && join[unit_id];
	}

	// drops members who left and closes the gaps
	public void CheckPartyLine()
	{
		// Compacts in place: ids are copied forward only when their member is still joined, and -1
		// entries fail CheckCharaNowParty, so they drop out too. Example: line {0,2,1,-1} after
		// member 2 leaves becomes {0,1,-1,-1}.
		int n = 0;
		for (int i = 0; i < CHARA_MAX; i++) {
			int id = party_line[i];
			if (CheckCharaNowParty(id)) party_line[n++] = id;
		}
		for (; n < CHARA_MAX; n++) party_line[n] = -1;
	}

	public void SetPartyLine_New(int[] line)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			// A shorter line is padded with -1. CheckPartyLine then removes any id whose member is
			// not joined, so this only orders members and never adds any.
			party_line[i] = i < line.Length ? line[i] : -1;
		}
		CheckPartyLine();
	}

	public int GetNowPartyLine(int[] line, eGETPARTYLINEMODE mode)
	{
		// Places past CHARA_MAX in the caller's array get -1. The count covers only filled places,
		// so it is the party's size when line has at least CHARA_MAX entries.
		int n = 0;
		for (int i = 0; i < line.Length; i++) {
			line[i] = i < CHARA_MAX ? party_line[i] : -1;
			if (line[i] >= 0) n++;
		}
		return n;
	}

	// unit id at a place of the party line
	public int GetPartyOrder(int order)
	{
		if (order < 0 || CHARA_MAX <= order) return -1;
		return party_line[order];
	}

	// place of a unit in the party line
	public int GetPartyOrderUnitID(int unit_id)
	{
		// Gives -1 when the unit is not in the line.
		return Array.IndexOf(party_line, unit_id);
	}

	public int GetTactics(int unit_id)				{ return (0 <= unit_id && unit_id < CHARA_MAX) ? tactics[unit_id] : (int)PLAYER_AI_TYPE.NULL; }	// an empty party slot (-1): none
	public void SetTactics(int unit_id, int type)	{ tactics[unit_id] = type; }

	// ---- status
	public int GetLevel(int unit_id, int mode)
	{
		return unit_param[unit_id].GetLevel();
	}

	public int GetHp(int unit_id, GETUSER_PARAM type)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		// Any type but GETUSER_PARAM_MAX gives the current value.
		return type == GETUSER_PARAM.GETUSER_PARAM_MAX ? p.hp_max : p.hp;
	}

	public int GetMp(int unit_id, GETUSER_PARAM type)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		return type == GETUSER_PARAM.GETUSER_PARAM_MAX ? p.mp_max : p.mp;
	}

	public int GetHpMax(int unit_id)	{ return unit_param[unit_id].hp_max; }
	public int GetMpMax(int unit_id)	{ return unit_param[unit_id].mp_max; }

	// HP of the member at a place of the party line
	public int GetHpNowEasy(int order)
	{
		int unit_id = GetPartyOrder(order);
		return unit_id < 0 ? 0 : unit_param[unit_id].hp;
	}

	// HP left in percent
	public int CheckHpRate(int unit_id)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		// Integer division rounds down: hp 37 of 120 gives 3700 / 120 = 30. A zero max gives 0
		// rather than dividing by zero.
		return p.hp_max <= 0 ? 0 : p.hp * 100 / p.hp_max;
	}

	public void AddHp(int unit_id, int add)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		// Clamped to 0..hp_max, so a large heal stops at the max and damage stops at 0.
		p.hp = Math.Max(0, Math.Min(p.hp + add, p.hp_max));
	}

	public void AddMp(int unit_id, int add)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		p.mp = Math.Max(0, Math.Min(p.mp + add, p.mp_max));
	}

	public void AddExp(int unit_id, int add)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		// A negative add that would take experience below zero leaves it at 0.
		p.exp = (uint)Math.Max(0L, p.exp + add);
	}

	// raises the level while the experience reaches the next one; info gets what each level added
	public void LevelUp(int unit_id, List<LEVELUP_INFO> info)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		// One pass per level gained, so a big experience gain can add several levels in one call.
		// It stops at 99 or when exp falls short of the next level's requirement for the current
		// level.
		while (p.level < 99 && p.exp >= (uint)player_grow.GetNextExp(unit_id, p.level)) {
			LEVELUP_INFO up = new LEVELUP_INFO();
			up.level = p.level + 1;
			// Each gain is the growth table's value at the new level minus the value at the old
			// one. Table index 0 is max HP, 1 is max MP and 2..5 are the four parameters.
			up.hpmp[0] = player_grow.GetUserBaseParam(unit_id, up.level, (_BASE_USERPARAM)0) - player_grow.GetUserBaseParam(unit_id, p.level, (_BASE_USERPARAM)0);
			up.hpmp[1] = player_grow.GetUserBaseParam(unit_id, up.level, (_BASE_USERPARAM)1) - player_grow.GetUserBaseParam(unit_id, p.level, (_BASE_USERPARAM)1);
			for (int i = 0; i < 4; i++) {
				up.param[i] = player_grow.GetUserBaseParam(unit_id, up.level, (_BASE_USERPARAM)(i + 2)) - player_grow.GetUserBaseParam(unit_id, p.level, (_BASE_USERPARAM)(i + 2));
				p.SetCharaParam(i, p.st_param[i] + up.param[i]);
			}
			p.SetHpMax(p.hp_max + up.hpmp[0]);
			p.SetMpMax(p.mp_max + up.hpmp[1]);
			p.level = up.level;
			if (info != null) info.Add(up);
		}
	}

	// kind 0..3: ちから, すばやさ, みのまもり, かしこさ
	public int GetCharaParamOne(int unit_id, int kind, int mode, int equip)
	{
		return unit_param[unit_id].st_param[kind];
	}

	// max HP and MP as grown, without what the battle adds
	public int GetHpMaxOrg(int unit_id)	{ return unit_param[unit_id].hp_max; }
	public int GetMpMaxOrg(int unit_id)	{ return unit_param[unit_id].mp_max; }

	// data[0..4]: ちから, すばやさ, みのまもり, かしこさ, うん; mode 1 adds the equipped items' values
	public void GetCharaParam(int unit_id, int[] data, int mode, int equip)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		for (int i = 0; i < DQ_PERSON_STATUS_PARAM.CHARA_PARAM_NUM; i++) data[i] = p.st_param[i];
		data[4] = p.luck;
		if (mode == 0) return;
		int[] list = new int[CPartyItemData.EQUIP_TYPE_NUM];
		PartyItemData.GetEquipItemNoList(unit_id, list);
		foreach (int item_no in list) {
			if (item_no <= 0) continue;
			ITEM_EFFECT_VALUE ev = itemdata.GetItemEffectiveValue(item_no);
			for (int i = 0; i < DQ_PERSON_STATUS_PARAM.CHARA_PARAM_NUM; i++) data[i] += ev.value[i];
		}
	}

	// skill bits (btl_chrinfo.SKILL_BIT) that the points in the skill line give: the passive entries
	// (no action) of parameter type 0 carry a bit number; list, when given, gets the learned entries
	public void GetCharaParamSkill(int unit_id, SKILL_INDEX_ID skill, LEARN_SKILL_INFO[] list, ref int ret)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		for (int line = 0; line < DQ_PERSON_STATUS_PARAM.SKILL_PARAM_NUM; line++) {
			if (player_grow.get_personal_skill_id(unit_id, line) != skill) continue;
			// The caller's list, when given, must have room for what GetLearningSkill writes.
			// Otherwise a 128-entry scratch array is used and then dropped.
			LEARN_SKILL_INFO[] learn = list ?? new LEARN_SKILL_INFO[128];
			int num = player_grow.GetLearningSkill(unit_id, skill, p.skill_param[line], p.level, learn, 0);
			for (int i = 0; i < num; i++) {
				// Bits are ORed into ret without clearing it first, so the caller must start it at
				// 0 or the bits it already holds are kept. Only the first skill line that matches
				// skill is read.
				if (learn[i].action_id <= 0 && learn[i].para_type == 0) ret |= 1 << learn[i].para_val;
			}
			return;
		}
	}

	// growth: add_val comes back as what was really added (a parameter stops at 999)
	static int GrowUp(int now, ref int add_val)
	{
		// The result is clamped to 0..999 and add_val is rewritten to the real change. Example:
		// now 995, add 10 gives 999 and add_val 4; now 5, add -10 gives 0 and add_val -5.
		int next = Math.Max(0, Math.Min(now + add_val, 999));
		add_val = next - now;
		return next;
	}

	public void GrowUpHpMax(int unit_id, ref int add_val, bool with_hp)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		p.hp_max = GrowUp(p.hp_max, ref add_val);
		// Current HP moves by the clamped amount, not by the amount asked for.
		if (with_hp) p.hp += add_val;
	}

	public void GrowUpMpMax(int unit_id, ref int add_val, bool with_mp)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		p.mp_max = GrowUp(p.mp_max, ref add_val);
		if (with_mp) p.mp += add_val;
	}

	public void GrowUpPower(int unit_id, ref int add_val)	{ GrowUpParam(unit_id, 0, ref add_val); }
	public void GrowUpSpeed(int unit_id, ref int add_val)	{ GrowUpParam(unit_id, 1, ref add_val); }
	public void GrowUpMamori(int unit_id, ref int add_val)	{ GrowUpParam(unit_id, 2, ref add_val); }
	public void GrowUpWisdom(int unit_id, ref int add_val)	{ GrowUpParam(unit_id, 3, ref add_val); }

	public void GrowUpLuck(int unit_id, ref int add_val)
	{
		unit_param[unit_id].luck = GrowUp(unit_param[unit_id].luck, ref add_val);
	}

	void GrowUpParam(int unit_id, int kind, ref int add_val)
	{
		DQ_PERSON_STATUS_PARAM p = unit_param[unit_id];
		p.SetCharaParam(kind, GrowUp(p.st_param[kind], ref add_val));
	}

	public int GetUseMp(int unit_id, int use_mp, int mode, int now_mp)
	{
		return use_mp;
	}

	public int IsLearningSpell(int unit_id, uint bit)
	{
		return (unit_param[unit_id].magic_bit & bit) != 0 ? 1 : 0;
	}

	public long CheckStatusInfo(int unit_id, long mask)
	{
		return unit_param[unit_id].CheckStatusInfo(mask);
	}

	// on 0 clears the bits of mask, else sets them
	public void SetStatusInfo(int unit_id, long mask, int on)
	{
		if (on != 0) {
			unit_param[unit_id].status_info |= mask;
		} else {
			unit_param[unit_id].status_info &= ~mask;
		}
	}

	// ---- items and equipment
	public int GetItem(int unit_id, short item_no, int num)
	{
		int got = 0;
		// The bag (CHARATYPE.MAX) takes all num in one call or none. A member takes one at a time
		// until a call fails: asking for 3 with room for 2 returns 2.
		if (unit_id == (int)CHARATYPE.MAX) {
			return PartyItemData.GetItemHukuro(item_no, num) != 0 ? num : 0;
		}
		while (got < num && PartyItemData.GetItem(unit_id, item_no) != 0) got++;
		return got;
	}

	// who takes a found item: on mode 1 the first member with room in his list, else (or with no
	// room) the bag (CPartyItemData.HUKURO_WHO)
	public int CheckItemBagSpace(int item_no, int mode)
	{
		if (mode == 1) {
			// Members are tried in order 0, 1, 2 and so on; the first one whose list is not full
			// wins.
			for (int i = 0; i < CPartyItemData.CHARA_MAX; i++) {
				if (PartyItemData.CountNumChara(i) < CPartyItemData.ITEM_MAX) return i;
			}
		}
		return CPartyItemData.HUKURO_WHO;
	}

	public void DeleteItem(int item_no, int num)
	{
		PartyItemData.DeleteItem(CPartyItemData.HUKURO_WHO, (short)item_no, (short)num);
	}

	public void DeleteItem(int who, int item_no, int num)
	{
		PartyItemData.DeleteItem(who, (short)item_no, (short)num);
	}

	// ふくろの整理：種類順(HUKURO_SEIRI_CATEGORY)か名前順(HUKURO_SEIRI_NAME)に並べ、空きを後ろに詰める。並んだ種類の数を返す
	public int SeiriHukuro(int type)
	{
		USER_ITEM_DATA[] hukuro = PartyItemData.GetItemAdrHukuro();
		List<USER_ITEM_DATA> list = new List<USER_ITEM_DATA>();
		// Empty entries (no item number or a zero count) are left out. The list holds its own
		// copies, so writing the sorted order back into hukuro in place cannot change entries not
		// yet written back.
		foreach (USER_ITEM_DATA d in hukuro) {
			if (d.item_no > 0 && d.num > 0) {
				USER_ITEM_DATA c = new USER_ITEM_DATA();
				c.item_no = d.item_no;
				c.num = d.num;
				list.Add(c);
			}
		}
		Comparison<USER_ITEM_DATA> cmp;
		if (type == (int)HUKURO_SEIRI.HUKURO_SEIRI_NAME) {
			cmp = (a, b) => {
				string na = string.Empty, nb = string.Empty;
				itemdata.GetItemNameString(a.item_no, ref na, 0);
				itemdata.GetItemNameString(b.item_no, ref nb, 0);
				int r = string.CompareOrdinal(na, nb);
				// Equal names, and in the other order equal types, fall back to the item number,
				// so the order is the same on every run.
				return (r != 0) ? r : a.item_no - b.item_no;
			};
		} else {
			cmp = (a, b) => {
				int r = itemdata.GetItemType(a.item_no) - itemdata.GetItemType(b.item_no);
				return (r != 0) ? r : a.item_no - b.item_no;
			};
		}
		list.Sort(cmp);
		// Places after the sorted entries are zeroed, which moves every gap to the end of the bag.
		for (int i = 0; i < hukuro.Length; i++) {
			hukuro[i].item_no = (i < list.Count) ? list[i].item_no : (short)0;
			hukuro[i].num = (i < list.Count) ? list[i].num : (short)0;
		}
		return list.Count;
	}

	public int CountNumItemNo(int unit_id, int item_no)
	{
		return PartyItemData.CountNumItemNo(unit_id, item_no);
	}

	// how many of an item the party has, members and bag
	public int IsHaveItem(int item_no)
	{
		int n = PartyItemData.CountNumItemNo(CPartyItemData.HUKURO_WHO, item_no);
		// Adds the bag and each of the four members' lists, giving a total across the party.
		for (int i = 0; i < CHARA_MAX; i++) n += PartyItemData.CountNumItemNo(i, item_no);
		return n;
	}

	public void SetBitGotItem(int item_no, int on)
	{
		// on is stored as its byte value, so 0 clears the entry and any other value marks it.
		got_item[item_no] = (byte)on;
	}

	public int CountNumChara(int cid)
	{
		if (cid == (int)CHARATYPE.MAX) {
			int n = 0;
			// For the bag this counts filled places, not how many items are stacked in them.
			foreach (USER_ITEM_DATA d in PartyItemData.GetItemAdrHukuro()) {
				if (d.item_no > 0) n++;
			}
			return n;
		}
		return PartyItemData.CountNumChara(cid);
	}

	public int CheckEquipListNo(int unit_id, int no)
	{
		return PartyItemData.CheckEquipListNo(unit_id, no);
	}

	// 1: item_no is one of the member's equipped items
	public int CheckNowEquip(int unit_id, int item_no)
	{
		int[] list = new int[CPartyItemData.EQUIP_TYPE_NUM];
		PartyItemData.GetEquipItemNoList(unit_id, list);
		return Array.IndexOf(list, item_no) >= 0 ? 1 : 0;
	}

	public int GetNowEquipNo(int unit_id, int type)
	{
		// SearchNowEquip gives a place in the member's list (negative: nothing equipped of that
		// type). That place is turned into the item number at it, with 0 meaning none.
		int no = PartyItemData.SearchNowEquip(unit_id, type);
		return no < 0 ? 0 : PartyItemData.GetItemListNo(unit_id, no);
	}

	public void RemoveEquipType(int unit_id, int type)
	{
		PartyItemData.RemoveEquipType(unit_id, type);
	}

	// kind of the weapon held
	public int CheckSwordType(int unit_id)
	{
		// Equip type 0 is the slot read here and in BtlActionRange; its item number, or 0 when
		// empty, goes to the item tables.
		return itemdata.GetWepEquipType(GetNowEquipNo(unit_id, 0));
	}

	// reach of the weapon held (defbtlitem_param.WEPITEM_MUTI_RANGE_)
	public int BtlActionRange(int unit_id)
	{
		return btlitemdata.getItemBattleRange(GetNowEquipNo(unit_id, 0));
	}

	// the member's items for the pickup lists; returns how many
	public int GetPersonItemInfo(int unit_id, ref PICKUP_ITEMINFO[] list, int len)
	{
		USER_PERSON_ITEM_DATA[] items = PartyItemData.GetItemAdr(unit_id);
		int n = 0;
		// Empty places are skipped. list_pos keeps the real place in the member's list, and num is
		// always 1 because each place there holds one item. At most len entries are written, and
		// list must already have that many.
		for (int i = 0; i < items.Length && n < len; i++) {
			if (items[i].item_no <= 0) continue;
			list[n].item_no = items[i].item_no;
			list[n].list_pos = (short)i;
			list[n].equip = (short)PartyItemData.CheckEquipListNo(unit_id, i);
			list[n].num = 1;
			n++;
		}
		return n;
	}

	// ---- shop
	public int GetSellItemCount(int item_no)
	{
		return sell_count[item_no];
	}

	public void AddSellItemCount(int item_no, int num)
	{
		// Stops at short.MaxValue (32767) so the stored count cannot wrap to a negative number.
		sell_count[item_no] = (short)Math.Min(sell_count[item_no] + num, short.MaxValue);
	}
}
