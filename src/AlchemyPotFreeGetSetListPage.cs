/*
 * Fills the base paged list with bag items for the alchemy pot and draws them. SetItemData stores
 * the source array, and GetPersonItemData matches the GetSourceData signature over that array.
 * SetListDataOne copies one source item into a slot. SetUIRadioButtonFromListDataOne draws a
 * slot's name, remaining count and icon, and colours and enables the row according to whether the
 * item is already in the pot and whether it is usable in a recipe. SearchItemInList finds the page
 * and slot of an item number.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlchemyPotFreeGetSetListPage : AbstractGetSetListPage
{
	/// <summary>
	/// Holds the array passed to SetItemData; it must be set before GetBagItemData or
	/// GetPersonItemData is called.
	/// </summary>
	private AlchemyPotBagItemData[] pItemBuf;
	
	/// <summary>
	/// 合成窯に入れる材料を決める場合、材料が置かれている場所の配列をセットする
	/// </summary>
	/// <param name='orgBuf'>
	/// Org buffer.
	/// </param>
	public void SetItemData(AlchemyPotBagItemData[] orgBuf)
	{
		pItemBuf	= orgBuf;
	}
	
	public AlchemyPotBagItemData GetBagItemData (int index)
	{
		return pItemBuf[index];
	}
	
	public object GetPersonItemData (int index)
	{
		return pItemBuf[index];
	}
	
	/// <summary>
	/// ListDataOneにWindow.ListComUITagのデータをセットする処理
	/// </summary>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='listComUITag'>
	/// List com UITag.
	/// </param>
	public override bool SetListDataOne (ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		bool ret	= false;
		// Slots that are not AlchemyPotBagItemData instances are left untouched and false is
		// returned, so the pages must be built with a factory that creates this type.
		AlchemyPotBagItemData targetData = orginalDat as AlchemyPotBagItemData;
		if( targetData != null )
		{
			AlchemyPotBagItemData	setDat	= getDat(getDatIndex) as AlchemyPotBagItemData;
			Debug.Assert( setDat!=null );
			targetData.item_no			= setDat.item_no;
			targetData.itemType			= itemdata.GetItemType(setDat.item_no);
			// optValue repeats the item number, and optIndex records the slot index within the
			// page.
			targetData.optValue			= setDat.item_no;
			targetData.optIndex			= currentIndex;
			targetData.item_num			= setDat.item_num;
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// 物が無い場合の何もしない版
	/// </summary>
	/// <param name='orginalDat'>
	/// Orginal dat.
	/// </param>
	public override bool SetListDataNone (ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}
	
	/// <summary>
	/// ListDataOneの内容からUIAreaItemPanelのラジオボタン要素を設定する処理
	/// </summary>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='listComUITag'>
	/// List com UITag.
	/// </param>
	public override bool SetUIRadioButtonFromListDataOne (UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		bool ret		= false;
		if(listItemTag==null)
		{
			return ret;
		}
		// Tapping any row of this panel uses the ONCE decide mode.
		setArea.tapDecideAction = AreaItemTAPACTIVE.ONCE;
		
		AlchemyPotBagItemData targetData	= null;
		if(dat!=null){
			targetData	= dat.GetData(dataIndex) as AlchemyPotBagItemData;
		}
		
		// The per-item option and index arrays are written here only for slots that hold data.
		if(targetData!=null){
			setArea.listItemsOpt [dataIndex]	= targetData.item_no;
			setArea.listItemsIndex[dataIndex]	= targetData.optIndex;
		}
		
		int targetID	= 0;
		if( targetData!=null){
			targetID	= targetData.item_no;
		}
		
		// The name label is text 0, the count label is text 1, and the icon is sprite 0.
		UILabel				nameLabel	= listItemTag.textList[ (int)ListItemTagIndex.Text_Name ];
		UILabel				numLabel	= listItemTag.textList[ (int)ListItemTagIndex.Text_Name+1 ];
		UISprite			iconSp		= listItemTag.spriteList[ (int)ListItemTagIndex.Sprite_Icon ];
		// An item number of 0, or a missing slot, is drawn as an empty, disabled row.
		if( targetID != 0)
		{
			string nameStr = MsgUtility.GetNameStringForItem(targetID);
			nameLabel.text = nameStr;
			
            // アイテムが壺に投入済みか判定
            bool isExistedInAlchemyPot  = CtrlAlchemyPotFree.IsExistItemInAlchemyPot ((short)targetData.item_no);
            bool isWellSentence         = dq_renkin.IsCheckEnableRecipeItem (targetID);

            var fontColor           = UnityEngine.Color.white;
            // Cyan wins over gray: an item already in the pot shows cyan even when it is not
            // usable in a recipe, though ListItemEnable still disables that row.
            if(isExistedInAlchemyPot) {
                fontColor = UnityEngine.Color.cyan;
            } else if( !isWellSentence) {
                fontColor = UnityEngine.Color.gray;
            }
			nameLabel.color			= fontColor;
			numLabel.color			= fontColor;
			setArea.ListItemEnable(dataIndex, isWellSentence);

            // 壺に投入済みのアイテム数引く
            int existNumInAlchemyPot    = CtrlAlchemyPotFree.GetExistItemNumInAlchemyPot((short)targetData.item_no, null);
            // The count shown excludes what is already in the pot, for example 5 owned minus 2 in
            // the pot shows 3.
            int num = targetData.item_num - existNumInAlchemyPot;
			guiWindow.SetTagValue (numLabel, dataIndex, num, true);
			
			string iconStr	= ItemUtility.GetIconNameByItemNo((short)targetID);
			iconSp.spriteName	= iconStr;
			iconSp.enabled		= true;
		}
		else
		{
			nameLabel.text			= string.Empty;
			numLabel.text			= string.Empty;
			iconSp.enabled			= false;
			setArea.ListItemEnable (dataIndex, false);
		}
		ret	= true;
		return ret;	
	}
	
	/// <summary>
	/// リスト内のアイテム検索
	/// </summary>
	/// <returns>
	/// The item in list.
	/// </returns>
	/// <param name='itemID'>
	/// If set to <c>true</c> item I.
	/// </param>
	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int itemID)
	{
		// Scans pages in order, up to each page's totalDataNum, and stops at the first slot whose
		// item number matches. When nothing matches, both outputs are set to -1.
		bool isExist	= false;
		int existPage	= -1;
		int existOpt	= -1;
		
		for(int i=0; i<dat.totalPageNum; ++i) 
		{
			ListPageOne page	= dat.GetPage (i);
			for(int j=0;j<page.totalDataNum; ++j)
			{
				AlchemyPotBagItemData data	= page.GetData (j) as AlchemyPotBagItemData;
				if( data!=null && data.item_no==itemID)
				{
                    existPage	= i;
                    existOpt	= j;
                    isExist		= true;
                    break;
				}
			}
			if(isExist)
			{
				break;
			}
		}
		
		existpage	= existPage;
		existindex	= existOpt;

		return isExist;
	}
	
}//public class AlchemyPotFreeGetSetListPage 
