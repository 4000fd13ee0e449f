/*
 * Window plumbing for the battle-record screens, plus the monster list page's data entries and the
 * logic that binds them to rows. RecordOfBattleWindowBase forwards open, close, move state,
 * move-finish and destroy to a single RecordOfBattleWindowUtility that it owns. Init must point
 * that utility back at the window before any of those calls. RecordOfBattleGetSetMonsterListPage
 * copies source entries into paged ListDataOne slots through SetListDataOne.
 * SetUIRadioButtonFromListDataOne then draws each slot as a name label and an icon, showing the
 * monster name only once the monster has been defeated. SearchItemInList finds which page and
 * index hold a given monster ID.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/*!
	@brief	ウィンドウ基底クラス
*/
//----------------------------------------------------------------------------
public class RecordOfBattleWindowBase : GUIDelayWindow
{
	//------------------------------------------------------------------------
	//!	ウィンドウユーティリティ
	//------------------------------------------------------------------------
	private RecordOfBattleWindowUtility	windowUtility = new RecordOfBattleWindowUtility();

	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleWindowBase()
	{

	}

	//------------------------------------------------------------------------
	/*!
		@brief	ウィンドウユーティリティ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleWindowUtility WindowUtility
	{
		get{ return windowUtility;}
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	初期化
	*/
	//------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
		// Set after base.Init so that the utility's open, close and move tracking act on this
		// window; until Init runs, the utility's Window is not set by this class.
		windowUtility.Window = this;
	}

	//------------------------------------------------------------------------
	/*!
		@brief	移動中か
		@retval	true  : 移動中
		@retval	false : 移動していない
	*/
	//------------------------------------------------------------------------
	public bool IsMove
	{
		get{ return WindowUtility.IsMove;}
	}

	//------------------------------------------------------------------------
	/*!
		@brief	開いているか
		@retval	true  : 開いている
		@retval	false : 閉じている
	*/
	//------------------------------------------------------------------------
	public bool IsOpen
	{
		get{ return WindowUtility.IsOpen;}
	}

	//------------------------------------------------------------------------
	/*!
		@brief	開く
		@retval	true  : 成功
		@retval	false : 失敗
	*/
	//------------------------------------------------------------------------
	virtual public bool Open()
	{
		// Delegates to the utility with argument 0 and passes back its result unchanged; IsOpen
		// and IsMove read the same utility's state.
		return WindowUtility.Open(0);
	}

	//------------------------------------------------------------------------
	/*!
		@brief	閉じる
		@retval	true  : 成功
		@retval	false : 失敗
	*/
	//------------------------------------------------------------------------
	virtual public bool Close()
	{
		return WindowUtility.Close(0);
	}

	//------------------------------------------------------------------------
	/*!
		@brief	移動終了コールバック
	*/
	//------------------------------------------------------------------------
	virtual public void MoveFinishCallback()
	{
		// Forwards the end-of-movement notice to the utility, whose IsMove is what this window
		// reports.
		WindowUtility.MoveFinishCallback();
	}

	//------------------------------------------------------------------------
	/*!
		@brief	破棄
	*/
	//------------------------------------------------------------------------
	virtual public void Destroy()
	{
		WindowUtility.Destroy();
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	廃棄
	*/
	//------------------------------------------------------------------------
	public override void Dispose()
	{
		// The utility reference is cleared and base Dispose runs only while
		// UIDebug.IsMeasuresMemoryLeak is true; otherwise the call does nothing. After it runs,
		// WindowUtility returns null.
		if ( UIDebug.IsMeasuresMemoryLeak == true)
		{
			windowUtility = null;
			base.Dispose();
		}
	}
}

//----------------------------------------------------------------------------
/*!
	@brief	モンスターリストのデータ格納クラス
*/
//----------------------------------------------------------------------------
public class RecordOfBattleMonsterListData : ListDataOne
{
	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleMonsterListData()
	{
		
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	初期化処理
	*/
	//------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
	}

	//------------------------------------------------------------------------
	/*!
		@brief	デバッグ情報のダンプ
	*/
	//------------------------------------------------------------------------
	public override void DebugDump()
	{
	}

