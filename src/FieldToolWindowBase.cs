/*
 * Base for the field tool windows, adding selection queries, menu actions and list enabling on top
 * of ListPartySelectWindowBase. The Press methods forward a FieldMenuCommand.Sub to the FieldTool
 * state flow, which acts on the current selection. The selection getters read areaItemPanel's
 * selected row and its per-row option and index arrays, and they return -1 or 0 when there is no
 * panel or no selection. InitFontColorByRate must run before SetFontColorByRate or
 * ResetFontColorByRate, because those use commonSpec03 without creating it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldToolWindowBase : ListPartySelectWindowBase, IUICommonSpecification03
{

	private UICommonSpecification03	commonSpec03;

	public bool isPageNoItem{get; protected set;}			// 持ち物はアイテムを持つか？
	protected	ToolMethod	toolMethod;
	public	bool		requestShowWindow;
	
	// リストのタッチをフリー状態のしておく（キャラのアイテム入替などで呼び出す）
	public	virtual	void ResetListTouch()
	{
		ResetLastTouchListItem();
	}

	// ツールメソッド作成
	protected void CreateToolMethod()
	{
		// Created once and reused on later calls.
		if( toolMethod == null )
		{
			toolMethod = new ToolMethod();
		}
	}
	
	// ツールで選んだアイテムを使用
	protected	void PressUse()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool( FieldMenuCommand.Sub.Use );
	}

	// ツールで選んだアイテムを渡す
	protected	void PressPass()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool( FieldMenuCommand.Sub.Transfer );
	}

	// ツールで選んだ装備品を装備
	protected	void PressEquip()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool( FieldMenuCommand.Sub.Equip );
	}

	// ツールで選んだ装備品を外す
	protected	void PressUnEquip()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool( FieldMenuCommand.Sub.Remove );
	}

	public	int GetSelectedCarryItemIndex()
	{
		int result = -1;
		
		if( areaItemPanel != null )
		{
			result = areaItemPanel.selectBtnIndex;
		}
		
		return result;
	}
	
	public	int GetSelectedCarryItemID()
	{
		int resultID = 0;
		
		if( areaItemPanel != null && 0 <= areaItemPanel.selectBtnIndex )
		{
			// listItemsOpt holds the row's option value, which is the item number in the item list
			// setters, so 0 is returned when nothing is selected.
			resultID = areaItemPanel.listItemsOpt[ areaItemPanel.selectBtnIndex ];
		}
		
		return resultID;
	}
	
	public	int GetSelectedCarryItemInsideIndex()
	{
		int resultID = -1;
		
		if( areaItemPanel != null && 0 <= areaItemPanel.selectBtnIndex )
		{
			// listItemsIndex holds the row's index into its source list; -1 means no selection.
			resultID = areaItemPanel.listItemsIndex[ areaItemPanel.selectBtnIndex ];
		}
		
		return resultID;
	}

	public int GetLastIndex()
	{
		int lastIndex = -1;
		if( areaItemPanel != null )
		{
			lastIndex = areaItemPanel.selectBtnIndex;
		}
		return lastIndex;
	}

	/// <summary>
	/// Both overloads only re-apply the panel's current selectBtnIndex; the value passed in is only
	/// used to decide whether to do so.
	/// </summary>
	public void RestoreLastIndex( int lastIndex, bool forceTakeOver = true )
	{
		if( lastIndex != -1 )
		{
			TakeOverLastIndex( forceTakeOver );
		}
	}
	
	public void RestoreLastIndex( bool isLastItemTouch, bool forceTakeOver = true )
	{
		if( isLastItemTouch == true )
		{
			TakeOverLastIndex( forceTakeOver );
		}
	}
	
	private	void TakeOverLastIndex( bool forceTakeOver )
	{
		if( areaItemPanel != null && areaItemPanel.selectBtnIndex != -1 )
		{
			// Without forceTakeOver, the selection becomes the touched button again only if a
			// button is still marked as touched.
			if( forceTakeOver == true || areaItemPanel.nowTouchButton != null)
			{
				areaItemPanel.SetNowTouchButtonFromOutside( areaItemPanel.selectBtnIndex );
			}
		}
	}
	
	public override void EnableList( bool sw )
	{
		// The page changer is switched together with the list, so pages cannot be turned while the
		// list is disabled.
		base.EnableList( sw );
		
		if( circularManager != null )
		{
			IUICommonSpecification09 spec09 = circularManager.GetUICommonSpecification09();
			if( spec09 != null )
			{
				spec09.EnablePageChanger( sw );
			}
		}
	}

	public void SetEnable( bool enable )
	{
		GUIUtility.EnableObject( gameObject, enable );
	}
	
	public void EnableListCollider( bool sw )
	{
		UIRadioButton[] itemBtns = areaItemPanel.listItems;
		ListPageOne currentPage = GetListPageOne( GetCurrentPageNo() );
		ListItemOne data = null;
		for( int i = 0; i < itemBtns.Length; ++i )
		{
			if( itemBtns[i] != null )
			{
				data = null;
				if( currentPage != null )
				{
					data = currentPage.GetData(i) as ListItemOne;
					// A row whose item_no is negative stays disabled whatever sw is, and when the
					// current page cannot be found every row is disabled.
					if( data.item_no >= 0 )
					{
						areaItemPanel.ListItemEnable( i, sw );
					}
					else
					{
						areaItemPanel.ListItemEnable( i, false );
					}
				}
				else
				{
					areaItemPanel.ListItemEnable( i, false );
				}
			}
		}
	}

	public void InitFontColorByRate()
	{
		commonSpec03 = new UICommonSpecification03();
	}
	
	public	void SetFontColorByRate( float rate )
	{
		if( areaItemPanel != null )
		{
			commonSpec03.SetTarget( areaItemPanel );
			commonSpec03.SetFontColorByRate( rate );
		}
	}
	
	// 色指定を戻す
	public 	void ResetFontColorByRate()
	{
		// Returns the label colours to the default rate.
		SetFontColorByRate( NGUIGlobalSetting.HP_RATE_DEFAULT );
	}

}
