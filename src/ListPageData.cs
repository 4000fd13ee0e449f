/*
 * Keeps the pages of a paged item list, each a ListPageOne built with dataNumPerPage entries and
 * an optional per-entry factory. Instances must come from Create, because the public constructor
 * leaves pageList and the page factory null, and AddPage, RemovePage and GetPage need them.
 * totalPageNum is kept by hand alongside pageList and must change with every add or remove.
 */
using UnityEngine;
using System.Collections.Generic;


public class ListPageData
{
	public nameShop.sItemSet[] setItemTbl;
	public bool noItem;
    private List<ListPageOne> pageList;
    public int totalPageNum { get; private set; }
	public int dataNumPerPage { get; private set; }
    private CreateNewPage createNewPageFunc;
    private ListPageOne.CreateNewData createNewDataFunc;
    public int totalValidDataNum;

    private delegate ListPageOne CreateNewPage();

    public ListPageData()
    {
		noItem = false;
		// setItemTbl is sized to 12 here; nothing else in this class reads or writes it or noItem.
		setItemTbl = new nameShop.sItemSet[12];
    }

    /// <summary>
    /// ページデータインスタンス生成
    /// </summary>
    /// <param name="pageNum">ページ数</param>
    /// <param name="dataPerPage">ページ毎データ数</param>
    /// <param name="dataFunc">データ生成関数</param>
    /// <returns></returns>
    public static ListPageData Create(int pageNum, int dataPerPage, ListPageOne.CreateNewData dataFunc = null)
    {
        ListPageData listData = new ListPageData();

        listData.pageList = new List<ListPageOne>();
        listData.totalPageNum = 0;
        listData.dataNumPerPage = dataPerPage;
        // The factory is bound to this instance, so new pages use its dataNumPerPage and
        // createNewDataFunc.
        listData.createNewPageFunc = listData.CreateNewPageDefault;
        listData.createNewDataFunc = dataFunc;
        
        for (int i = 0; i < pageNum; i++)
        {
            listData.AddPage();
        }

        return listData;
    }

    /// <summary>
    /// ページを追加
    /// </summary>
    public void AddPage()
    {
        pageList.Add(createNewPageFunc());
        this.totalPageNum++;
    }

    /// <summary>
    /// ページを削除
    /// </summary>
    /// <param name="pageIndex"></param>
    public void RemovePage(int pageIndex)
    {
        // RemoveAt throws for an out-of-range index before totalPageNum is decremented, so the
        // count stays in step with the list.
        pageList.RemoveAt(pageIndex);
        totalPageNum--;
    }

    /// <summary>
    /// 全ページ消去
    /// </summary>
    public void RemoveAllPage()
    {
        // removeAll accepts every page, so this call empties the list.
        pageList.RemoveAll(removeAll);
        totalPageNum = 0;
    }
    private bool removeAll(ListPageOne onepage)
    {
        return true;
    }

    /// <summary>
    /// 新しいページを生成
    /// </summary>
    /// <returns></returns>
    private ListPageOne CreateNewPageDefault()
    {
        return new ListPageOne(dataNumPerPage, createNewDataFunc);
    }

    public ListPageOne GetPage(int pageNo)
    {
        ListPageOne ret = null;
        // A page number outside 0 to totalPageNum-1 returns null instead of throwing.
        if (0 <= pageNo && pageNo < totalPageNum)
        {
            ret = pageList[pageNo];
        }
        return ret;
    }

    public void DebugDump()
    {
        for (int i = 0; i < pageList.Count; i++)
        {
            pageList[i].DebugDump();
        }
        UIDebug.Log("TotalPage=" + totalPageNum);
    }
}