	//------------------------------------------------------------------------
	/*!
		@brief	生成
	*/
	//------------------------------------------------------------------------
	static public RecordOfBattleMonsterListData Create()
	{
		// Factory that ensures Init has run before the entry is handed to a list.
		RecordOfBattleMonsterListData newInst = new RecordOfBattleMonsterListData();

		newInst.Init();

		return newInst;
	}
}

//----------------------------------------------------------------------------
/*!
	@brief	モンスターリストのGetSetクラス
*/
//----------------------------------------------------------------------------
public class RecordOfBattleGetSetMonsterListPage : AbstractGetSetListPage
{
	//!	モンスターリストのデータバッファ
	private RecordOfBattleMonsterListData[]	pItemBuf;

	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleGetSetMonsterListPage()
	{
		
	}

	//------------------------------------------------------------------------
	/*!
		@brief	アイテムデータのセット
		@param	[in]	orgBuf	オリジナルデータのセット先
	*/
	//------------------------------------------------------------------------
	public void SetItemData( RecordOfBattleMonsterListData[] orgBuf)
	{
		// Keeps the caller's array reference, not a copy, so later changes to that array show
		// through GetBagItemData and GetPersonItemData.
		pItemBuf = orgBuf;
	}

	//------------------------------------------------------------------------
	/*!
		@brief	バッグアイテムデータの取得
		@param	[in]	index	バッグアイテムのindex
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleMonsterListData GetBagItemData( int index)
	{
		// Precondition: SetItemData has been called and index is within pItemBuf; otherwise
		// indexing throws.
		return pItemBuf[index];
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	パーティアイテムデータの取得
		@param	[in]	index	パーティアイテムのindex
	*/
	//------------------------------------------------------------------------
	public object GetPersonItemData( int index)
	{
		// Returns the same entry as GetBagItemData, typed as object.
		return pItemBuf[index];
	}

