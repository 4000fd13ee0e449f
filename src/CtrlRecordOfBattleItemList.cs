/*
 * Runs the record-of-battle item list screen as a state machine that advances by one step per
 * call. InitCommand opens the windows and starts at category selection, and UpdateCommand is then
 * called repeatedly, switching on itemListStatus. Each stage has Init, Update and Term states: the
 * Update state picks the next stage in nextStatus, and the Term state copies it into
 * itemListStatus on the following call. Choosing a category opens the item view, the item view can
 * open a sort dialog that returns to it, and Back from category selection reaches Term, which
 * returns termStatus to the caller.
 */
using System;
using UnityEngine;

public class CtrlRecordOfBattleItemList
{
	/// <summary>
	/// Current step of the state machine; UpdateCommand switches on it every call.
	/// </summary>
	public	nsRecordOfBattle.eRecordOfBattleItemListStatus	itemListStatus;
	/// <summary>
	/// Stage to move to once the current Term step runs; set only by the Update steps.
	/// </summary>
	public	nsRecordOfBattle.eRecordOfBattleItemListStatus	nextStatus;
	/// <summary>
	/// Value returned by the Term state to the caller; only UpdateCategorySelectFunc sets it, to
	/// InitTop on Back.
	/// </summary>
	public	nsRecordOfBattle.eRecordOfBattleUIStatus		termStatus;
	private RecordOfBattleItemListWindow					pItemListWindow;
	private FieldBackCloseButtonWindow						pBackCloseBtn;
	/// <summary>
	/// Category index that picks the list type and the subtitle message; after a button press it is
	/// in the range 0 to 7.
	/// </summary>
	private int												category_select;
	/// <summary>
	/// Base and step for the category message numbers that UpdateCategorySelectFunc computes.
	/// </summary>
	private const int	MSG_ID_ITEM_CATEGORY_HEAD	= 841;
	private const int	MSG_ID_ITEM_CATEGORY_STRIP	= 2;
	
	public CtrlRecordOfBattleItemList( RecordOfBattleItemListWindow itemListWindow, FieldBackCloseButtonWindow backCloseBtn )
	{
		pItemListWindow		= itemListWindow;
		pBackCloseBtn		= backCloseBtn;
		category_select		= 10;// アイテム図鑑の大元のカテゴリは１０番
	}
	
	/// <summary>
	/// Must run before the first UpdateCommand, because it sets the starting state; nextStatus is
	/// cleared so that no earlier target is left over.
	/// </summary>
	public void InitCommand()
	{
		pItemListWindow.SetItemCollectionDispNum();
		pItemListWindow.EnableDispCompletionStar();
		pItemListWindow.Open();
		pBackCloseBtn.MoveWindow( true );
		
		this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect;
		this.nextStatus		= nsRecordOfBattle.eRecordOfBattleItemListStatus.None;
	}
	public void TermCommand()
	{}
	public nsRecordOfBattle.eRecordOfBattleUIStatus UpdateCommand()
	{
		nsRecordOfBattle.eRecordOfBattleUIStatus ret = nsRecordOfBattle.eRecordOfBattleUIStatus.None;
		
		// The Close check runs before the switch, so Close ends the screen from any step and the
		// current step does not run on that call.
		if( StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Close )
		{
			RecordOfBattleUI.SetRecordOfBattleUIExit( nsRecordOfBattle.RecordOfBattleUIExit.Field );
			ret = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
			
			return ret;
		}
		
		switch( this.itemListStatus )
		{
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect:
			this.InitCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect:
			this.UpdateCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect:
			this.TermCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw:
			this.InitItemVeiwFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateItemVeiw:
			this.UpdateItemVeiwFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw:
			this.TermItemVeiwFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.InitSort:
			this.InitSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateSort:
			this.UpdateSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.TermSort:
			this.TermSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleItemListStatus.Term:
			ret = this.Term();
			break;
		default:
			break;
		}
		
		return ret;
	}
	
