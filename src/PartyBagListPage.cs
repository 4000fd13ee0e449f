/*
 * Page setter for the party bag list. ApplyItemListForBag gives it the filtered
 * PARTYBAG_USER_ITEM_DATA array, and GetPartyBagNarrowDownItemData indexes that array as the
 * getter delegate. SetListDataOne copies one bag entry into a ListPartyBagItemOne row,
 * SetListDataNone clears the rows past the data, and SetUIRadioButtonFromListDataOne draws a row's
 * name, count and icon and sets whether its button can be pressed. SearchItemInList finds an item
 * number across the finished pages.
 */
using UnityEngine;

public class PartyBagListPage : AbstractGetSetListPage
{
	private PARTYBAG_USER_ITEM_DATA[] narrowDownItemBuf;

	/// <summary>
	/// The text and sprite indices can share 0 because they index separate lists in the tag.
	/// </summary>
	protected enum PartyBagTagIndex
	{
		Text_Name			= 0,
		Text_Point			= 1,
		Text_GPoint			= 2,
		Sprite_Icon			= 0,
	}
	
	// 1ページあたりに表示するデータ数
	public const int NumPerPage = 6;

	public void SetNarrowDownItemData(PARTYBAG_USER_ITEM_DATA[] orgBuf)
	{
		// Only the array reference is kept, so later changes to the caller's array show in rows
		// built afterwards.
		narrowDownItemBuf = orgBuf;
	}


	public object GetPartyBagNarrowDownItemData(int index)
	{
		// No range check: index must be within the array.
		return narrowDownItemBuf [index];
	}


	// データ上書き
	public override bool SetListDataOne( ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex )
	{
		bool result = false;
		
		ListPartyBagItemOne dat = orginalDat as ListPartyBagItemOne;
		if( dat != null )
		{
			// If the source entry is missing, the row is left unchanged and false is returned.
			PARTYBAG_USER_ITEM_DATA rentalDat = getDat( getDatIndex ) as PARTYBAG_USER_ITEM_DATA;
			if( rentalDat != null )
			{
				dat.item_no = rentalDat.item_no;
				dat.itemType = itemdata.GetItemType( rentalDat.item_no ); // アイテムのタイプを取得
				dat.optValue = rentalDat.item_no;
				dat.optIndex = currentIndex;
				dat.num = rentalDat.num;
				dat.hukuroIndex = rentalDat.hukuroIdx; // ふくろしぼりこみ用。
				result = true;
			}
		}
		
		return result;
	}

	// データなし
	public override bool SetListDataNone( ListDataOne orginalDat )
	{
		orginalDat.Init();
		return true;
	}

	// 絵の更新
	public override bool SetUIRadioButtonFromListDataOne( UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex )
	{
		bool result = false;
		
		if( listItemTag == null )
		{
			return result;
		}
		
		UILabel textName		= listItemTag.textList[ (int)PartyBagTagIndex.Text_Name ];
		UILabel textPoint		= listItemTag.textList[ (int)PartyBagTagIndex.Text_Point ];	// 個数表示
		UISprite iconSprite		= listItemTag.spriteList[ (int)PartyBagTagIndex.Sprite_Icon ];
		
		ListPartyBagItemOne listData = null;
		if( dat != null )
		{
			listData = dat.GetData( dataIndex ) as ListPartyBagItemOne;
		}
		
		if( listData != null )
		{
			// These two arrays are what FieldToolWindowBase's selection getters read back when a
			// row is selected.
			setArea.listItemsOpt[ dataIndex ] = listData.item_no; // ユーザーINFOのアイテム番号
			setArea.listItemsIndex[ dataIndex ] = listData.optIndex; // もちものの添え字

			// テキストセット
			textName.text = MsgUtility.GetNameStringForItem( listData.item_no );
			
			switch ((ITEM_ID)listData.item_no)
			{
			// ID_NONE rows show no count. Other rows store the count as tag value 0 before the
			// label text is applied, so the label can show it.
			case ITEM_ID.ID_NONE:
				textPoint.text = string.Empty;
				break;
			default:
				guiWindow.SetTagValue( textPoint, 0, listData.num, false );
				guiWindow.SetLabelText( textPoint, 60132 );
				break;
			}
			
			
			// アイテムタイプでアイコンを取得
			iconSprite.spriteName = ItemUtility.GetIconNameByItemType( (ITEMTYPE)listData.itemType );
			iconSprite.enabled = true;
			
			// 選択ボタンのDisable設定
			if( listData.item_no == 0 )
			{
				setArea.ListItemEnable( dataIndex, false );
			}
			else
			{
				setArea.ListItemEnable( dataIndex, true );
			}
			result = true;
		}
		else
		{
			// A row with no data is blanked: no name, no count, no icon.
			textName.text		= string.Empty;
			textPoint.text		= string.Empty;
			iconSprite.enabled	= false;
			setArea.ListItemEnable( dataIndex, false ); // ない場合は押せない
			result = true;
		}
		
		return result;
	}
	
	// ○リストの中にあるものをサーチ
	public bool SearchItemInList( ref int existpage, ref int existindex, ListPageData dat, int itemID )
	{
		bool	result		= false;

		// 見つかったIN有りなら、ページとインデクスを記録しておく
		int	ptmpage			= -1;
		int ptmindex		= -1;
		// The inner break only leaves the current page; result == false stops the outer loop, so
		// the first match in page and row order wins. For example, a match at page 1, row 3 gives
		// existpage 1 and existindex 3, and no match gives -1, -1 and false.
		for( int i = 0 ; i<dat.totalPageNum && result == false ; i++ )
		{
			ListPageOne pdat = dat.GetPage( i );
			for( int j = 0 ; j<pdat.totalDataNum ; j++ )
			{
				ListPartyBagItemOne ldat = pdat.GetData(j) as ListPartyBagItemOne;

				if(ldat != null)
				{
					if( ldat.item_no == itemID )
					{
						ptmpage			= i;
						ptmindex		= j;
						result			= true;
						break;		// 発見したら抜け出す。
					}
				}
			}
		}

		existpage	= ptmpage;
		existindex	= ptmindex;

		return result;
	}

}
