/*
 * Builds a fixed one-page list of party AI tactics and draws each one as a radio-button row with a
 * shared icon. The source is the static index2PlayerAIType array, read through GetAITypeListData,
 * and SetListDataOne copies each PLAYER_AI_TYPE into its row with itemType 0. The cursor overrides
 * work on page 0 only. CheckCursorPosition returns 1 when no cursor is recorded, and 3 when the
 * position is outside the page or sits on an itemType 1 entry. CorrectCursorPosition answers code
 * 1, 2 or 3 by recomputing the start position with DecideInitialCursorPosition.
 */
using UnityEngine;

public class BattleTacticsListPage : AbstractGetSetListPage
{
	private	const int NONE_ITEM_NO	= -1;

	protected bool  canTouchEmptyToolItem = true;

	public BattleTacticsListPage()
	: base()
	{}

	/// <summary>
	/// Six entries, ending with PLAYER_AI_TYPE.NULL; their array order fixes which type each index
	/// returns.
	/// </summary>
	private static readonly PLAYER_AI_TYPE[] index2PlayerAIType = new PLAYER_AI_TYPE[] { PLAYER_AI_TYPE.GANGAN, PLAYER_AI_TYPE.BALANCE, PLAYER_AI_TYPE.LIFE, PLAYER_AI_TYPE.NOSPELL, PLAYER_AI_TYPE.TENSION, PLAYER_AI_TYPE.NULL };

	public PLAYER_AI_TYPE[] GetAITypeListData()
	{
		// Returns the shared static array itself, so a caller that writes into it changes the list
		// for every instance.
		return index2PlayerAIType;
	}

	public object GetAITypeListData(int index) {
		return index2PlayerAIType[index];
	}

	public override bool SetListDataOne(
		ListDataOne		orginalDat,
		GetSourceData	getDat,
		int				getDatIndex,
		int				currentIndex
	){
		PLAYER_AI_TYPE sourceData = (PLAYER_AI_TYPE)(getDat(getDatIndex));
		orginalDat.item_no  = (int)sourceData;
		// Kept at 0 because the cursor methods below treat an itemType of 1 as a position to skip.
		orginalDat.itemType = 0;//0でないといけない
		orginalDat.optValue = (int)sourceData;
		orginalDat.optIndex = currentIndex;
		return true;
	}

	public override bool SetListDataNone(
		ListDataOne	orginalDat
	){
		// Init resets the entry before item_no is set to -1.
		orginalDat.Init();
		orginalDat.item_no  = -1;
		
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(
		UIAreaItemPanelRadioButton	setArea,
		ListItemTag					listItemTag,
		ListPageOne					dat,
		int							dataIndex
	){
		bool    ret = false;

		if( listItemTag == null ) return ret;

		UILabel      st        = listItemTag.textList[(int)PrefabChildTagIndex.Text_Name];
		UISprite     icon      = listItemTag.spriteList[(int)PrefabChildTagIndex.Sprite_Icon];
		ListDataOne  targetDataDat = dat.GetData(dataIndex);

		// Even without data the row shows MarkNone, listItemsOpt and listItemsIndex get
		// NONE_ITEM_NO (-1), and canTouchEmptyToolItem decides whether it can be touched.
		if( targetDataDat != null ){
			setArea.listItemsOpt[dataIndex]   = targetDataDat.item_no;
			setArea.listItemsIndex[dataIndex] = targetDataDat.optIndex;

			st.text         = MsgUtility.GetBattleTacticsString((PLAYER_AI_TYPE)(targetDataDat.item_no));
			// Every tactic uses this one fixed sprite; only the label changes.
			icon.spriteName = "_iconMagic_attack";
			icon.enabled    = true;
			// Always passes true as the first argument, unlike the ability and spell pages, which
			// pass a usability flag.
			setArea.listItems[dataIndex].SetSeTwiceTap(true, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
			setArea.ListItemEnable(dataIndex, true);

			ret = true;
		}else{
			setArea.listItemsOpt[dataIndex] = NONE_ITEM_NO;
			setArea.listItemsIndex[dataIndex] = NONE_ITEM_NO;
			st.text = MsgUtility.MarkNone;
			icon.enabled = false;
			setArea.ListItemEnable(dataIndex, canTouchEmptyToolItem);
			ret = true;
		}

		return ret;
	}


	//カーソル位置を最初にする
	public override bool DecideInitialCursorPosition(ListPageData dat, CursorRecordData cursorDat){
		bool result = false;
		//ページ数チェック
		if(dat.totalPageNum >= 1){
			//データ数チェック
			ListPageOne onePageData = dat.GetPage(0);
			if(onePageData.totalDataNum >= 1){
				//位置計算
				int pos = 0;
				//先頭
				ListDataOne onePosData = onePageData.GetData(pos);
				// Only the first entry is checked. For example, entries with itemType [1, 0, …]
				// give cursor 1, and two leading itemType 1 entries still land on 1.
				if(onePosData.itemType == 1){
					pos++;
				}
				//ページを設定
				cursorDat.SetPage(0);
				//カーソルを設定
				cursorDat.SetCursor(pos);
				// The method returns false, leaving cursorDat untouched, when there is no page or
				// page 0 is empty.
				result = true;
			}
		}
		return result;
	}

	//カーソル位置をチェック
	public override int CheckCursorPosition(ListPageData dat, CursorRecordData cursorDat){
		// 0 means the cursor passed, and it is also returned when page 0 is null.
		int result = 0;
		if(cursorDat.IsSet() == true){
			//ページ数のチェック
			int page = 0;
			//位置のチェック
			int pos = cursorDat.GetCursor();
			// The page is fixed at 0, so the page recorded in cursorDat is never read.
			ListPageOne pageDat = dat.GetPage(page);
			if(pageDat != null){
				//カーソルが変
				if(pos < 0 || pos >= pageDat.totalDataNum){
					// For example, with totalDataNum 6, a cursor of 6 or of -1 gives 3.
					result = 3;
				}
				else{
					ListDataOne posDat = pageDat.GetData(pos);
					//空き
					if(posDat != null && posDat.itemType == 1){
						result = 3;
					}
				}
			}
		}
		else{
			result = 1;
		}
		return result;
	}

	//カーソル位置を領域補正
	public override bool CorrectCursorPosition(int result, ListPageData dat, CursorRecordData cursorDat){
		bool    ret = false;
		if(result != 0) {
			// Codes 1, 2 and 3 all lead to the same reset; 0 or any other code returns false and
			// changes nothing.
			if(result == 2 || result == 3) {
				ret = DecideInitialCursorPosition(dat, cursorDat);
			}
			else if(result == 1) {
				ret = DecideInitialCursorPosition(dat, cursorDat);
			}
		}
		return ret;
	}
}
