/// <summary>
/// Builds paged list data from a caller's source and draws one page into a radio-button panel; it
/// also checks and repairs a saved cursor position. SetListPageData walks every page slot in order.
/// It passes the first `count` source entries to the abstract SetListDataOne and clears the
/// remaining slots with SetListDataNone. SetUIAreaItemPanelFromListPageData then redraws one page
/// through SetUIRadioButtonFromListDataOne and reports whether the page is blank through the stored
/// blankPageSetMethod, which CallBlankPageDelegate reads. CheckCursorPosition returns an ERR_CURSOR
/// code, and CorrectCursorPosition takes that code to choose between a backward search and a reset
/// to the first entry.
/// </summary>
public abstract class AbstractGetSetListPage 
{
	protected GUIWindow	guiWindow;
	public delegate	object	GetSourceData(int index);
	public enum ERR_CURSOR
	{
		SUCCESS				= 0,
		NODATA				= 1,		// データが無い
		PAGE_OUT_OF_RANGE	= 2,		// ページ数範囲外
		CURSOR_OUT_OF_RANGE	= 3,		// カーソル位置範囲外
	}

	/// <summary>
	/// Predicate used by SearchListPageDataToPrevious: the first entry for which it returns true
	/// becomes the cursor target.
	/// </summary>
	protected delegate bool SearchListDataOne(ListDataOne oneDat);

	public delegate void SetBlankPage(bool blankSw, int pageNo);
	protected SetBlankPage blankPageSetMethod;

	/// <summary>
	/// Both members are 0 because they index two separate arrays, textList and spriteList, not one
	/// shared array.
	/// </summary>
	protected enum ListItemTagIndex
	{
		Text_Name		= 0,
		Sprite_Icon		= 0,
	}

	
	protected AbstractGetSetListPage ()
	{
	}


	public void SetGUIWindow(GUIWindow window)
	{
		this.guiWindow	= window;
	}

	/// <summary>
	/// ページ追加・削除時に呼ばれる
	/// </summary>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='getDat'>
	/// Get dat.
	/// </param>
	/// <param name='count'>
	/// Count.
	/// </param>
	public virtual void SetListPageData(ListPageData dat, AbstractGetSetListPage.GetSourceData getDat, int count)
	{
		
		// リストページデータクラスに、リストデータをセット
		int getDatCount	= 0;
		// Example: 3 pages of 4 slots and count 6 give page totals of 4, 2 and 0, and
		// totalValidDataNum 6.
		for(int i = 0; i < dat.totalPageNum; ++i) {
			ListPageOne page = dat.GetPage (i);
			int totalPageDataNum	= 0;
			for(int j = 0; j < dat.dataNumPerPage; ++j) {
				ListDataOne oneData	= page.GetData( j );
				// Once the source is used up, every remaining slot is cleared, so entries left
				// from an earlier, longer fill do not reappear.
				if (getDatCount >= count) {
					SetListDataNone( oneData );
				} else {
					// j is the slot within the page, while getDatCount is the running index into
					// the source.
					SetListDataOne (oneData, getDat, getDatCount, j);
					++totalPageDataNum;
					++getDatCount;
				}
			}
			page.totalDataNum	= totalPageDataNum;
		}
		dat.totalValidDataNum	= getDatCount;
	}
	
		
	public bool SetUIAreaItemPanelFromListPageData(UIAreaItemPanelRadioButton area, ListPageData dat, int pageNo, AbstractGetSetListPage.SetBlankPage blankMethod=null)
	{
		// Negative page numbers fall back to page 0; values above the last page are passed through
		// unchanged.
		int setPageNo	= ( pageNo >= 0 ) ? pageNo : 0;
		// Replaced on every call, so passing no delegate also removes the one from an earlier
		// call.
		this.blankPageSetMethod	= blankMethod;
		
		int	listItemNum	= 0;

		// The panel is made active before its items are reset and filled.
		if(!area.gameObject.activeInHierarchy) {
			area.gameObject.SetActive(true);
		}
		listItemNum	=  area.listItems.Length ;

		// These per-item arrays are created only when empty, sized to the number of buttons;
		// arrays that already exist are kept as they are.
		if( area.listItemsOpt.Length == 0 )
		{
			area.listItemsOpt	= new int[listItemNum];
		}
		if( area.listItemsIndex.Length == 0 )
		{
			area.listItemsIndex	= new int[listItemNum];
		}
		// The panel is disabled and reset before any item is written, so nothing from the
		// previously shown page stays visible.
		area.DisableListbaseItem(true);
		area.Reset ();
		UIRadioButton[] items		= area.listItems;
		ListItemTag listItemTag;
		
		ListPageOne page 		= dat.GetPage(setPageNo);
		// Button i shows slot i of the page; buttons without a ListItemTag are skipped.
		for(int i = 0; i < listItemNum; ++i) {
			listItemTag = items[i].gameObject.GetComponent<ListItemTag>();
			if (listItemTag != null) {
				this.SetUIRadioButtonFromListDataOne (area, listItemTag, page, i);
			}
		}
		
		bool isPageBlank	= false;
		// A missing page and a page with no valid entries are both treated as blank.
		if (page == null || page.totalDataNum == 0) {
			isPageBlank	= true;
		}
		CallBlankPageDelegate(isPageBlank, setPageNo);
		
		return isPageBlank;
	}


			
	public virtual void CallBlankPageDelegate(bool sw, int setPageNo)
	{
		if (this.blankPageSetMethod != null) {
			this.blankPageSetMethod(sw, setPageNo);
		}
	}


