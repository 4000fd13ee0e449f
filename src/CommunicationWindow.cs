/*
 * Drives a multi-panel window made of a code display list, a code input panel, a common dialog and
 * a save-data selection panel, mostly by playing tweens and filling labels on prefab children.
 * Button handlers do nothing but record an ePressBtn value, which outside code reads through
 * PressBtn and resets with ClearPressBtn. Campaign codes and obtained items are first buffered
 * with AddDispCode and AddGetItem, and appear only when SetContentsCodeDisplayWindow or
 * SetItemListSelectDataWindow runs. Init must run first: it registers the handlers, caches
 * components and builds the list of existing save slots. The circular list manager then calls back
 * into SetSaveDataInfo whenever the selected slot page changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommunicationWindow : ShopDelayWindow
{
  // ============================== 変数(static) ============================== //

  // 定数
  private const int DISP_CODE_NUM = 3; // CLIPSCROLLの画面に表示するコードの数

  /// <summary>
  /// Caps m_listDispCode through AddDispCode and sets how many clip-scroll rows get blanked;
  /// eClipScrollListIndex has exactly 20 entries per block, so raising this needs more entries
  /// there.
  /// </summary>
  public const int DISP_CODE_MAX = 20; // 表示コードの最大数
  /// <summary>
  /// Caps m_listGetItem through AddGetItem; SetItemListSelectDataWindow picks a tween by Count-2,
  /// and eSelectDataListIndex only defines tweens for counts 2 to 10.
  /// </summary>
  public const int GET_ITEM_MAX = 10; // 取得アイテムの最大数

  // 変数
  private UIDraggablePanel m_dispCodeDraggablePanel;
  private NGUICircularListManager m_saveDataCircularListManager;
  /// <summary>
  /// Index into m_listEnableSaveSlot, not a save slot number; GetCurrentSaveSlot converts it.
  /// </summary>
  private int m_currentSaveSlotIndex;
  /// <summary>
  /// Physical page 0 or 1, choosing Child_SaveData1 or Child_SaveData2 as the panel that
  /// SetSaveDataInfo fills.
  /// </summary>
  private int m_currentPageIndex;
  /// <summary>
  /// Which of the four input frames (0 to 3) was tapped last, set together with
  /// ePressBtn.InputBase.
  /// </summary>
  private int m_lastTappedInputBase;
  private bool m_isFocusCodeInputField;
  
  /// <summary>
  /// Holds a single press; a second press before it is read overwrites the first, and the value
  /// stays until ClearPressBtn.
  /// </summary>
  private CommunicationWindow.ePressBtn m_pressBtn;
  private List<DispCodeInfo> m_listDispCode = new List<DispCodeInfo>(DISP_CODE_MAX); // 表示されるキャンペーンの情報一覧
  private List<ItemInfo> m_listGetItem = new List<ItemInfo>(GET_ITEM_MAX); // 取得アイテム情報一覧
  /// <summary>
  /// Slot numbers of existing saves in ascending order; logical page n of the circular list shows
  /// slot m_listEnableSaveSlot[n], e.g. with saves in slots 0 and 2 the list is [0, 2] and page 1
  /// shows slot 2.
  /// </summary>
  private List<int> m_listEnableSaveSlot = new List<int>(); // 表示される更新データスロット一覧


  // ============================== 関数(public) ============================== //

  public CommunicationWindow.ePressBtn PressBtn
  {
    set { m_pressBtn = value; }
    get { return m_pressBtn; }
  }

  // 初期化処理
  public override void Init()
  {
    // Label message id becomes 65000 + 308 = 65308.
    int msgId = 308;
    SetLabelText( GetTagCommonWindow().textList[(int)eCommonListIndex.Text_BtnTopCloud], 65000 + msgId );

    // コードのイベント処理設定
    for ( int i = 0; i < 4; ++i )
    {
      // For i = 0..3 this binds Invoke_InputBase1..4 (indices 1 to 4) to the names
      // PressInputBase0..PressInputBase3, which must keep matching the public wrappers below.
      UIButtonInvoke.SetInvokeParameter( GetTagCodeInputWindow().setInvokeList[(int)eCodeInputListIndex.Invoke_InputBase1+i], this, "PressInputBase"+i, 0f );
    }
    UIButtonInvoke.SetInvokeParameter( GetTagCodeInputWindow().setInvokeList[(int)eCodeInputListIndex.Invoke_BtnDecide], this, "PressInputDecide", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnOK], this, "PressCommonOK", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnYes], this, "PressCommonYes", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnNo], this, "PressCommonNo", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopInput], this, "PressCommonTopInput", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGet], this, "PressCommonTopGet", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopGameInfo], this, "PressCommonTopGameInfo", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnTopCloud], this, "PressCommonTopCloud", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnCloudSave], this, "PressCommonCloudSave", 0f );
    UIButtonInvoke.SetInvokeParameter( GetTagCommonWindow().setInvokeList[(int)eCommonListIndex.Invoke_BtnCloudLoad], this, "PressCommonCloudLoad", 0f );

    UIButtonInvoke.SetInvokeParameter( GetTagSelectDataWindow().setInvokeList[(int)eSelectDataListIndex.Invoke_BtnDecide], this, "PressSelectDecide", 0f );

    // スライドバーのコード表示Panelへの連動設定
    m_dispCodeDraggablePanel = GetTagClipScroll().gameObject.GetComponent<UIDraggablePanel>();

    // 選択データリストの情報を更新
    m_listEnableSaveSlot.Clear();
    // The list is rebuilt from scratch on every Init; TrimExcess also releases its spare capacity.
    m_listEnableSaveSlot.TrimExcess();
    // Checks slots 0, 1 and 2, cast to eSaveCommonProcess; empty slots are skipped, so list
    // positions and slot numbers can differ.
    for( int i = 0; i < 3; ++i )
    {
      // スロットの中が空じゃなければ表示する
      if( SaveDataAccessor.ForNormal.exist((eSaveCommonProcess)i) )
      {
        m_listEnableSaveSlot.Add( i );
      }
    }

    m_saveDataCircularListManager = GetTagSelectDataWindow().gameObject.GetComponentInChildren<NGUICircularListManager>();
    // The page count equals the number of existing slots, so logical page indices reported to
    // WhenChangeSelectSaveSlot are valid positions in m_listEnableSaveSlot.
    m_saveDataCircularListManager.SetLogicalPageNum( m_listEnableSaveSlot.Count );
    // Paging forward and back both end in the same refresh, so direction does not matter to the
    // display.
    m_saveDataCircularListManager.SetDelegateWhenMoveForward( WhenChangeSelectSaveSlot );
    m_saveDataCircularListManager.SetDelegateWhenMoveBack( WhenChangeSelectSaveSlot );

    // Must come after the manager lookup above, because the reset calls RestartInitialPanel on it.
    ResetSelectSaveDataIndex();
  }

  /// <summary>
  /// 背景の明暗設定
  /// </summary>
  /// <param name="bDisp">true:明るい false:暗い</param>
  public void SetDispBG( bool bDisp )
  {
    windowPrefabTag.otherGameObjectList[(int)eListIndex.GameObject_BlackBG].SetActive( bDisp );
  }

  /// <summary>
  /// コード表示WindowのTween設定
  /// </summary>
  /// <param name="bForward">true:スライドイン false:スライドアウト</param>
  public void MoveCodeDisplayWindow( bool bForward )
  {
    windowPrefabTag.tweenList[(int)eListIndex.Tween_In_CodeDisplayWindow].Play( bForward );
  }

  /// <summary>
  /// コード表示Window内のコンボボックス更新
  /// </summary>
  public void SetContentsCodeDisplayWindow()
  {
    // スライドバーの表示有無を設定
    PrefabChildTag objSlideBar = GetTagSlideBar();
    // The slide bar is activated here whatever the number of codes, including zero.
    bool bSlideBarDisp = true;
    objSlideBar.gameObject.SetActive( bSlideBarDisp );
    
    // 表示をクリア
    ClearContentsCodeDisplayWindow();

    // 取得コード数が0なら以下の設定はしない
    if( m_listDispCode.Count <= 0 ){ return; }

    // 表示設定
    PrefabChildTag objClipScroll = GetTagClipScroll();
    // Count never exceeds DISP_CODE_MAX thanks to AddDispCode, so each offset stays inside its
    // 20-entry block; for i = 2 it writes Title index 22, Ex index 42, Label index 2 and button
    // index 2.
    for( int i = 0; i < m_listDispCode.Count; ++i )
    {
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Title01+i].text = m_listDispCode[i].campaignTitle;
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Ex01+i].text = m_listDispCode[i].campaignInfo;
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Label01+i].text = m_listDispCode[i].campaignCode;
      objClipScroll.setInvokeList[(int)eClipScrollListIndex.Invoke_Btn01+i].gameObject.SetActive( true );
    }
    // The scroll panel is reset after the rows change, so the new list is shown from its start.
    m_dispCodeDraggablePanel.ResetPosition();
  }

  /// <summary>
  /// Blanks every one of the DISP_CODE_MAX rows and hides their buttons, whatever the current list
  /// length.
  /// </summary>
  private void ClearContentsCodeDisplayWindow()
  {
    PrefabChildTag objClipScroll = GetTagClipScroll();
    for( int i = 0; i < DISP_CODE_MAX; ++i )
    {
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Title01+i].text = string.Empty;
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Ex01+i].text = string.Empty;
      objClipScroll.textList[(int)eClipScrollListIndex.Text_Label01+i].text = string.Empty;
      objClipScroll.setInvokeList[(int)eClipScrollListIndex.Invoke_Btn01+i].gameObject.SetActive( false );
    }
  }

  /// <summary>
  /// コード入力WindowのTween設定
  /// </summary>
  /// <param name="bForward">true:スライドイン false:スライドアウト</param>
  public void MoveCodeInputWindow( bool bForward )
  {
    windowPrefabTag.tweenList[(int)eListIndex.Tween_In_CodeInputWindow].Play( bForward );
  }

  /// <summary>
  /// 共通Windowの親コンテンツのTween設定
  /// </summary>
  /// <param name="bForward">true:スライドイン false:スライドアウト</param>
  public void MoveCommonWindow( bool bForward )
  {
    windowPrefabTag.tweenList[(int)eListIndex.Tween_In_CommonWindow].Play( bForward );
  }

  public void SetTopButtonCommonWindow ( bool bCanConnectServer )
  {
    // The same tween serves both states: reachable server plays it in reverse, unreachable plays
    // it forward.
    if ( bCanConnectServer )
    {
      windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_CommonTopToEazy].PlayReverse();
    }
    else
    {
      windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_CommonTopToEazy].PlayForward();
    }
  }

  public void SetCloudMenuCommonWindow ( bool bForward, bool bCanConnectServer )
  {
    TweenPlayBase tween;

    // The tween depends on which top layout is showing, chosen by server reachability; bForward
    // only sets the direction.
    if ( bCanConnectServer )
    {
      tween = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_CommonTopToCloud];
    }
    else
    {
      tween = windowPrefabTag.tweenSpecialPlayList[(int)eListIndex.TweenSpecial_CommonEazyToCloud];
    }
    if ( bForward )
    {
      tween.PlayForward();
    }
    else
    {
      tween.PlayReverse();
    }
  }

  /// <summary>
  /// 引っ張ってくるWindowの設定
  /// </summary>
  /// <param name="type">引っ張ってくるウィンドウの種類</param>
  public void SetTypeCommonWindow( eCommonWindowType type )
  {
    PrefabChildTag objCommonWindow = GetTagCommonWindow();
    // Relies on eCommonWindowType order matching Tween_In_BtnOK, Tween_In_BtnYesNo,
    // Tween_In_NowLoading, Tween_In_BtnTop; e.g. Load (2) plays Tween_In_NowLoading forward and
    // the other three in reverse, while None (-1) matches none and closes all four.
    for ( int i=0; i<(int)eCommonWindowType.Num; i++ )
    {
      objCommonWindow.tweenList[(int)eCommonListIndex.Tween_In_BtnOK + i].Play( i == (int)type );
    }

    // Every type except Top also plays the scale tween with false; Top leaves the scale untouched
    // for SetScaleCommonWindow to control.
    if ( type != eCommonWindowType.Top )
    {
      SetScaleCommonWindow( false );
    }
  }

  public void SetScaleCommonWindow( bool bSmall )
  {
    PrefabChildTag objCommonWindow = GetTagCommonWindow();

    objCommonWindow.tweenList[(int)eCommonListIndex.Tween_Scale_Window].Play( bSmall );
  }

  /// <summary>
  /// 選択データWindowのTween設定
  /// </summary>
  /// <param name="bForward">true:スライドイン false:スライドアウト</param>
  public void MoveSelectDataWindow( bool bForward )
  {
    windowPrefabTag.tweenList[(int)eListIndex.Tween_In_SelectDataWindow].Play( bForward );
  }

  /// <summary>
  /// 全てのWindowをスライドアウト
  /// </summary>
  public void MoveOutWindowAll()
  {
    // Plays each entry in tweenList backwards, in index order.
    for ( int i=0; i<windowPrefabTag.tweenList.Length; i++ )
    {
      windowPrefabTag.tweenList[i].Play( false );
    }
  }

  public bool IsClosedWindowAll()
  {
    for ( int i=0; i<windowPrefabTag.tweenList.Length; i++ )
    {
      // 閉じきってなかったらfalse
      if ( windowPrefabTag.tweenList[i].tweenFactor > 0.01f )
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// Afterwards PressBtn reads None until the next handler fires.
  /// </summary>
  public void ClearPressBtn()
  {
    this.PressBtn = ePressBtn.None;
  }

  /// <summary>
  /// コード入力窓のボタンを押したときの通知関数
  /// </summary>
  public void PressInputBase0()
  {
    PressInputBase( 0 );
  }
  public void PressInputBase1()
  {
    PressInputBase( 1 );
  }
  public void PressInputBase2()
  {
    PressInputBase( 2 );
  }
  public void PressInputBase3()
  {
    PressInputBase( 3 );
  }
  /// <summary>
  /// The index is stored before PressBtn is set, so a reader that sees InputBase can already get
  /// the frame from GetLastTappedFrameCodeInput.
  /// </summary>
  private void PressInputBase( int index )
  {
    m_lastTappedInputBase = index;
    this.PressBtn = ePressBtn.InputBase;
  }

  /// <summary>
  /// コード入力窓の決定ボタンを押したときの通知関数
  /// </summary>
  public void PressInputDecide()
  {
    this.PressBtn = ePressBtn.InputDecide;
  }

  /// <summary>
  /// コモン窓のOKボタンを押したときの通知関数
  /// </summary>
  public void PressCommonOK()
  {
    this.PressBtn = ePressBtn.CommonOK;
  }

  /// <summary>
  /// コモン窓のはいボタンを押したときの通知関数
  /// </summary>
  public void PressCommonYes()
  {
    this.PressBtn = ePressBtn.CommonYes;
  }

  /// <summary>
  /// コモン窓のいいえボタンを押したときの通知関数
  /// </summary>
  public void PressCommonNo()
  {
    this.PressBtn = ePressBtn.CommonNo;
  }

  /// <summary>
  /// コモン窓のID入力ボタンを押したときの通知関数
  /// </summary>
  public void PressCommonTopInput()  // ID入力を押される
  {
    this.PressBtn = ePressBtn.CommonTopInput;
  }

  /// <summary>
  /// コモン窓のデータ取得ボタンを押したときの通知関数
  /// </summary>
  public void PressCommonTopGet()  // データ取得を押される
  {
    this.PressBtn = ePressBtn.CommonTopGet;
  }

  /// <summary>
  /// コモン窓のキャンペーン情報ボタンを押したときの通知関数
  /// </summary>
  public void PressCommonTopGameInfo()
  {
    this.PressBtn = ePressBtn.CommonTopGameInfo;
  }

  /// <summary>
  /// コモン窓のクラウドボタンを押したときの通知関数
  /// </summary>
  public void PressCommonTopCloud()
  {
    this.PressBtn = ePressBtn.CommonTopCloud;
  }

  /// <summary>
  /// コモン窓のクラウドセーブボタンを押したときの通知関数
  /// </summary>
  public void PressCommonCloudSave()
  {
    this.PressBtn = ePressBtn.CommonCloudSave;
  }

  /// <summary>
  /// コモン窓のクラウドロードボタンを押したときの通知関数
  /// </summary>
  public void PressCommonCloudLoad()
  {
    this.PressBtn = ePressBtn.CommonCloudLoad;
  }

  /// <summary>
  /// 選択データ窓のボタンを押したときの通知関数
  /// </summary>
  public void PressSelectDecide()
  {
    this.PressBtn = ePressBtn.SelectDecide;
  }


  // -------- 表示コード用 -------- //
  public void AddDispCode( DispCodeInfo dispCodeInfo )
  {
    // An entry is dropped without notice when any string is null or 20 entries are already stored;
    // empty strings are accepted.
    if( null == dispCodeInfo.campaignTitle ||
      null == dispCodeInfo.campaignInfo ||
      null == dispCodeInfo.campaignCode ||
      DISP_CODE_MAX <= m_listDispCode.Count
      ){ return; }

    m_listDispCode.Add( dispCodeInfo );
  }

  // 表示コード情報のクリア
  public void ClearDispCode()
  {
    m_listDispCode.Clear();
    // TrimExcess releases the capacity that was reserved for DISP_CODE_MAX, so later adds grow the
    // list again.
    m_listDispCode.TrimExcess();
  }

  // 表示コード情報の取得
  public int GetNumDispCode()
  {
    return m_listDispCode.Count;
  }


  // -------- 取得アイテム用 -------- //
  public void AddGetItem( ItemInfo itemInfo )
  {
    // Only the count is checked; any id and num, including duplicates, are accepted up to 10
    // entries.
    if( GET_ITEM_MAX <= m_listGetItem.Count )
    {
      return;
    }

    m_listGetItem.Add( itemInfo );
  }

  // 取得アイテム情報のクリア
  public void ClearGetItem()
  {
    m_listGetItem.Clear();
    m_listGetItem.TrimExcess();
  }

  // 取得アイテム情報の取得
  public int GetNumGetItem()
  {
    return m_listGetItem.Count;
  }


  // Tagの取得
  public PrefabChildTag GetTagCodeDisplayWindow()
  {
    return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CodeDisplayWindow];
  }
  public PrefabChildTag GetTagCodeInputWindow()
  {
    return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CodeInputWindow];
  }
  public PrefabChildTag GetTagCommonWindow()
  {
    return windowPrefabTag.prefabChildList[(int)eListIndex.Child_CommonWindow];
  }
  public PrefabChildTag GetTagSelectDataWindow()
  {
    return windowPrefabTag.prefabChildList[(int)eListIndex.Child_SelectDataWindow];
  }
  public PrefabChildTag GetTagItemList()
  {
    return GetTagSelectDataWindow().prefabChildList[(int)eSelectDataListIndex.Child_ItemList];
  }
  /// <summary>
  /// Contents is reached through the code display window, and ClipScroll and SlideBar are both
  /// children of Contents.
  /// </summary>
  private PrefabChildTag GetTagContents()
  {
    return GetTagCodeDisplayWindow().prefabChildList[(int)eCodeDisplayListIndex.Child_Contents];
  }
  private PrefabChildTag GetTagClipScroll()
  {
    return GetTagContents().prefabChildList[(int)eContentsListIndex.Child_ClipScroll];
  }
  private PrefabChildTag GetTagSlideBar()
  {
    return GetTagContents().prefabChildList[(int)eContentsListIndex.Child_SlideBar];
  }
  
  public void SetEnabledInputDecideButton( bool enabled )
  {
    // The decide button's own object and every UIWidget beneath it are passed together to
    // EnableObject.
    GameObject decideGo = GetTagCodeInputWindow().setInvokeList[(int)eCodeInputListIndex.Invoke_BtnDecide].gameObject;
    UIWidget[] decideWds = decideGo.GetComponentsInChildren<UIWidget>();
    EnableObject( decideGo, enabled, decideWds );
  }
  
  public void SetEnabledSelectDataDecideButton( bool enabled )
  {
    GameObject decideGo = GetTagSelectDataWindow().setInvokeList[(int)eSelectDataListIndex.Invoke_BtnDecide].gameObject;
    UIWidget[] decideWds = decideGo.GetComponentsInChildren<UIWidget>();
    EnableObject( decideGo, enabled, decideWds );
  }

  public void SetEnabledSelectSubMessage( bool enabled )
  {
    GetTagSelectDataWindow().textList[(int)eSelectDataListIndex.Text_SubMessage].enabled = enabled;
  }

  public void SetEnabledSelectArrowButton( bool enabled )
  {
    // Index 0 is Tween_BtnNextBack; it plays forward when the arrows are disabled and in reverse
    // when they are enabled.
    GetTagSelectDataWindow().tweenList[0].Play(!enabled);
  }

  /// <summary>
  /// 選択データ画面でアイテムリストを更新
  /// </summary>
  public void SetItemListSelectDataWindow()
  {
    // Rows are blanked and their point objects hidden first, so rows past the new count do not
    // keep earlier items.
    ClearItemListSelectDataWindow();

    UILabel listTitle = GetTagSelectDataWindow().textList[(int)eSelectDataListIndex.Text_Message];
    // The title is set before the empty check, so it appears even when there are no items.
    SetLabelText( listTitle, 65323 );

    // 取得アイテム数が0なら以下の設定はしない
    if( m_listGetItem.Count <= 0 ){ return; }

    PrefabChildTag objItemList = GetTagItemList();
    for( int i = 0; i < m_listGetItem.Count; ++i )
    {
      UILabel itemName = objItemList.textList[(int)eItemListListIndex.Text_Name01+i];
      UILabel itemValue = objItemList.textList[(int)eItemListListIndex.Text_Value01+i];
      UILabel labelX = objItemList.textList[(int)eItemListListIndex.Text_X01+i];

      // The item tag uses 10000 + id, e.g. id 5 gives 10005; tags are set on each label before
      // SetLabelText applies its message.
      SetTagItem( itemName, 0, 10000 + m_listGetItem[i].id, false );
      SetLabelText( itemName, 65360 );
      SetTagValue( itemValue, 0, m_listGetItem[i].num, false );
      SetLabelText( itemValue, 65361 );
      SetLabelText( labelX, 60505 );

      objItemList.otherGameObjectList[(int)eItemListListIndex.GameObject_Point01+i].SetActive( true );
    }

    // 取得アイテムのNUMに応じてアイテム一覧の表示のアニメーションを再生する
    if( 1 == m_listGetItem.Count )
    {
      // A single item plays the SetItemNum10 tween in reverse instead of using a count-based
      // entry.
      GetTagSelectDataWindow().tweenSpecialPlayList[(int)eSelectDataListIndex.TweenSpecial_SetItemNum10].PlayReverse();
    }
    else
    {
      // Count 2 maps to index 0 (SetItemNum02) and count 10 to index 8 (SetItemNum10); AddGetItem
      // keeps the count at 10 or less.
      GetTagSelectDataWindow().tweenSpecialPlayList[m_listGetItem.Count-2].PlayForward();
    }
  }

  private void ClearItemListSelectDataWindow()
  {
    PrefabChildTag objItemList = GetTagItemList();
    for( int i = 0; i < GET_ITEM_MAX; ++i )
    {
      objItemList.textList[(int)eItemListListIndex.Text_Name01+i].text = string.Empty;
      objItemList.textList[(int)eItemListListIndex.Text_Value01+i].text = string.Empty;
      objItemList.textList[(int)eItemListListIndex.Text_X01+i].text = string.Empty;
      objItemList.otherGameObjectList[(int)eItemListListIndex.GameObject_Point01+i].SetActive( false );
    }
  }


  /// <summary>
  /// 選択データ画面でスロット内容を更新
  /// </summary>
  /// <param name="saveSlot">スロット番号</param>
  /// <param name="currentPage">列番号(0 or 1)</param>
  public bool SetSaveDataInfo( int saveSlot, int currentPage )
  {
    // 表示するデータ
    PrefabChildTag selectDataPage = GetTagSelectDataWindow().prefabChildList[(int)eSelectDataListIndex.Child_SaveData1+currentPage];
    // currentPage 0 or 1 picks the first or second save page child; the face icons sit inside it.
    PrefabChildTag saveDataList = selectDataPage.prefabChildList[(int)eSaveDataListIndex.Child_FaceIcon];
    UILabel[] textLabel = {
      selectDataPage.textList[(int)eSaveDataListIndex.Text_Name],
      selectDataPage.textList[(int)eSaveDataListIndex.Text_Time],
      selectDataPage.textList[(int)eSaveDataListIndex.Text_Place] };
    // Array order, not enum order, decides which object a charaID picks: charaID 1 takes
    // GameObject_Yangus (index 3) and charaID 3 takes GameObject_Kukulu (index 2).
    GameObject[] termsFaceIconList = {
      saveDataList.otherGameObjectList[(int)eFaceIconListIndex.GameObject_Eight],
      saveDataList.otherGameObjectList[(int)eFaceIconListIndex.GameObject_Yangus],
      saveDataList.otherGameObjectList[(int)eFaceIconListIndex.GameObject_Jessica],
      saveDataList.otherGameObjectList[(int)eFaceIconListIndex.GameObject_Kukulu]
    };
    // Same order as the icon array, so charaID 1 takes textList[7] and charaID 3 takes
    // textList[5].
    UILabel[] termsTextList = {
      saveDataList.textList[(int)eFaceIconListIndex.Text_EightPoint],
      saveDataList.textList[(int)eFaceIconListIndex.Text_YangusPoint],
      saveDataList.textList[(int)eFaceIconListIndex.Text_JessicaPoint],
      saveDataList.textList[(int)eFaceIconListIndex.Text_KukuluPoint]
    };

    // スロット中身の初期化
    textLabel[0].text = string.Empty;
    textLabel[1].text = string.Empty;
    textLabel[2].text = string.Empty;
    // All four icons go to one fixed local position (700, -600) and lose their text; later only
    // current party members are moved to a slot position.
    Vector3 outDispPos = new Vector3( 700f, -600f, 0.0f );
    for( int i = 0; i < 4; ++i )
    {
      termsFaceIconList[i].transform.localPosition = outDispPos;
      termsTextList[i].text = string.Empty;
    }

    // 指定のスロットにデータがなければ、エラーを吐く
    if( SaveDataAccessor.ForNormal.exist((eSaveCommonProcess)saveSlot) == false ){ UIDebug.Log( "CommunicationWindow.SetSaveDataInfo():InvalidSaveSlot:" + saveSlot); return false; }

    // ロードに成功したら、表示を更新
    CDqSaveData saveSlotData = new CDqSaveData();
    // Reached only for a slot that exists; if the load fails the method returns false and the page
    // stays blank from the reset above.
    if( saveSlotData.Load((eSaveCommonProcess)saveSlot, null) )
    {
      // Displayed number is one-based: slot 0 shows 1.
      int dispLoadNum = saveSlot+1;

      SetTagValue( textLabel[0], 0, dispLoadNum, false );
      // A FileAttr of 1 appends a star to the player name.
      SetTagString( textLabel[0], 0, saveSlotData.UserData.PlayerName + ((saveSlotData.FileAttr == 1) ? "★" : string.Empty), false );
      SetLabelText( textLabel[0], 65331 );
      // Play time in seconds is turned into an hour/minute string by MsgUtility.
      SetTagString( textLabel[1], 1, MsgUtility.GetHourMinString(saveSlotData.PlayTimeSec), false );
      SetLabelText( textLabel[1], 65332 );
      SetTagString( textLabel[2], 2, FieldSaveInfo.GetSaveMapName( saveSlotData.SaveMapNo ),false );
      SetLabelText( textLabel[2], 65333 );

      CUserData userData = saveSlotData.UserData;

      // GetNowPartyLine fills these four entries with character ids for the current party.
      int[] partyIndex = new int[4];

      // パーティ情報の取得
      userData.GetNowPartyLine( partyIndex, CUserData.eGETPARTYLINEMODE.GETPARTYLINE_NORMAL );

      for ( int i=0; i<4; i++ )
      {
        int charaID = partyIndex[i];

        // A negative id ends the party list, so the remaining icons stay at the reset position.
        if ( charaID < 0 ) {break;}

        int g_index = 0 + i;

        // Party position i takes the i-th position marker, and charaID decides which icon is moved
        // there.
        termsFaceIconList[charaID].transform.localPosition = saveDataList.positionList[g_index].transform.localPosition;

        // Tag index and message id both follow charaID: charaID 2 uses tag 3 and message 65336.
        SetTagValue( termsTextList[charaID], 1+charaID, userData.GetLevel(charaID, 1), false );
        SetLabelText( termsTextList[charaID], 65334 + charaID );

        // Scenario
        CScenario sc = saveSlotData.Scenario;
        bool bQueenSavePurpose = sc.GetBitFlag(2);
        bool bSwordmanHero = sc.GetBitFlag(21);
        // The flags do not change inside the loop, so when bit 2 is clear and bit 21 is set the
        // loop always stops after i = 0 and only the first member is shown.
        if ( !bQueenSavePurpose && bSwordmanHero ) { break; }
      }

      return true;
    }

    return false;
  }
  
  /// <summary>
  /// Registered for both paging directions in Init; the logical index selects the slot number from
  /// m_listEnableSaveSlot and the physical index selects which of the two pages is filled.
  /// </summary>
  public void WhenChangeSelectSaveSlot(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
  {
    m_currentSaveSlotIndex = currentLogicalPageIndex;
    m_currentPageIndex = setPhysicalPageIndex;

    SetSaveDataInfo( m_listEnableSaveSlot[m_currentSaveSlotIndex], m_currentPageIndex );
    UIDebug.Log( "ChangeSelectSaveSlot:" + m_listEnableSaveSlot[m_currentSaveSlotIndex] );
  }

  // 現在選択中のセーブスロット番号を返す
  public int GetCurrentSaveSlot()
  {
    // Needs at least one enabled slot; with an empty list the indexer throws
    // ArgumentOutOfRangeException.
    return m_listEnableSaveSlot[m_currentSaveSlotIndex];
  }

  public int GetNumEnableSabeSlot()
  {
    return m_listEnableSaveSlot.Count;
  }

  public void ResetSelectSaveDataIndex()
  {
    m_currentSaveSlotIndex = 0;
    m_currentPageIndex = 0;
    // The panel restarts first and page 0 is then filled with the first existing slot; with no
    // existing slot nothing is filled.
    m_saveDataCircularListManager.RestartInitialPanel();

    if( 0 < m_listEnableSaveSlot.Count )
    {
      SetSaveDataInfo( m_listEnableSaveSlot[m_currentSaveSlotIndex], m_currentPageIndex );
    }
  }

  public int GetLastTappedFrameCodeInput()
  {
    return m_lastTappedInputBase;
  }

  public void SetFocusCodeInputField( bool sw )
  {
    m_isFocusCodeInputField = sw;

    // コード入力枠のフォーカス変更のモーションを実行
    GetTagCodeInputWindow().tweenList[(int)eCodeInputListIndex.Tween_InputBase_Waku_All].Play( !sw );
  }
  public bool IsFocusCodeInputField()
  {
    return m_isFocusCodeInputField;
  }

  protected override void OnDestroyInner()
  {
    // References are dropped only while the memory-leak check flag is set; the base cleanup runs
    // in every case.
    if ( UIDebug.IsMeasuresMemoryLeak )
    {
      m_dispCodeDraggablePanel = null;
      m_saveDataCircularListManager = null;

      if ( m_listDispCode != null )
      {
        m_listDispCode.Clear();
        m_listDispCode = null;
      }

      if ( m_listGetItem != null )
      {
        m_listGetItem.Clear();
        m_listGetItem = null;
      }

      if ( m_listEnableSaveSlot != null )
      {
        m_listEnableSaveSlot.Clear();
        m_listEnableSaveSlot = null;
      }
    }

    base.OnDestroyInner();
  }

  /// <summary>
  /// AddDispCode accepts an entry only when all three strings are non-null.
  /// </summary>
  public struct DispCodeInfo
  {
    public string campaignTitle;
    public string campaignInfo;
    public string campaignCode;
  }

  public struct ItemInfo
  {
    /// <summary>
    /// The item's text tag is looked up as 10000 + id; num is shown as a value tag.
    /// </summary>
    public int id;
    public int num;
  }


  // ============================== 列挙型 ============================== //
  public enum eCommonWindowType
  {
    /// <summary>
    /// None matches no tween in SetTypeCommonWindow, and Num (4) is the loop bound; OK through Top
    /// must stay in the same order as Tween_In_BtnOK through Tween_In_BtnTop.
    /// </summary>
    None = -1,
    OK = 0,
    YesNo,
    Load,
    Top,
    Num,
  }

  public enum ePressBtn
  {
    /// <summary>
    /// None is 0, so it is also the default value of m_pressBtn before any press.
    /// </summary>
    None = 0,
    InputBase,
    InputDecide,
    CommonOK,
    CommonYes,
    CommonNo,
    CommonTopInput,
    CommonTopGet,
    CommonTopGameInfo,
    CommonTopCloud,
    CommonCloudSave,
    CommonCloudLoad,
    SelectDecide
  };

  /// <summary>
  /// Each group restarts at 0 because it indexes a different array: tweenList, otherGameObjectList,
  /// prefabChildList and tweenSpecialPlayList.
  /// </summary>
  public enum eListIndex
  {
    Tween_In_CodeDisplayWindow = 0,
    Tween_In_CodeInputWindow,
    Tween_In_CommonWindow,
    Tween_In_SelectDataWindow,

    GameObject_BlackBG = 0,
    
    Child_CodeDisplayWindow = 0,
    Child_CodeInputWindow,
    Child_CommonWindow,
    Child_SelectDataWindow,

    TweenSpecial_CommonTopToEazy = 0,
    TweenSpecial_CommonTopToCloud,
    TweenSpecial_CommonEazyToCloud,
  };

  public enum eContentsListIndex
  {
    Child_ClipScroll = 0,
    Child_SlideBar,
  };

  /// <summary>
  /// The text, tween, invoke and object groups each index their own list on the common window, so
  /// equal values in different groups do not clash.
  /// </summary>
  public enum eCommonListIndex
  {
    Text_Message = 0,
    Text_BtnOK,
    Text_BtnYes,
    Text_BtnNo,
    Text_NowLoading,
    Text_None,
    Text_BtnTopInput,
    Text_BtnTopGet,
    Text_BtnTopGameInfo,
    Text_BtnTopCloud,
    Text_BtnCloudSave,
    Text_BtnCloudLoad,

    Tween_In_BtnOK = 0,
    Tween_In_BtnYesNo,
    Tween_In_NowLoading,
    Tween_In_BtnTop,
    Tween_Out_BtnTopInput,
    Tween_Out_BtnTopGet,
    Tween_Center_BtnTopGameInfo,
    Tween_Btn02_3,
    Tween_Btn02_4,
    Tween_Btn02_5,
    Tween_Btn02_6,
    Tween_LabelMessage,
    Tween_Scale_Window,
    
    Invoke_BtnOK = 0,
    Invoke_BtnYes,
    Invoke_BtnNo,
    Invoke_None,
    Invoke_BtnTopInput,
    Invoke_BtnTopGet,
    Invoke_BtnTopGameInfo,
    Invoke_BtnTopCloud,
    Invoke_BtnCloudSave,
    Invoke_BtnCloudLoad,

    GameObject_ProgressBarLoad = 0,
  };

  public enum eCodeDisplayListIndex
  {
    Text_Message = 0,
    Child_Contents = 0,
  };

  public enum eCodeInputListIndex
  {
    // 文字列
    Text_Message = 0,
    Text_UserID1,
    Text_UserID2,
    Text_UserID3,
    Text_UserID4,
    Text_Hyphen1,
    Text_Hyphen2,
    Text_Hyphen3,
    Text_BtnDecide,

    // 数値
    Invoke_BtnDecide = 0,
    Invoke_InputBase1,
    Invoke_InputBase2,
    Invoke_InputBase3,
    Invoke_InputBase4,

    // TweenPlay
    Tween_InputBase2 = 0,
    Tween_InputBase3,
    Tween_InputBase4,
    Tween_InputBase1_Waku,
    Tween_InputBase_Waku_All,
    
    // オブジェ
    GameObject_Cursor = 0,
    GameObject_Input,
  };
  
  public enum eSelectDataListIndex
  {
    Text_Message = 0,
    Text_BtnDecide,
    Text_SubMessage,

    Tween_BtnNextBack = 0,

    Invoke_BtnDecide = 0,
    Invoke_BtnBack,
    Invoke_BtnNext,

    Child_SaveData1 = 0,
    Child_SaveData2,
    Child_ItemList,

    /// <summary>
    /// Values 0 to 8 line up with item counts 2 to 10 through the Count-2 lookup in
    /// SetItemListSelectDataWindow.
    /// </summary>
    TweenSpecial_SetItemNum02 = 0,
    TweenSpecial_SetItemNum03,
    TweenSpecial_SetItemNum04,
    TweenSpecial_SetItemNum05,
    TweenSpecial_SetItemNum06,
    TweenSpecial_SetItemNum07,
    TweenSpecial_SetItemNum08,
    TweenSpecial_SetItemNum09,
    TweenSpecial_SetItemNum10,
  };

  public enum eSaveDataListIndex
  {
    Text_Name = 0,
    Text_Time,
    Text_Place,

    Child_FaceIcon = 0,
  };

  public enum eFaceIconListIndex
  {
    /// <summary>
    /// The point texts sit at odd indices 1, 3, 5 and 7, and the GameObject group uses a different
    /// order; SetSaveDataInfo remaps both by charaID through its arrays.
    /// </summary>
    Text_None0 = 0,
    Text_EightPoint,
    Text_None1,
    Text_JessicaPoint,
    Text_None2,
    Text_KukuluPoint,
    Text_None3,
    Text_YangusPoint,

    Pos_01 = 0,
    Pos_02,
    Pos_03,
    Pos_04,

    GameObject_Eight = 0,
    GameObject_Jessica,
    GameObject_Kukulu,
    GameObject_Yangus,
  };

  public enum eSlideBarListIndex
  {
    GameObject_SlideBar = 0,
    GameObject_SlideBtn,
  };

  public enum eClipScrollListIndex
  {
    /// <summary>
    /// Three text blocks of 20 (labels 0 to 19, titles 20 to 39, explanations 40 to 59) are
    /// addressed as block start + row.
    /// </summary>
    Text_Label01 = 0,
    Text_Label02,
    Text_Label03,
    Text_Label04,
    Text_Label05,
    Text_Label06,
    Text_Label07,
    Text_Label08,
    Text_Label09,
    Text_Label10,
    Text_Label11,
    Text_Label12,
    Text_Label13,
    Text_Label14,
    Text_Label15,
    Text_Label16,
    Text_Label17,
    Text_Label18,
    Text_Label19,
    Text_Label20,
    Text_Title01,
    Text_Title02,
    Text_Title03,
    Text_Title04,
    Text_Title05,
    Text_Title06,
    Text_Title07,
    Text_Title08,
    Text_Title09,
    Text_Title10,
    Text_Title11,
    Text_Title12,
    Text_Title13,
    Text_Title14,
    Text_Title15,
    Text_Title16,
    Text_Title17,
    Text_Title18,
    Text_Title19,
    Text_Title20,
    Text_Ex01,
    Text_Ex02,
    Text_Ex03,
    Text_Ex04,
    Text_Ex05,
    Text_Ex06,
    Text_Ex07,
    Text_Ex08,
    Text_Ex09,
    Text_Ex10,
    Text_Ex11,
    Text_Ex12,
    Text_Ex13,
    Text_Ex14,
    Text_Ex15,
    Text_Ex16,
    Text_Ex17,
    Text_Ex18,
    Text_Ex19,
    Text_Ex20,

    Invoke_Btn01 = 0,
    Invoke_Btn02,
    Invoke_Btn03,
    Invoke_Btn04,
    Invoke_Btn05,
    Invoke_Btn06,
    Invoke_Btn07,
    Invoke_Btn08,
    Invoke_Btn09,
    Invoke_Btn10,
    Invoke_Btn11,
    Invoke_Btn12,
    Invoke_Btn13,
    Invoke_Btn14,
    Invoke_Btn15,
    Invoke_Btn16,
    Invoke_Btn17,
    Invoke_Btn18,
    Invoke_Btn19,
    Invoke_Btn20,
  };

  public enum eItemListListIndex
  {
    /// <summary>
    /// Three text blocks of 10 (names 0 to 9, values 10 to 19, X labels 20 to 29) are addressed as
    /// block start + row, matching GET_ITEM_MAX.
    /// </summary>
    Text_Name01 = 0,
    Text_Name02,
    Text_Name03,
    Text_Name04,
    Text_Name05,
    Text_Name06,
    Text_Name07,
    Text_Name08,
    Text_Name09,
    Text_Name10,
    Text_Value01,
    Text_Value02,
    Text_Value03,
    Text_Value04,
    Text_Value05,
    Text_Value06,
    Text_Value07,
    Text_Value08,
    Text_Value09,
    Text_Value10,
    Text_X01,
    Text_X02,
    Text_X03,
    Text_X04,
    Text_X05,
    Text_X06,
    Text_X07,
    Text_X08,
    Text_X09,
    Text_X10,

    GameObject_Point01 = 0,
    GameObject_Point02,
    GameObject_Point03,
    GameObject_Point04,
    GameObject_Point05,
    GameObject_Point06,
    GameObject_Point07,
    GameObject_Point08,
    GameObject_Point09,
    GameObject_Point10,
  };

} // public class CommunicationWindow : ShopDelayWindow
