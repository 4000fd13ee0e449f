/*
 * Drives the top window of the field tool menu for one party member. It builds that member's item
 * list, restores or corrects the member's saved cursor, and shows or hides the description, the
 * button group and the dispose-item button to match. Init must run first: it loads the per-member
 * cursor records and sets up the item list and the party target selector. ChangeList and
 * SetItemList rebuild the list whenever the member changes. SetItemList stores targetPlayerIndex,
 * which the empty-page message, button style and description code read later. Button settings
 * reach the base class from toolBtnSettingIndex through GetButtonSettingIndex.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FieldToolPanel_TopWindow : FieldToolWindowBase
{

	#region 定数

	/// <summary>
	/// ゲンゴロウ葉などのツールで1人メニューが開いているとき使う。
	/// </summary>
	public const int TYPE_TOOL_ONEPERSON = 1920;

	#endregion

	#region 変数
	/// <summary>
	/// Party order index of the member whose items are shown; SetItemList sets it, and the HP
	/// colour, description, button style and dispose-button code read it.
	/// </summary>
	int targetPlayerIndex;

	/// <summary>
	/// One saved cursor record per party slot, indexed by party order 0 to 3; an entry stays null
	/// when the buffer had no record for that member.
	/// </summary>
	CursorRecordData[]	recordLastCursor;


	// ゲンゴロウ葉などのツールのケース
	// それぞれLeft,Center,Rightボタンに設定する説明、ボタンテクスチャインデックス
	int[,,] toolBtnSettingIndex = new int[,,]{
		{ {0,0}, {0,0}, {0,0} },
		{ {4,0}, {0,0}, {0,0} },
		{ {5,2}, {0,1}, {0,0} },
		{ {2,4}, {1,3}, {6,5} },
	};

	/// <summary>
	/// Backing field for EnableDisposeItemButton; it starts true, and the setter acts only when the
	/// value actually changes.
	/// </summary>
	bool enableDisposeItemButton = true;

	UnityEngine.GameObject disposeItemButtonObj = null;

	#endregion

	#region 列挙型

	/// <summary>
	/// Values repeat because each group indexes a different list on the prefab tag (text, tween,
	/// invoke, child, area item, circular), so equal numbers from different groups must never be
	/// used on the same list.
	/// </summary>
	enum ListIndex {
		EmptyLabel = 0,

		WHLabel = 1,

		Label2 = 2,

		Label3 = 3,

		// Tween
		MoveTween = 0,
		WhatMoveTween = 1,
		WhoMoveTween = 2,
		WhichMoveTween = 3,

		//**************************************
		// Buttons
		//**************************************
		Invoke_Btn_11A = 0,

		// HasChild
		NoneGameObject = 0,
		OtherGameObject1 = 1,
		OtherGameObject2 = 2,
		OtherGameObject3 = 3,
		ListItemChild = 0,

		// For Invoke
		AreaItemItem = 0,
		NoneAreamItem = 1,
		AremItemChar = 2,

		ItemListCircular = 0,
	}

	/// <summary>
	/// Like ListIndex, each group indexes its own list: the Move entries index descTag.tweenList,
	/// and the label and invoke groups line up with the textList and setInvokeList passed to
	/// SetButtonSettingTargetList.
	/// </summary>
	enum DescIndex {
		Btn2RightLabel = 0,
		Btn3CenterLabel = 1,
		Btn3LeftLabel = 2,
		DescLabel = 3,
		Btn1Label = 4,
		Btn2LeftLabel = 5,
		Btn3RightLabel = 6,

		MoveTween = 0,
		MoveButtons = 1,
		MoveBtn1 = 2,
		MoveBtn2 = 3,
		MoveBtn3 = 4,

		InvokeBtn1 = 0,
		InvokeBtn2R = 1,
		InvokeBtn2L = 2,
		InvokeBtn3C = 3,
		InvokeBtn3L = 4,
		InvokeBtn3R = 5,
	}

	#endregion

	//@Override
	public override void Init()
	{
		// Cursor records are set up before any list is built, because SetItemList reads
		// recordLastCursor.
		InitCusrorRecord();

		// パーティ人数分
		recordLastCursor = new CursorRecordData[4];
		CursorRecordData tmpCursorData = null;
		// Buffer slots are numbered from 1 and recordLastCursor from 0, so slot i+1 fills entry i;
		// a null from the buffer leaves entry i null.
		for( int i=0;i<4;++i ) {
			// メモリ上のデータを取得する。
			tmpCursorData = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData( i+1 );
			if( tmpCursorData != null ) {
				// すべてをメモリに反映
				recordLastCursor[i] = tmpCursorData;
				// Each kept record is relabelled with its slot index and the one-person tool type.
				recordLastCursor[i].id = i;
				recordLastCursor[i].type = TYPE_TOOL_ONEPERSON;
			}
		}

		ResetShowDescriptionInfo();
		ResetShowButtonsInfo();
		ResetShowCharacterInfo();
		isPageNoItem = false;

		ResetLastTouchListItem();

		EnableActionCommandHistroy(true);

		InitFontColorByRate();

		// ツール用メソッドユーチリティ
		CreateToolMethod();

		InitItemList( windowPrefabTag.circularList[(int)ListIndex.ItemListCircular ], windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemItem] );
		ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemItem], 3 );

		InitDisplayTagIndex();

		// InitDisposeItemButton caches the button object so that later changes to
		// EnableDisposeItemButton can show or hide it.
		InitDisposeItemButton();

		CreatePartyPlayerTargetSelector();
		// The selector gets the child panel at ListItemChild and uses this window as the receiver
		// of its activate and double-tap callbacks. On confirmation it sends the message
		// ToUseMessage to the FieldTool state flow.
		partyPlayerTargetSelector.SetUseTargetButton( windowPrefabTag.prefabChildList[(int)ListIndex.ListItemChild ], this, StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get(), "ToUseMessage" );

		SetButtonSettingTargetList( descTag.textList, descTag.setInvokeList );
	}

	//@Override
    protected override void BeforeSetLabelTextAuto()
    {
        base.BeforeSetLabelTextAuto();
        // Tag item 0 of the empty-page label gets base 60, the same base that SetNoItemPage adds
        // the character ID to.
        SetTagItem(windowPrefabTag.textList[(int)ListIndex.EmptyLabel ], 0, 60, false);
    }

	//@Override
	public override void ChangeList( int charIndex )
	{
		// The list is moved back before it is rebuilt. SettingItemPanelFirst then applies window
		// visibility using the isPageNoItem value that SetItemList produced.
		windowPrefabTag.circularList[(int)ListIndex.ItemListCircular].MoveBack(false);
		SetItemList( charIndex );
		SettingItemPanelFirst();
	}

	//@Override
	public override void SetItemList( int charIndex )
	{
		// Stored before the validity check, so even an out-of-party index becomes the current
		// target.
		targetPlayerIndex = charIndex;

		// An index outside the party skips the whole rebuild; only the final MoveBack still runs.
		if( GUIUtility.IsPlayerIndex( targetPlayerIndex ) ) {

			// メモリ上のデータを設定しておく。
			SetCursorRecordData( recordLastCursor[targetPlayerIndex] );

			// アイテム一覧をこの人からみたときの内容に変更する。
			listPageData = utility.ApplyItemList( targetPlayerIndex, 12 );
			// ページ設定
			circularManager.SetLogicalPageNum( listPageData.totalPageNum );
			circularManager.ResetPageManager( true, true );
			circularManager.InitPageNum();

			ToolItemNoTouchEmptyListPage listManager = new ToolItemNoTouchEmptyListPage();
			CursorRecordData useRecordData = GetLastCursorRecordData();

			// With no record, a starting cursor is chosen. With a record, it is checked against
			// the new page data; a nonzero result triggers a correction, and the record is reset
			// if the correction fails.
			if( !useRecordData.IsSet() ) {
				// カーソル記録が無いとき：初期カーソル設定
				listManager.DecideInitialCursorPosition( listPageData, useRecordData );
				useRecordData.Dump();
			} else {
				// カーソル記録があるとき
				// 不正データのチェック
				int checkState = listManager.CheckCursorPosition( listPageData, useRecordData );
				if( checkState != 0 ) {
					// 不正データのとき：カーソル位置を補正する
					UIDebug.Log("CusorData is invald.");
					useRecordData.Dump();
					if( !( listManager.CorrectCursorPosition( checkState, listPageData, useRecordData ) ) ) {
						useRecordData.Reset();
					}
					useRecordData.Dump();
				}
			}

			// カーソル設定を反映してリスト表示
			isPageNoItem = listManager.SetUIAreaItemPanelFromListPageData( itemListItem.areaItemPanel, listPageData, useRecordData.GetPage(), SetNoItemPage );
			// Page and cursor both come from the record after any correction above.
			RestoreCursor(useRecordData.GetCursor());

			// ページ番号表示
			circularManager.SetPageNum();

			// ボタン表示
			SetButtonStyle();
			SetDescriptionTool();
			// Label colours follow the member's HP rate.
			SetFontColorByRate( GUIUtility.GetRateByHP(targetPlayerIndex) );

			circularManager.RestartInitialPanel();

			// The dispose-item button shows only when the member carries at least one unequipped
			// item.
			if( IsEnableDispDisposeItemButton(targetPlayerIndex) ) {
				EnableDisposeItemButton = true;
			} else {
				EnableDisposeItemButton = false;
			}
		}

		// Runs for every index, valid or not.
		circularManager.MoveBack(false);
	}

	/// <summary>
	/// アイテムなしページの設定
	/// </summary>
	/// <param name="sw">スイッチ</param>
	private void SetNoItemPage( bool sw, int pageNo )
	{
		// Passed as a callback to the list manager. When sw is true it shows a message in the
		// member's HP colour and clears the panel's touch info; when sw is false it only empties
		// the label.
		UILabel label = windowPrefabTag.textList[(int)ListIndex.EmptyLabel ];

		if( sw ) {

			// HP状態による色変更
			float rate = GUIUtility.GetRateByHP(targetPlayerIndex);
			Color hpFontColor = NGUIGlobalSetting.GetFontColorByHpRate( rate );
			label.color = hpFontColor;

			// テキスト設定
			int fixed_str_index = 61215;
			int charID = GUIUtility.GetUnitIDByOrder(targetPlayerIndex);
			// Example: character ID 2 gives 62 as the base for tag item 0 before the fixed string
			// 61215 is set.
			int base_after_str = 60 +  charID;
			SetTagItem( label, 0, base_after_str, false );
			SetLabelText( label, fixed_str_index );

			itemListItem.areaItemPanel.ClearTouchInfo();

		} else {
			label.text = string.Empty;
		}
	}

	//@Override
	public override int GetCharIndex()
	{
		return targetPlayerIndex;
	}

	/// <summary>
	/// 選択されているアイテムとこの人の状態から、表示するボタン設定を取得する
	/// </summary>
	//@Override
	protected override int GetButtonStyle( ref ToolMethod.ButtonType[] setButtons )
	{
		// Reads the item ID at the selected button position. The tool method combines it with the
		// current member to fill setButtons and to give the setting number returned here.
		int selectedBtnItemID = areaItemPanel.listItemsIndex[areaItemPanel.selectBtnIndex];

		// ツール用メソッドで設定を取得
		int settingNo = toolMethod.GetToolButtonStyle( targetPlayerIndex , selectedBtnItemID , ref setButtons);

		return settingNo;
	}

	/// <summary>
	/// ボタンが動く。
	/// </summary>
	/// <param name="bstyle">ボタン設定番号</param>
	//@Override
	protected override void SetButtonArrangement ( int bstyle )
	{
		// For styles 1 to 3, the matching MoveBtn tween plays with true and the other two with
		// false; any other value leaves all three tweens untouched.
		switch( bstyle ) {
		case 1:
			descTag.tweenList[(int)DescIndex.MoveBtn1].Play(true);
			descTag.tweenList[(int)DescIndex.MoveBtn2].Play(false);
			descTag.tweenList[(int)DescIndex.MoveBtn3].Play(false);
			break;
		case 2:
			descTag.tweenList[(int)DescIndex.MoveBtn1].Play(false);
			descTag.tweenList[(int)DescIndex.MoveBtn2].Play(true);
			descTag.tweenList[(int)DescIndex.MoveBtn3].Play(false);
			break;
		case 3:
			descTag.tweenList[(int)DescIndex.MoveBtn1].Play(false);
			descTag.tweenList[(int)DescIndex.MoveBtn2].Play(false);
			descTag.tweenList[(int)DescIndex.MoveBtn3].Play(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// ボタンごとの説明設定を取得する
	/// </summary>
	//@Override
	protected override int GetButtonSettingIndex( int x, int y ,int z )
	{
		// x picks a row (0 to 3), y the button (0 to 2) and z the entry (0 or 1). For example,
		// [2,0,0] is 5 and [2,0,1] is 2. Indexes out of range throw IndexOutOfRangeException.
		return toolBtnSettingIndex[x, y, z];
	}

	/// <summary>
	/// アイテムリストの表示
	/// </summary>
	//@Override
	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
		// タッチ描画
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SettingActiveListTouch();
		SetDescriptionTool();
	}

	private void SetDescriptionItemHave(UILabel label)
	{
		// The item ID is narrowed to short. The message is built on whatever label is passed in,
		// which lets the party selector reuse this routine with its own label.
		short item_id = (short)GetSelectedCarryItemID();

		CUserData userData = dq_main.SaveData.UserData;

		CMessage message = DescriptionMsg.AddLabel( label );
		// charID stays 0 when targetPlayerIndex is not a party index, so the equip checks then run
		// for unit 0.
		int charID = 0;
		if( GUIUtility.IsPlayerIndex( targetPlayerIndex ) ) {
			charID = GUIUtility.GetUnitIDByOrder( targetPlayerIndex );
		}

		// Equippable items get one of three messages (equipped by this member, can equip, cannot
		// equip); every other item gets the precious-item message.
		if( itemdata.IsEnableEquipItem( item_id ) == 1 ) {
			if( userData.CheckNowEquip( charID,item_id ) == 1) {
				// ー装備しているか
				DescriptionMsg.ItemHaveEquip( message, item_id, charID );
			} else if( itemdata.CheckEquipItemChara( item_id, charID ) != 0 ) {
				// ー装備できるか
				DescriptionMsg.ItemHaveCanEquip( message, item_id, charID );
			} else if( itemdata.CheckEquipItemChara( item_id, charID ) == 0 ) {
				// ー装備できないか
				DescriptionMsg.ItemHaveCanNotEquip( message, item_id );
			}
		} else {
			// ー大切な物か
			DescriptionMsg.ItemPrecious( message, item_id );
		}
	}

	#region 初期化

	//@Override
	protected override void InitItemList(
		NGUICircularListManager targetListManager,
		UIAreaItemPanelRadioButton targetAreaItemPanel)
	{
		base.InitItemList( targetListManager, targetAreaItemPanel );
		// ボタン設定文字列
		//---------------------
		SetActionButtonText( windowPrefabTag.textList[(int)ListIndex.WHLabel], 60101 );
		SetActionButtonText( windowPrefabTag.textList[(int)ListIndex.Label2], 60100 );
		SetActionButtonText( windowPrefabTag.textList[(int)ListIndex.Label3], 60102 );
	}

	//@Override
	protected override void InitDisplayTagIndex()
	{
		// 表示Tween設定
		whatTweenIndex = (int)ListIndex.WhatMoveTween;
		whoTweenIndex = (int)ListIndex.WhoMoveTween;
		whichTweenIndex = (int)ListIndex.WhichMoveTween;

		// descButtonTweener moves the whole button group, separately from the per-style MoveBtn
		// tweens used in SetButtonArrangement.
		descButtonTweener = descTag.tweenList[ (int)DescIndex.MoveButtons ];
	}

	#endregion

	/// <summary>
	/// 状態:アイテム一覧
	/// </summary>
	public void SettingItemPanelFirst()
	{
		// ウィンドウ描画設定
		ShowWhat( true );
		ShowHow( false );
		ShowWho( false );
		ShowCharacterWindow( false );

		bool showItemOtherWindow = false;
		// Description and buttons appear only when a window was requested and the page has items;
		// an empty page hides both.
		if( requestShowWindow && !isPageNoItem ) {
			showItemOtherWindow = true;
		}

		ShowDescriptionWindow( showItemOtherWindow );
		ShowButtonsWindow( showItemOtherWindow );
	}

	/// <summary>
	/// 状態:表示登録からの復帰時
	/// </summary>
	public override void SettingItemPanelDefault()
	{
		// Unlike SettingItemPanelFirst, this always hides the description and the buttons.
		ShowWhat( true );
		ShowHow( false );
		ShowWho( false );

		ShowDescriptionWindow( false );
		ShowCharacterWindow( false );
		ShowButtonsWindow( false );
	}

	#region AreaItemPanelItemからのコール

	private void ResetDecideWindow()
	{
		itemListItem.areaItemPanel.MoveDescriptionWindow(false);
	}

	#endregion

	#region AreaItemPanelRadioButtonからのコール

	public void SetDescriptionTool() {
		// When a party selector exists, it receives the same routine, so its description also
		// reflects the selected item and this member.
		SetDescriptionItemHave( descriptionText );
		// PartySelectがあるとき
		if( StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect != null ) {
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.DescriptionSetMethod = SetDescriptionItemHave;
		}
	}

	#endregion

	#region PartyPlayerTargetSelectorからの返答

	private void ActivateTargetPlayerInvoke()
	{
		// Forwards the area panel's activate callback, which SetUseTargetButton wires by name, to
		// the selector; it does nothing before the selector exists.
		if( partyPlayerTargetSelector != null ) {
			partyPlayerTargetSelector.ActivateTargetPlayerInvoke();
		}
	}

	private void TwiceTapTargetPlayerInvoke()
	{
		if( partyPlayerTargetSelector != null ) {
			partyPlayerTargetSelector.TwiceTapTargetPlayerInvoke();
		}
	}

	#endregion

	#region 「まもる」ボタン

	private void InitDisposeItemButton()
	{
		// The first invoke entry is bound by name to PressDisposeItem, and its object is cached
		// for the visibility setter.
		UIButtonInvoke tmpInvoker =  windowPrefabTag.setInvokeList[(int)ListIndex.Invoke_Btn_11A];
		UIButtonInvoke.SetInvokeParameter( tmpInvoker, this, "PressDisposeItem", 0f );
		disposeItemButtonObj = tmpInvoker.gameObject;
		// The field already starts true, so this assignment does not toggle the object.
		EnableDisposeItemButton = true;
	}

	private void PressDisposeItem()
	{
		StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool( FieldMenuCommand.Sub.Dispose );
	}
	#endregion

	#region 「まもる」ボタン限定処理

	public bool EnableDisposeItemButton
	{
		get{
			return enableDisposeItemButton;
		}
		set{
			// Only a change of value reaches the scene. The flag still updates while the object is
			// null, but nothing is shown or hidden then.
			if( enableDisposeItemButton != value ) {
				enableDisposeItemButton = value;
				if( disposeItemButtonObj != null ) {
					GUIUtility.SetActiveRecursively( disposeItemButtonObj, enableDisposeItemButton );
				}
			}
		}
	}

	/// <summary>
	/// sw maps straight onto EnableDisposeItemButton.
	/// </summary>
	private void SetDispDisposeItemButton( bool sw, int totalIndex, int currentIndex )
	{
		if( sw ) {
			EnableDisposeItemButton = true;
		} else {
			EnableDisposeItemButton = false;
		}
	}

	/// <summary>
	/// 「まもる」のボタンを表示するかを計算して返す
	/// </summary>
	/// <returns>The enable disp dispose item button.</returns>
	/// <param name="partyOrderIndex">Party order index.</param>
	private bool IsEnableDispDisposeItemButton( int partyOrderIndex )
    {
		bool isEnableDispDisposeItemButton = false;
  		int unitID = GUIUtility.GetUnitIDByOrder( partyOrderIndex );
        CUserData userData = dq_main.SaveData.UserData;
        CPartyItemData partyItemData = dq_main.SaveData.UserData.PartyItemData;

        // アイテム持ち物数を数える
        int carryItemNum = 0;
        // Counts the member's 12 slots, skipping empty ones (item 0) and equipped ones. For
        // example, 3 items with 2 equipped counts 1, so the button shows; an inventory that is
        // empty or fully equipped hides it.
        for (int i = 0; i < 12; i++)
        {
            int itemno = partyItemData.GetItemListNo(unitID, i);

            if (itemno == 0) { continue; }
			// 装備しているかどうか
            if (userData.CheckEquipListNo(unitID, i) == 1) { continue; }

            carryItemNum++;
        }

        if (carryItemNum > 0)
        {
            isEnableDispDisposeItemButton = true;
        }

		return isEnableDispDisposeItemButton;
	}

	#endregion

}
