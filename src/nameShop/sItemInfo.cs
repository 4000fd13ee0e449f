#define BUG_FIX_ICON
using nameShop;

namespace nameShop
{
	/// <summary>
	///道具情報
	/// </summary>
	internal static class sItemInfo
	{
		/// <summary>装備しない</summary>
		public const byte NoEquip = 0xFF;

		private static int itemId;

		private static CPartyItemData pPartyItemData;
		private static CUserData pUserMan;

		public static string itemName;
		public static string itemComment;
		public static int buyMoney;
		public static int sellMoney;
		public static int iconNo;
#if BUG_FIX_ICON
		public static string iconName;
#endif
		public static ITEMTYPE itemType;
		public static byte equipType;
		public static EQUIP_ITEM equipItem;
		public static bool IsImportant;
		public static bool IsValuable;
		public static bool IsCurse;

		public static ITEM_EFFECT_VALUE effectValue;

		public static USER_ITEM_DATA[] bagTbl;

		static sItemInfo()
		{
			Init();
		}

		public static void Init()
		{
			pUserMan = dq_main.SaveData.UserData;
			pPartyItemData = pUserMan.PartyItemData;

			itemId = -1;

			bagTbl = pPartyItemData.GetItemAdrHukuro();
		}

		public static void Term()
		{
			pUserMan = null;
			pPartyItemData = null;

			itemId = -1;
			bagTbl = null;
		}


		/// <summary>
		///	道具情報を更新
		/// </summary>
		/// <returns>更新ならtrue  更新なしならfalse </returns>
		public static bool GetInfo(int item_id, bool is_reset = false)
		{
			bool ret;

			if ((item_id != itemId) || is_reset)
			{

				itemId = item_id;

				itemName = MsgUtility.GetNameStringForItem(item_id);
				itemdata.GetItemCommentString(item_id, ref itemComment, 0);

				buyMoney = shop_cmd_func.GetItemShopBuyMoney(item_id);

				sellMoney = shop_cmd_func.GetItemShopSellMoney(item_id, pUserMan.GetSellItemCount(item_id) + 1);
				iconNo = itemdata.GetItemIconNo(item_id);
#if BUG_FIX_ICON
				iconName = ItemUtility.GetIconNameByItemNo((short)itemId);
#endif

				itemType = (ITEMTYPE)itemdata.GetItemType(item_id);
				equipType = (byte)itemdata.GetWepEquipType(item_id);

				IsImportant = (0 != itemdata.IsCheckItemBit(item_id, 8));
				IsValuable	= (0 != itemdata.IsCheckItemBit(item_id, 4));
				IsCurse		= (0 != itemdata.IsCheckItemBit(item_id, 1));

				switch (itemType)
				{
					case ITEMTYPE.ITEMTYPE_WEP:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_WEAPON;
						break;
					case ITEMTYPE.ITEMTYPE_DRESS:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_DRESS;
						break;
					case ITEMTYPE.ITEMTYPE_SHIELD:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_SHIELD;
						break;
					case ITEMTYPE.ITEMTYPE_HEAD:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_HAT;
						break;
					case ITEMTYPE.ITEMTYPE_ACCES:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_ACCES;
						break;
					default:
						equipItem = EQUIP_ITEM.EQUIP_ITEM_NONE;
						break;
				}

				effectValue = itemdata.GetItemEffectiveValue(item_id);

				ret = true;
			}
			else
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		///道具は装備可能か
		/// </summary>
		public static bool IsEquip
		{
			get
			{
				return (itemdata.IsEnableEquipItem(itemId) != 0);
			}
		}

		/// <summary>
		///パーティ全員が持っている個数
		/// </summary>
		public static int GetPartyItemNum(int cid, int item_id = 0)
		{
			if (item_id <= 0)
			{
				item_id = itemId;
			}

			return pPartyItemData.CountNumItemNo(cid, item_id);
		}

		/// <summary>
		///装備できるキャラを判定
		/// </summary>
		public static bool CanPartyEquip(int cid, int item_id = 0)
		{
			return (itemdata.CheckEquipItemChara((item_id > 0) ? item_id : itemId, cid) != 0);
		}


		/// <summary>
		/// キャラが装備しているか判定
		/// </summary>
		public static bool IsPartyEquip(int cid, int item_id = 0)
		{
			int i;
			int[] equip_item_list;

			bool ret = false;

			if (item_id <= 0)
			{
				item_id = itemId;
			}

			equip_item_list = new int[5];

			pPartyItemData.GetEquipItemNoList(cid, equip_item_list);

			for (i = 0; i < equip_item_list.Length; ++i)
			{
				if (equip_item_list[i] == item_id)
				{
					ret = true;
					break;
				}
			}

			return ret;
		}

		public static int Attack
		{
			get { return effectValue.value[0]; }
		}

		public static int Defense
		{
			get { return effectValue.value[1]; }
		}

		public static int Speed
		{
			get { return effectValue.value[2]; }
		}

		public static int Iq
		{
			get { return effectValue.value[3]; }
		}

		/// <summary>
		///指定のキャラのi_typeに装備されてる道具のID
		/// </summary>
		public static int GetPartyEquipItem(int cid, ITEMTYPE item_type)
		{
			int item_id;

			int[] equip_item_list = new int[5];
			pPartyItemData.GetEquipItemNoList(cid, equip_item_list);

			switch (item_type)
			{
				case ITEMTYPE.ITEMTYPE_WEP:
					item_id = equip_item_list[0];
					break;
				case ITEMTYPE.ITEMTYPE_DRESS:
					item_id = equip_item_list[1];
					break;
				case ITEMTYPE.ITEMTYPE_SHIELD:
					item_id = equip_item_list[2];
					break;
				case ITEMTYPE.ITEMTYPE_HEAD:
					item_id = equip_item_list[3];
					break;
				case ITEMTYPE.ITEMTYPE_ACCES:
					item_id = equip_item_list[4];
					break;
				default:
					item_id = -1;
					break;
			}

			return item_id;
		}


		/// <summary>
		///空きがあるか判定
		///上限を超えたら、ダメ
		/// </summary>
		/// <param name="add_num">チェック時の追加個数</param>
		public static bool CanPartyHave(int cid, int item_id, int add_num = 1)
		{
			bool ret = false;

			if (cid == 4)
			{
				//キャラ＝共通所持可能
				ret = true;
			}
			else
			{

				ret = ((pPartyItemData.CountNumChara(cid) + add_num) <= 12);
			}

			return ret;
		}

		public static int GetItemID()
		{
			return itemId;
		}
	}


}//nameShop