	/// <summary>
	/// ListPageDataのカーソル初期位置を配列から探し出す＜自作オプションにのみ使う＞
	/// </summary>
	/// <returns>
	/// The page data pos.
	/// </returns>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='cursorDat'>
	/// Cursor dat.
	/// </param>
	public virtual bool DecideInitialCursorPosition(ListPageData dat, CursorRecordData cursorDat)
	{
		// Places the cursor at page 0, slot 0 only when that first page has at least one valid
		// entry; otherwise cursorDat is left unchanged and false is returned.
		bool isSearched			= false;
		if (dat.totalPageNum >= 1) {
			ListPageOne page = dat.GetPage(0);
			if (page.totalDataNum >= 1) {
				cursorDat.SetPage(0);
				cursorDat.SetCursor(0);
				isSearched	= true;
			}
		}
		return isSearched;
	}
	
	/// <summary>
	/// ListPageDataのカーソル初期位置が範囲内かどうかのチェック
	/// </summary>
	/// <returns>
	/// The initial cursor position.
	/// </returns>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='cursorDat'>
	/// Cursor dat.
	/// </param>
	public virtual int CheckCursorPosition(ListPageData dat, CursorRecordData cursorDat)
	{
		// Checks run in order: an unset cursor gives NODATA, a bad page gives PAGE_OUT_OF_RANGE,
		// and a slot outside the page's valid count gives CURSOR_OUT_OF_RANGE.
		int ret	= (int)AbstractGetSetListPage.ERR_CURSOR.SUCCESS;
		if(cursorDat.IsSet()) {
			int page	= cursorDat.GetPage();
			if(page<0 || page>= dat.totalPageNum) {
				ret	= (int)AbstractGetSetListPage.ERR_CURSOR.PAGE_OUT_OF_RANGE;
			} else {
				int cur	= cursorDat.GetCursor ();
				ListPageOne one	= dat.GetPage (page);
				if(cur<0||cur>=one.totalDataNum) {
					ret	= (int)AbstractGetSetListPage.ERR_CURSOR.CURSOR_OUT_OF_RANGE;
				}
			}
		} else {
			ret	= (int)AbstractGetSetListPage.ERR_CURSOR.NODATA;
		}
		return ret;
	}
	
