/*
 * Tracks campaign code redemption across the system save and three game save slots. The system
 * save keeps the redeemed codes and their item JSON in parallel arrays. Each slot keeps a used
 * flag per code, at the same index the code has in the system array. LoadSaveData must run first:
 * it caches the system arrays and loads every slot to copy its flags. The flow is to check whether
 * a code or its campaign was already used, store the code and its JSON with SaveGetCode, then call
 * AddItemAndSave. That call parses the JSON, adds the items to one slot's bag, flags the code's
 * index and saves the slot.
 */
using System;
using System.Collections.Generic;

public class CCampaignItem
{
    /// <summary>
    /// GetItemByJson reads n from 0 to this value inclusive, so up to 11 item/num pairs: item/num,
    /// then item1/num1 to item10/num10.
    /// </summary>
    public static readonly int PRESENT_ITEM_MAX = 10; // アイテム配布の最大数

    private string[] mSavedCodes = null; // 引き換えたキャンペーンコード
    private string[] mItemData = null; // セーブデータから取得したアイテムデータ
    /// <summary>
    /// Indexed [slot, code index]; a value of 1 means that slot has already received the code's
    /// items.
    /// </summary>
    private int[,] mUsedCodeIndex = null; // 1:セーブ済み
    private bool[] mIsLoadSuccess = null;

    /// <summary>
    /// キャンペーンコードセーブデータのロード
    /// </summary>
    /// <returns></returns>
    public bool LoadSaveData()
    {
        bool retFlag = true;

        // システム側セーブデータからItemData読込
        mSavedCodes = dq_main.SystemSaveData.PresentCode.Code;
        mItemData = dq_main.SystemSaveData.PresentCode.Id;

        // Sized 3 by 500 and indexed by (int)slot, so Slot01 to Slot03 must cast to 0 through 2.
        mUsedCodeIndex = new int[3, 500];
        mIsLoadSuccess = new bool[3] { false, false, false };

        for (eSaveCommonProcess slot = eSaveCommonProcess.Slot01; (int)slot <= (int)eSaveCommonProcess.Slot03; slot++)
        {
            // A slot that fails to load leaves its flag row at zero and makes the method return
            // false, but the other slots are still read.
            if (dq_main.SaveData.Load(slot, null))
            {
                for (int i = 0; i < 500; i++)
                {
                    mUsedCodeIndex[(int)slot, i] = dq_main.SaveData.UsedPresentCode.Code[i];
                }
                mIsLoadSuccess[(int)slot] = true;
            }
            else
            {
                retFlag = false;
                mIsLoadSuccess[(int)slot] = false;
            }
        }

        return retFlag;
    }

    /// <summary>
    /// ロードの成否を返す
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public bool IsLoadSuccess(int slot)
    {
        // The slot is a raw index into the 3-entry array, valid only after LoadSaveData.
        return mIsLoadSuccess[slot];
    }