	//------------------------------------------------------------------------
	/*!
		@brief	データのコピー
		@param	[out]	orginalDat	コピー先
		@param	[in]	getDat		コピー元取得関数
		@param	[in]	getDatIndex	コピー元のindex
		@param	[in]	currentIndex	セットするUI側のindex
		@retval	true		成功
		@retval	false		失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetListDataOne(ListDataOne orginalDat , GetSourceData getDat , int getDatIndex , int currentIndex)
	{
		// Fills the page slot orginalDat from the entry that getDat returns for getDatIndex. It
		// returns false and copies nothing when the slot is not a RecordOfBattleMonsterListData.
		bool ret = false;
		
		RecordOfBattleMonsterListData dat = orginalDat as RecordOfBattleMonsterListData;
		if ( dat != null)
		{
			RecordOfBattleMonsterListData dataone = getDat(getDatIndex) as RecordOfBattleMonsterListData;
			Debug.Assert(dataone != null);
			
			// item_no goes into both item_no and itemType, and optValue carries the source's own
			// optValue, which SearchItemInList matches against. optIndex records the UI position
			// currentIndex.
			dat.item_no		= dataone.item_no;
			dat.itemType	= dataone.item_no;
			dat.optValue	= dataone.optValue;
			dat.optIndex	= currentIndex;
			ret = true;
		}

		return ret;
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	データのクリア
		@param	[out]	orginalDat	クリア先
		@retval	true		成功
		@retval	false		失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetListDataNone(ListDataOne orginalDat )
	{
		// Empties a slot by re-running Init; always reports success.
		orginalDat.Init();
		return true;
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	モンスターリストのデータをボタンにセット
		@param  [in]	setArea				セットするエリアクラス
		@param	[in]	listItemTag			セットするタグ
		@param	[in]	dat					リストのデータ
		@param	[in]  	dataIndex			リストのindex
		@retval	true	成功
		@retval	false	失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea , ListItemTag listItemTag , ListPageOne dat , int dataIndex )
	{
		// Returns false only when listItemTag is null; every other path, including a null page or
		// entry, draws or clears the row and returns true.
		bool ret = false;

		//見やすいように
		if ( listItemTag == null ) return ret;

		//セットするデータの取得
		RecordOfBattleMonsterListData data = null;
		if ( dat != null )
		{
			data = dat.GetData(dataIndex) as RecordOfBattleMonsterListData;
		}

		if ( data != null )
		{
			// The selection arrays are written only for real entries, so slots without data keep
			// whatever values they already held.
			setArea.listItemsOpt[dataIndex] 	= data.item_no;
			setArea.listItemsIndex[dataIndex] 	= data.optIndex;
		}
		
		// Defaults to 0 so the bound check below has a number even without data; the data null
		// test in that check keeps this 0 from being used.
		int item_no = 0;
		if ( data != null )
		{
			item_no = data.item_no;
		}

		UILabel		cost_text	= listItemTag.textList[0];
		UISprite	cost_sprite	= listItemTag.spriteList[0];
		
		//セット
		setArea.tapDecideAction	= AreaItemTAPACTIVE.TWICE;		//(ダブルタップ)

		//モンスター番号で判断
		mons_dic.CSudueMonsterList mdpMonsList = mons_dic.SudueMonsterList;
		// A row is filled only when item_no is below mDispNum, the entry exists and optIndex is
		// not -1. For example, with mDispNum 100, an item_no of 100 fails the bound, so the row is
		// cleared and disabled instead of indexing mpDispList.
		if ( ( mdpMonsList.mDispNum > item_no ) && ( data != null ) && ( data.optIndex != -1))
		{
			cost_text.text	= string.Empty;

			//討伐済みか
			if ( mdpMonsList.mpDispList[item_no].kill > 0)
			{
				// Reached only when kill is above 0. The name is passed through ParseTag on a
				// fresh utility, and only this branch enables the row. An undefeated row gets the
				// placeholder text and is disabled.
				RecordOfBattleWindowUtility	utility = new RecordOfBattleWindowUtility();
				string	string_msg;
				string	msg_joa;

				string_msg	= mdpMonsList.mpDispList[item_no].mons_name;
				msg_joa = utility.ParseTag(string_msg);

				//※USAは通常の表示が小文字つき大文字なので、小文字つき大文字対応
				eDQ_LANG_CODE		code = lang_func.GetLanguageCode();
				if ( code == eDQ_LANG_CODE.LANG_USA )
				{
					// 先頭大文字
					message.CapSyori( ref msg_joa);
				}
				cost_text.text	= msg_joa;

				setArea.ListItemEnable( dataIndex , true);
			}
			else
			{
				//討伐未了の場合
				cost_text.text = MsgUtility.GetInvalidListItemString();

				setArea.ListItemEnable( dataIndex , false);
			}

			// The icon is shown whether or not the monster has been defeated.
			cost_sprite.spriteName			= "_iconMonster";
			cost_sprite.enabled				= true;
		}
		else
		{
			// 参照テキストクリア
			cost_text.text	= string.Empty;

			cost_sprite.enabled	= false;

			setArea.ListItemEnable( dataIndex , false);
		}

		ret = true;
		return ret;
	}

	//------------------------------------------------------------------------
	/*!
		@brief	モンスターリストデータ検索
		@param	[out]	existpage		検索した場所(page)
		@param	[out]	existindex		検索した場所(index)
		@param	[in]	dat				リストのデータ
		@param  [in]	monsID			モンスターID
		@retval	true	成功
		@retval	false	失敗
	*/
	//------------------------------------------------------------------------
	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat , int monsID)
	{
		// Scans pages in order and each page's entries in order, comparing optValue with monsID;
		// the first match wins.
		bool	ret = false;

		//該当データ格納場所
		int				calcPage	= -1;
		int				calcIndex	= -1;

		ListPageOne		pagedata;
		RecordOfBattleMonsterListData	data;
		
		for(int loopPage = 0 ; loopPage < dat.totalPageNum ; loopPage ++ )
		{
			//page切り替え
			pagedata = dat.GetPage(loopPage);

			for ( int loopIndex = 0 ; loopIndex < pagedata.totalDataNum ; loopIndex ++ )
			{
				data = pagedata.GetData(loopIndex) as RecordOfBattleMonsterListData;

				if (( data != null ) && (data.optValue == monsID))
				{
					calcPage	= loopPage;
					calcIndex	= loopIndex;
					ret = true;
					break;
				}
			}

			// Leaves the page loop once the inner loop has found a match.
			if ( ret ) break;
		}

		// With no match, both outputs are -1 and false is returned. A match at page 1, entry 3
		// gives existpage 1 and existindex 3.
		existpage	= calcPage;
		existindex	= calcIndex;

		return ret;
	}
}