	/// <summary>
	/// ListPageDataのカーソル初期位置が範囲外だった場合に、範囲内にセットして移動する
	/// </summary>
	/// <returns>
	/// The initial cursor position.
	/// </returns>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='cursorDat'>
	/// Cursor dat.
	/// </param>
	public virtual bool CorrectCursorPosition(int result, ListPageData dat, CursorRecordData cursorDat)
	{
		bool isCorrect				= false;
		// Returns false for SUCCESS, meaning no correction was needed, and also when the search or
		// reset finds nothing.
		if(result!=(int)ERR_CURSOR.SUCCESS) {
			if(result == (int)ERR_CURSOR.PAGE_OUT_OF_RANGE || result == ((int)ERR_CURSOR.CURSOR_OUT_OF_RANGE) ) {
				// DefaultCheckDataOne accepts every entry, so the cursor moves to the nearest
				// valid entry at or before its stored position, crossing pages backwards.
				isCorrect	= this.SearchListPageDataToPrevious(dat, cursorDat, true, new SearchListDataOne (this.DefaultCheckDataOne));
			} else if (result == ((int)ERR_CURSOR.NODATA)) {
				isCorrect	= this.DecideInitialCursorPosition(dat, cursorDat);
			}
		}
		return isCorrect;
	}
	
	/// <summary>
	/// Scans slots downward from the stored page and slot, skipping slots at or above the page's
	/// totalDataNum; after the first page, cur becomes -1 so each earlier page starts from its last
	/// valid slot. Example: with page totals 4, 4, 2 and a cursor at page 2 slot 5, slots 5 to 2
	/// are skipped and the cursor lands on page 2 slot 1. A cursor on page 5 skips pages 5 to 3 and
	/// lands on the same entry. With overPage false, only the starting page is searched.
	/// </summary>
	protected virtual bool SearchListPageDataToPrevious(ListPageData dat, CursorRecordData cursorDat, bool overPage, SearchListDataOne chkDelegate)
	{
		bool isSearched			= false;
		int page 				= cursorDat.GetPage();
		int cur					= cursorDat.GetCursor();
		for(int i=page; i>=0; --i) {
			if( i < dat.totalPageNum)
			{
				ListPageOne one = dat.GetPage(i);
				// A negative cursor means "start from the last valid slot"; for a page with no
				// valid entries this gives -1, and the inner loop does not run.
				if( cur<0) {
					cur	= one.totalDataNum-1;
				}
				ListDataOne data= null;
				for(int j=cur; j>=0; --j) {
					if( j < one.totalDataNum) {
						data = one.GetData(j);
						if( data!=null && chkDelegate(data)) {
							cursorDat.SetPage (i);
							cursorDat.SetCursor(j);
							isSearched	= true;
							break;
						}
					}
				}
				if(isSearched) {
					break;
				}
			}
			else if (!overPage){
				break;
			}

			if(!overPage) {
				break;
			}
			// Set after every page, including pages skipped as out of range.
			cur	= -1;
		}
		return isSearched;
	}
	
	/// <summary>
	/// Accepts any entry; it is used as the default search predicate.
	/// </summary>
	protected bool DefaultCheckDataOne (ListDataOne oneDat)
	{
		return true;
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
	public abstract bool SetListDataOne(ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex);
	
	/// <summary>
	/// 物が無い場合の何もしない版
	/// </summary>
	/// <param name='orginalDat'>
	/// Orginal dat.
	/// </param>
	public abstract bool SetListDataNone (ListDataOne orginalDat);
	
	/// <summary>
	/// ListDataOneの内容からUIAreaItemPanelのラジオボタン要素を設定する処理
	/// </summary>
	/// <param name='dat'>
	/// Dat.
	/// </param>
	/// <param name='listComUITag'>
	/// List com UITag.
	/// </param>
	public abstract bool SetUIRadioButtonFromListDataOne (UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex);
}
