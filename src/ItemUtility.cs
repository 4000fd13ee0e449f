/*
 * Static helpers that connect item UI code to the party's save data and item tables. The icon
 * lookups map an item number to its type and index a fixed table of sprite names. The equip and
 * sorting helpers forward to the user data in dq_main.SaveData. The bag filters scan the 11×36 bag
 * slots, skip empty ones (item_no below 1), and copy or count the rest. DimCreate and DimCopy
 * allocate and fill arrays of item records, and the Debug methods log bag contents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class ItemUtility
{
	/// <summary>
	/// Indexed by the ITEMTYPE value, so each position must match the enum; the eight names cover
	/// indexes 0 to 7.
	/// </summary>
	private static readonly string[] ITEM_ICON_SPRITE_NAME = { "_air", "_iconArms", "_iconArmor", "_iconShield", "_iconHelmet", "_iconAccessory", "_iconYakusou", "_iconImportant"};

    public static string GetIconNameByItemNo(short itemNo)
    {
        ITEMTYPE type = (ITEMTYPE)itemdata.GetItemType(itemNo);
        return GetIconNameByItemType(type);
    }

	public static string GetIconNameByItemType(ITEMTYPE itemType)
	{
		// There is no range check: a type outside 0 to 7 throws IndexOutOfRangeException.
		return ITEM_ICON_SPRITE_NAME[(int)itemType];
	}

    public static string GetIconNameByEffect(ACTION_EFFECT_E actEffType)
    {
        return MagicSpellUtility.GetIconName(actEffType);
    }

    public static string GetEquipIconName()
    {
        return "_iconEquip";
    }

    public static bool IsEquip(int unitId, int itemListIndex)
    {
        CPartyItemData item = dq_main.SaveData.UserData.PartyItemData;
        // The CheckEquipListNo result is read as a flag: any nonzero value means the slot at
        // itemListIndex is equipped by unitId.
        bool ret = (item.CheckEquipListNo(unitId, itemListIndex) != 0);
        return ret;
    }

    public static EQUIPTYPE GetEquipType(int unitId)
    {
        EQUIPTYPE equipType = (EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(unitId);
        return equipType;
    }

    public static int HUKURO_SEIRI_EXE(int hukuroSeiriType)
    {
        int ret = dq_main.SaveData.UserData.SeiriHukuro(hukuroSeiriType);
        return ret;
    }

    /// <summary>
    /// Copies non-empty bag slots into dst, packed from index 0, and records each slot's bag index
    /// in hukuroIdx; with targetType set, only items whose type is listed are kept. dst must
    /// already hold objects, for example from DimCreate, and must be large enough for every match.
    /// E.g. items only in slots 0 and 5 fill dst[0] and dst[1] with hukuroIdx 0 and 5 and return 2.
    /// </summary>
    public static int HUKURO_SHIBORIKOMI_EXE(PARTYBAG_USER_ITEM_DATA[] dst, ITEMTYPE[] targetType = null)
    {
        int num = 0;
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData item = userData.PartyItemData;
        USER_ITEM_DATA[] data = item.GetItemAdrHukuro();

        if (targetType == null)
        {
            // 11 * 36 is the number of bag slots scanned, so data must hold at least that many.
            for (int i = 0; i < 11 * 36; i++)
            {
                if (data[i].item_no < 1)
                {
                    continue;
                }
                data[i].CopyTo(dst[num]);
                dst[num].hukuroIdx = i;
                num++;
            }
        }
        else
        {
            for (int i = 0; i < 11 * 36; i++)
            {
                if (data[i].item_no < 1)
                {
                    continue;
                }
                ITEMTYPE type = (ITEMTYPE)itemdata.GetItemType(data[i].item_no);
                // The break stops at the first matching type, so an item is copied once even if
                // targetType repeats it.
                for (int j = 0; j < targetType.Length; j++)
                {
                    if (targetType[j] == type)
                    {
                        data[i].CopyTo(dst[num]);
                        dst[num].hukuroIdx = i;
                        num++;
                        break;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Zeroes typeNum, then counts the filled bag slots per ITEMTYPE by indexing with the type
    /// value; arrays shorter than 8 are left untouched. E.g. two slots of type 1 and one of type 6
    /// give typeNum[1] = 2 and typeNum[6] = 1.
    /// </summary>
    public static void HUKURO_SHIBORIKOMI_GET_NUM_EXE(ref int[] typeNum)
    {
        if (typeNum.Length < 8)
        {
            // not enough buffer.
            return;
        }
        // clear.
        for (int i = 0; i < typeNum.Length; i++)
        {
            typeNum[i] = 0;
        }

        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData item = userData.PartyItemData;
        USER_ITEM_DATA[] data = item.GetItemAdrHukuro();

        for (int i = 0; i < 11 * 36; i++)
        {
            if (data[i].item_no < 1)
            {
                continue;
            }
            ITEMTYPE type = (ITEMTYPE)itemdata.GetItemType(data[i].item_no);
            typeNum[(int)type]++;
        }
    }

    /// <summary>
    /// Converts the display order playerIndex into a unit id, then fills list with up to
    /// list.Length entries of that unit's items and returns the count.
    /// </summary>
    public static int GetUserItemDataForPass(ref PICKUP_ITEMINFO[] list, int playerIndex, int pickupNum)
    {
        int unitId = GUIUtility.GetUnitIDByOrder(playerIndex);

        int retLength = list.Length;
        CUserData userData = dq_main.SaveData.UserData;
        int num = userData.GetPersonItemInfo(unitId, ref list, retLength);
        return num;
    }

    /// <summary>
    /// Copies min(dst.Length, srcLength) records, one by one, into the existing dst objects and
    /// returns that count; e.g. a dst of 10 and a srcLength of 4 copy 4.
    /// </summary>
    public static int DimCopy(USER_ITEM_DATA[] dst, USER_ITEM_DATA[] src, int srcLength)
    {
        int num = 0;
        int length = dst.Length;
        if (length > srcLength)
        {
            length = srcLength;
        }
        for (int i = 0; i < length; i++)
        {
            src[i].CopyTo(dst[i]);
            num++;
        }
        return num;
    }

    /// <summary>
    /// Creates a new instance for every slot, so later CopyTo calls into this array never meet a
    /// null element.
    /// </summary>
    public static PARTYBAG_USER_ITEM_DATA[] DimCreate(int length)
    {
        PARTYBAG_USER_ITEM_DATA[] ret = new PARTYBAG_USER_ITEM_DATA[length];
        for (int i = 0; i < length; i++)
        {
            ret[i] = new PARTYBAG_USER_ITEM_DATA();
        }
        return ret;
    }

    public static T[] DimCreate<T>(int length) where T : new()
    {
        T[] ret = new T[length];
        for (int i = 0; i < length; i++)
        {
            ret[i] = new T();
        }
        return ret;
    }

    public static void DebugPrintFukuro()
    {
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData item = userData.PartyItemData;
        USER_ITEM_DATA[] data = item.GetItemAdrHukuro();
        for (int i=0; i<data.Length; i++)
        {
            if (data[i].item_no < 1) { continue; }
            // Logs each non-empty bag slot as index:item_no:(num).
            Debug.Log(i + ":" + data[i].item_no + ":(" + data[i].num + ")");
        }
    }

    public static void DebugPrintITEMDATA(USER_ITEM_DATA[] dat)
    {
        for (int i=0; i<dat.Length; i++)
        {
            if (dat[i].item_no < 1) { continue; }
            string itemName = MsgUtility.GetNameStringForItem(dat[i].item_no);
            Debug.Log(i + ":" + itemName + "(" + dat[i].item_no + "):num(" + dat[i].num + ")");
        }
    }
}