	/// <summary>
	/// Called when the Term state is reached; it returns whatever termStatus the category step left
	/// in it.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleUIStatus	Term()
	{
		return this.termStatus;
	}
	
	private void	InitCategorySelectFunc()
	{
		// The item list is closed on every return to category selection, including after Back from
		// the item view.
		pItemListWindow.CloseItemList();
		this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect;
	}
	private void	UpdateCategorySelectFunc()
	{
		// Back does not return early, so if a category button was also pressed on the same call,
		// the block below overwrites nextStatus with InitItemVeiw and the category wins.
		if( StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back )
		{
			this.termStatus		= nsRecordOfBattle.eRecordOfBattleUIStatus.InitTop;
			this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect;
			this.nextStatus		= nsRecordOfBattle.eRecordOfBattleItemListStatus.Term;
		}
		
		if( this.pItemListWindow.PressBtn != nsRecordOfBattle.ItemListPressBtnc.None )
		{
			// Only button values 0 to 7 are treated as categories; the value is used directly as
			// the category index.
			bool isValidation = ( (int)this.pItemListWindow.PressBtn >= 0 )
								&& ( (int)this.pItemListWindow.PressBtn <= 7 );
			
			Debug.AssertMsg( isValidation, "no category of the recipe specified by the button!" );
			this.category_select						= (int)this.pItemListWindow.PressBtn;
			
			this.pItemListWindow.SelectedCategory		= this.category_select;
			// The window press is cleared so the same category press is not handled again on a
			// later call.
			this.pItemListWindow.PressBtn				= nsRecordOfBattle.ItemListPressBtnc.None;
			this.pItemListWindow.SetListType( this.category_select );
			this.pItemListWindow.SetItemCollecttionList();
			
			// The message number is 61000 + 841 + category × 2. For example, category 3 gives
			// 61000 + 841 + 6 = 61847, and the range 0 to 7 gives 61841 to 61855.
			int category_msg_no = 61000 + CtrlRecordOfBattleItemList.MSG_ID_ITEM_CATEGORY_HEAD + ( this.category_select * MSG_ID_ITEM_CATEGORY_STRIP );
			string category_str = MessageManager.GetCommonMsgBody( category_msg_no, true );
			this.pItemListWindow.SetSubTitleWindow( category_str, category_msg_no );
			this.pItemListWindow.SetSelectCategory( category_str, category_msg_no, this.category_select );
			
			this.pItemListWindow.EnableDispCompletionStarSelect( this.category_select );
			
			this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.TermCategorySelect;
			this.nextStatus		= nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw;
		}
	}
	private void	TermCategorySelectFunc()
	{
		this.itemListStatus	= this.nextStatus;
	}
	
	private void	InitItemVeiwFunc()
	{
		this.pItemListWindow.OpenItemList();
		this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateItemVeiw;
	}
	private void	UpdateItemVeiwFunc()
	{
		// If Back and Sort are both pressed on the same call, the Sort check comes later and sets
		// nextStatus to InitSort.
		if( StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back )
		{
			// Back is cleared here so that category selection, reached two calls later, does not
			// read the same press as Back to the top screen.
			StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn = PressCommonButton.None;
			
			this.pItemListWindow.CloseItemDesctiption();
			this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw;
			this.nextStatus		= nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect;
		}
		if( this.pItemListWindow.PressBtn == nsRecordOfBattle.ItemListPressBtnc.Sort )
		{
			this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.TermItemVeiw;
			this.nextStatus		= nsRecordOfBattle.eRecordOfBattleItemListStatus.InitSort;
		}
		
		// The description label is refreshed on every item-view update, including the call that
		// starts a transition.
		this.pItemListWindow.SetItemDescriptionLabel();
	}
	private void	TermItemVeiwFunc()
	{
		this.itemListStatus	= this.nextStatus;
	}
	
