/*
 * One page of list slots, created up front with a factory that defaults to ListDataOne.Create. The
 * constructor fills dataPerPage slots. totalDataNum counts the valid entries and is set by
 * callers, since the slots themselves always exist. GetData checks against dataPerPage rather than
 * the list length, so slots added by AddData beyond that size are not returned.
 */
using System.Collections.Generic;
using UnityEngine;


public class ListPageOne 
{
	public delegate ListDataOne CreateNewData();

	private List<ListDataOne>	dataList;
	private CreateNewData		createNewDataFunc;

	public int					dataPerPage{
		get;
		private set;
	}

	public int					totalDataNum{
		get;
		set;
	}

	public ListPageOne(int dataNum, CreateNewData targetNewCreate=null)
	{
		dataList			= new List<ListDataOne>();
		// The default factory is set first, so a null argument keeps it.
		createNewDataFunc	= ListDataOne.Create;
		// デリゲートで処理を差し替える
		if (targetNewCreate != null) {
			createNewDataFunc = targetNewCreate;
		}
		
		dataPerPage	= dataNum;
		totalDataNum= 0;
		for ( int i=0;i<dataPerPage;++i) {
			dataList.Add (createNewDataFunc());
		}
	}
	
	public void AddData()
	{
		dataList.Add (createNewDataFunc());
	}

	public void RemoveData(int dataIndex)
	{
		dataList.RemoveAt (dataIndex);
	}
	
	public void RemoveAllData()
	{
		dataList.RemoveAll(removeAll);
	}
	
	private bool removeAll(ListDataOne oneData)
	{
		return true;
	}
	
	public ListDataOne GetData(int dataIndex)
	{
		ListDataOne ret	= null;
		// Returns null for an index outside 0 to dataPerPage-1.
		if(dataIndex >= 0 && dataIndex< dataPerPage) {
			ret	= dataList[dataIndex];
		}
		return ret;
	}
	

	public void DebugDump()
	{
		UIDebug.Log ("---- page data ----");
		for(int i=0;i<dataList.Count;++i)
		{
			dataList[i].DebugDump();
		}
	}
	
}//public class ListPageOne