    /// <summary>
    /// 使用済みキャンペーンコードの配列Indexを取得します
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <returns></returns>
    int GetUsedCodeIndex(string campaignCode)
    {
        int index = 0;
        // The first matching position is the index shared with mItemData and the per-slot flags;
        // -1 means the code was never stored.
        foreach (string code in mSavedCodes)
        {
            if (code == campaignCode)
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    /// <summary>
    /// キャンペーンコードを使用済かを返す
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <returns></returns>
    public bool IsUsedCode(string campaignCode)
    {
        foreach (string code in mSavedCodes)
        {
            if (code == campaignCode)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 同じキャンペーンのコードを使用済かを返す
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <returns></returns>
    public bool IsUsedCodeCampaign(string campaignCode)
    {
        // キャンペーンIDを判定
        string id = GetCampaignID(campaignCode);
        // Compares only the first four characters: "ABCD1234" and "ABCD9999" count as the same
        // campaign. A code shorter than four characters is compared whole.
        foreach (string code in mSavedCodes)
        {
            string tempCode = GetCampaignID(code);
            if (tempCode == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// キャンペーンコードからキャンペーンIDを取得します
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <returns>キャンペーンID</returns>
    public static string GetCampaignID(string campaignCode)
    {
        if (campaignCode == null)
            return string.Empty;
        return campaignCode.Length < 4 ? campaignCode : campaignCode.Substring(0, 4);
    }

    /// <summary>
    /// 取得済みのキャンペーンコードのアイテムを返す
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <param name="item_json"></param>
    /// <returns></returns>
    public bool GetItemByUsedCode(string campaignCode, ref string item_json)
    {
        int index = GetUsedCodeIndex(campaignCode);
        // The index is also checked against mItemData, because the code and item arrays are read
        // separately.
        if((index < mItemData.Length) && (index != -1))
        {
            item_json = mItemData[index];
            return true;
        }
        return false;
    }

    /// <summary>
    /// セーブ済みかどうか返す
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="campaignCode"></param>
    /// <returns></returns>
    public bool IsUsedCodeSave(int slot, string campaignCode)
    {
        int index = GetUsedCodeIndex(campaignCode);
        // The -1 check keeps an unknown code from indexing the flag array.
        if ((index != -1) && (mUsedCodeIndex[slot, index] == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// システムセーブデータにコードとアイテム情報を保存します
    /// </summary>
    /// <param name="campaignCode"></param>
    /// <param name="json_item"></param>
    /// <returns></returns>
    public bool SaveGetCode(string campaignCode, string json_item)
    {
        // Returns the result of the system save write.
        dq_main.SystemSaveData.PresentCode.Set(campaignCode, json_item);
        if (dq_main.SystemSaveData.Save())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// セーブデータに配布アイテムを追加して戻ります
    /// </summary>
    /// <param name="json_item"></param>
    /// <param name="slot"></param>
    /// <param name="campaignCode"></param>
    /// <returns></returns>
    public bool AddItemAndSave(string json_item, eSaveCommonProcess slot, string campaignCode)
    {
        //--- item配布
        int[] items, nums;
        // The JSON is parsed before the slot loads, so malformed data throws before any save is
        // touched.
        int num = GetItemByJson(json_item, out items, out nums);

        if (dq_main.SaveData.Load(slot, null))
        {
            // アイテムを付与する
            for (int n = 0; n < num; n++)
            {
                // Each entry marks the item as obtained and adds nums[n] of it to the bag.
                dq_main.SaveData.UserData.SetBitGotItem(items[n], 1);
                dq_main.SaveData.UserData.PartyItemData.GetItemHukuro((short)items[n], nums[n]);
            }

            // 使用済みキャンペーンコードを設定
            int index = GetUsedCodeIndex(campaignCode);
            if (index != -1)
            {
                dq_main.SaveData.UsedPresentCode.Set(index);
            }
            if (dq_main.SaveData.Save(slot, null))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// json形式のアイテムデータからアイテムidと個数を取得します。
    /// </summary>
    /// <param name="json_item"></param>
    /// <param name="items"></param>
    /// <param name="nums"></param>
    /// <returns>個数</returns>
    public int GetItemByJson(string json_item, out int[] items, out int[] nums)
    {
        FakeJSON json;
        try
        {
            json = FakeJSON.Parse(json_item);
        }
        catch (System.FormatException ex)
        {
            UnityEngine.Debug.Log(ex);
            throw ex;
        }

        List<int> listItems = new List<int>();
        List<int> listNums = new List<int>();

        int num = 0;
        // Pairs missing either key are skipped, so gaps are allowed: item and item3 give 2 items.
        // A non-numeric value throws in int.Parse.
        for (int n = 0; n <= PRESENT_ITEM_MAX; n++)
        {
            string item;
            string itemNum;
            if (n == 0)
            {
                item = json.GetValue("item");
                itemNum = json.GetValue("num");
            }
            else
            {
                item = json.GetValue("item" + n);
                itemNum = json.GetValue("num" + n);
            }

            if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(itemNum))
            {
                int itemIdx = int.Parse(item);
                int itemNumI = int.Parse(itemNum);

                listItems.Add(itemIdx);
                listNums.Add(itemNumI);
                num++;
                UnityEngine.Debug.Log("item" + n + " : " + itemIdx + " num" + n + " : " + itemNumI);
            }
        }

        items = listItems.ToArray();
        nums = listNums.ToArray();

        // The returned count always equals the length of both arrays.
        return num;
    }
}
