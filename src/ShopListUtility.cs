/*
 * Builds the paged sell-list data, either for one party member's items or for the shared bag. For
 * a member, equipped slots come first as single rows sorted by equip value. Unequipped items with
 * the same number are then merged into one row with a count. The filled ShopListItemOne buffer
 * goes to a ShopSellListPage, whose GetPersonItemData becomes the row source for ListPageData. For
 * the bag, an ItemUtility filter fills the buffer, and a ShopSellBagListPage serves it. Both paths
 * round the row count up to whole pages.
 */
using UnityEngine;


public class ShopListUtility : ListUtility
{
    public ListPageData ApplyItemList( ShopListItemOne[] pDat, int numPerPage, int charIndex)
    {
        //--- バッグのアイテム&装備作成
        int nHykZnsu = 0;
        // charIndex is a display order; it is turned into the unit id that the item data is keyed
        // by.
        int iPartyIdx = GUIUtility.GetUnitIDByOrder(charIndex);
        //--- (武器・装備だけは前にもってくる)

        CPartyItemData pItem = dq_main.SaveData.UserData.PartyItemData;
        nHykZnsu = pItem.GetItemCount(iPartyIdx);
        int i, j, iAlrdyPos, iIdx;

        USER_PERSON_ITEM_DATA[] pPersonItem = pItem.GetItemAdr(iPartyIdx);
        i = 0;
        // Every buffer slot is reset first, so slots past the last row stay empty; pDat must hold
        // at least as many entries as rows are produced.
        for (i = 0; i < pDat.Length; i++)
        {
            pDat[i].Init();
        }

        //--- 武器&装備分投入
        i = 0;
        iAlrdyPos = 0;
        for (i = 0; i < pPersonItem.Length; i++)
        {
            // A nonzero result marks an equipped slot; each one gets its own row with count 1 and
            // is never merged.
            if (pItem.CheckEquipListNo(iPartyIdx, i) != 0)
            {
                //--- ローカル変数用バッファへ保存
                iIdx = pPersonItem[i].item_no;
                //データに書き込み
                pDat[iAlrdyPos].item_no = iIdx;
                pDat[iAlrdyPos].num = 1;
                pDat[iAlrdyPos].equip = (byte)user_param.equip_type_convert2(iIdx);


                //次へ
                iAlrdyPos++;
            }
        }

        // Exchange sort, ascending by equip value: equip values 3, 1, 2 end as 1, 2, 3, and only
        // the first iAlrdyPos rows are touched.
        for (i = 0; i < iAlrdyPos; i++)
        {
            for (j = i + 1; j < iAlrdyPos; j++)
            {
                if (pDat[i].equip > pDat[j].equip)
                {
                    ShopListItemOne TmpOne = pDat[i];
                    pDat[i] = pDat[j];
                    pDat[j] = TmpOne;
                }
            }
        }

        // Unequipped rows are appended right after the equipped block.
        int iPersonItemPos = iAlrdyPos;

        //アイテム投入
        i = 0;
        for (i = 0; i < pPersonItem.Length; i++)
        {
            //--- アイテム系かっ？
            if (pItem.CheckEquipListNo(iPartyIdx, i) == 0)
            {
                //--- ローカル変数用バッファへ保存
                iIdx = pPersonItem[i].item_no;
                if (iIdx > 0)
                {
                    //--- 同じアイテム no はないか？
                    int rt = GetSameItemListPos(iIdx, iAlrdyPos, iPersonItemPos, pDat);

                    if (rt < 0)
                    {
                        //--- 同じものがなければ新規で登録
                        pDat[iPersonItemPos].item_no = iIdx;
                        pDat[iPersonItemPos].num = 1;
                        iPersonItemPos++;
                    }
                    else
                    {
                        //--- 同じものがあればフィールドカウンタをプラスして抜け．
                        pDat[rt].num++;
                        nHykZnsu--;
                    }
                }
            }
        }

        // Ceiling division: 13 rows at 6 per page give 2 + 1 = 3 pages, and 12 rows give exactly
        // 2; numPerPage must be positive.
        int arg0 = nHykZnsu / numPerPage;

        //余っているリストがあったら、ページ++
        int tmpAddPage;
        if ((nHykZnsu % numPerPage) != 0)
        {
            tmpAddPage = 1;
        }
        else
        {
            tmpAddPage = 0;
        }
        int pageNum = arg0 + tmpAddPage;

        //-------
        ListPageData retPage = ListPageData.Create(
            pageNum,
            numPerPage,
            ShopListItemOne.Create);


        // Hands the page data, the getter and the row count to the base SetListPageData, which
        // supplies rows through GetPersonItemData.
        ShopSellListPage retItem = new ShopSellListPage();
        retItem.SetItemData(pDat);
        retItem.SetListPageData(retPage, retItem.GetPersonItemData, nHykZnsu);

        return retPage;
    }

    /// <summary>
    /// Linear search over [st, ed) that returns the first slot holding item_no, or -1 when none
    /// does.
    /// </summary>
    int GetSameItemListPos(int item_no, int st, int ed, ShopListItemOne[] pDat)
    {
        int i;

        int rt = -1;

        for (i = st; i < ed; i++)
        {
            if(pDat[i].item_no == item_no)
            {
                rt = i;
                break;
            }
        }

        return rt;
    }

    public ListPageData ApplyItemListForShopBag(PARTYBAG_USER_ITEM_DATA[] pDat, int numPerPage, ITEMTYPE[] narrowDownType)
    {
        int nHykZnsu = 0;

        //--- お小遣い袋よりアイテム受けっ取りワーク&装備リスト(刻印なのでここで作成する)
        for (int i = 0; i < pDat.Length; i++)
        {
            pDat[i].Init();
        }

        // Only the first entry of narrowDownType is checked, so the array must be non-empty; ALL
        // chooses the unfiltered overload.
        if ((int)narrowDownType[0] != (int)ITEMTYPE.ALL)
        {
            // Both overloads return the number of bag entries written into pDat, which is used as
            // the row count.
            nHykZnsu = ItemUtility.HUKURO_SHIBORIKOMI_EXE(pDat, narrowDownType);
        }
        else
        {
            nHykZnsu = ItemUtility.HUKURO_SHIBORIKOMI_EXE(pDat, null);
        }

        int arg0 = nHykZnsu / numPerPage;

        //余っているリストがあったら、ページ++
        int tmpAddPage;
        if ((nHykZnsu % numPerPage) != 0)
        {
            tmpAddPage = 1;
        }
        else
        {
            tmpAddPage = 0;
        }
        int pageNum = arg0 + tmpAddPage;


        ListPageData retPage = ListPageData.Create(
            pageNum,
            numPerPage,
            ShopListItemOne.Create);

        ShopSellBagListPage retItem = new ShopSellBagListPage();
        retItem.SetItemData(pDat);
        retItem.SetListPageData(retPage, retItem.GetBagItemData, nHykZnsu);

        return retPage;
    }
}