	private void	InitSortFunc()
	{
		// 確認セレクトウィンドウを開く
		int[] jpStringArray = new int[] { 60404, 60405, 60402 };
		// The KAN and HAN language codes use a two-button dialog with only the last two strings;
		// every other language uses all three strings in a three-button dialog.
		int[] hanStringArray = new int[] { 60405, 60402 };
		
		MessageWindow.Style style = MessageWindow.Style.MessageWithSelect3;
		
		int[] strAry = jpStringArray;
		switch( lang_func.GetLanguageCode() )
		{
		case eDQ_LANG_CODE.LANG_KAN:
		case eDQ_LANG_CODE.LANG_HAN:
			style = MessageWindow.Style.MessageWithSelect2;
			strAry = hanStringArray;
			break;
		default:
			break;
		}
		
		MessageWindowUtility.Open( 1271, style, MessageWindow.Position.Upper, false, true );
		MessageWindowUtility.SetButtonString( style, strAry );
		MessageWindowUtility.FadeBgWithRevert( false );
		
		// The back/close button, cursor and list flicking are turned off while the dialog is open;
		// TermSortFunc turns them back on.
		this.pBackCloseBtn.MoveWindow( false );
		this.pItemListWindow.LightCursor( false );
		this.pItemListWindow.SetListFlickAreaEnable( false );
		// Clears the Sort press that led here, so returning to the item view does not open the
		// dialog again right away.
		this.pItemListWindow.PressBtn	=  nsRecordOfBattle.ItemListPressBtnc.None;
		this.itemListStatus				= nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateSort;
	}
	private void	UpdateSortFunc()
	{
		MessageWindowUtility.InputResult result = MessageWindowUtility.GetInputResult();
		
		// Yes or the left button sorts by ID, the centre button sorts by READ, and No or the right
		// button cancels. In the two-button style only Yes and No can occur.
		switch ( result )
		{
		case MessageWindowUtility.InputResult.Yes:
		case MessageWindowUtility.InputResult.LeftOfSelect3:
			// [ソート適用しました]メッセージの表示
			MessageWindowUtility.Open( 1275, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true );
			
			// 未所持　優先ソートに設定
			this.pItemListWindow.SetSortMode( C_LISTMENU.MSORT.ID );
			this.pItemListWindow.SortedItem();
			this.pItemListWindow.SetItemCollecttionList();
			break;
		case MessageWindowUtility.InputResult.CenterOfSelect3:
			// [ソート適用しました]メッセージの表示
			MessageWindowUtility.Open( 1276, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true );
			
			// 図鑑No順ソートに設定
			this.pItemListWindow.SetSortMode( C_LISTMENU.MSORT.READ );
			this.pItemListWindow.SortedItem();
			this.pItemListWindow.SetItemCollecttionList();
			break;
		case MessageWindowUtility.InputResult.No:
		case MessageWindowUtility.InputResult.RightOfSelect3:
			// Only the cancel choices set result to Window and reach the TermSort transition. The
			// sort choices and all other results, including a direct Window, which falls to
			// default, return and leave the state at UpdateSort.
			result = MessageWindowUtility.InputResult.Window;
			break;
		default:
			return;
		}
		
		if( result != MessageWindowUtility.InputResult.Window )
		{
			return;
		}
		
		this.itemListStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.TermSort;
		this.nextStatus	= nsRecordOfBattle.eRecordOfBattleItemListStatus.InitItemVeiw;
	}
	private void	TermSortFunc()
	{
		// Undoes the changes InitSortFunc made before moving to the stage stored in nextStatus.
		this.pBackCloseBtn.MoveWindow( true );
		MessageWindowUtility.FadeBgWithRevert( true );
		this.pItemListWindow.LightCursor( true );
		this.pItemListWindow.SetListFlickAreaEnable( true );
		
		this.itemListStatus	= this.nextStatus;
	}
}
