/*
 * Coordinates a two-page item list with a description panel, a decide-button panel and two label
 * panels. The owner injects the tweens, circular list manager, label and delegates through the
 * setters before Init. Init resets the circular list to its first panel, routes page changes to
 * the reset delegate and binds both page panels to a fresh UIAreaItemPanelUtility. It then fills
 * them through applyListSetDelegate and shows the next/back controls only when there is more than
 * one page. Active rebinds the utility to the current panel, asks for a button layout, sets the
 * description text and slides the panels in. TwiceTap fires the left button of that layout when
 * the selection is valid. The delegates are called without null checks, so each must be set before
 * the method that uses it.
 */
using UnityEngine;

public class ListDescriptionDecide : WindowFunctionalPartBase
{

    /// <summary>
    /// Only played forward by MoveDealyWindow; desc and decide are not played forward there.
    /// </summary>
    protected TweenPlayBase delayTween;

    /// <summary>
    /// descTween and decideTween move the description and decide-button panels; whatTween and
    /// howToActTween move the two label panels.
    /// </summary>
    protected UITweener descTween;
    protected UITweener decideTween;
    protected UITweener whatTween;
    protected UITweener howToActTween;

    //DecideButtonからのButtonInvokeをもらう
    protected GetLeftButtonInvokeDelegate getLeftButtonInvokeDelegate;
    //ボタンの配置を取るデリゲート
    protected GetButtonStyleDelegate getDecideButtonStyleDelegate;
    //場面ごとのボタン配置セットのデリゲーと
    protected DecideButtonStyleDelegate decideButtonStyleDelegate;
    //RadioButtonの初期位置リセット、説明文を見えないようにする処理を行うデリゲート
    protected ResetWhenChangePageDelegate resetWhenChangePageDelegate;

    protected UILabel descriptionText;
    protected GameObject nextBackBlockRoot;

    protected ApplyListSetDelegate applyListSetDelegate;
    protected GetPageUIAreaItemPanelDelegate getPageUIAreaItemPanelDelegate;
    protected GetTargetObjectDescriptionTextDelegate getTargetObjectDescriptionTextDel;


    protected NGUICircularListManager circularManager;
    /// <summary>
    /// Holds exactly MaxToolPageNum panels, each fetched through getPageUIAreaItemPanelDelegate.
    /// </summary>
    protected UIAreaItemPanelRadioButton[] pageAreaItemPanel;
    /// <summary>
    /// RadioButtonの配置状態、初期位置位置を管理する
    /// </summary>
    protected UIAreaItemPanelUtility listItemAreaItem;

    /// <summary>
    /// Set by SetListParam and passed to the button-style delegate by Active and TwiceTap.
    /// </summary>
    protected int targetPlayerIndex;

    /// <summary>
    /// ツールリストの個数
    /// </summary>
    const int MaxToolPageNum = 2;

    public ListDescriptionDecide()
    {

    }

    public void SetTween(UITweener desctween, UITweener decidetween, UITweener whattween, UITweener howtoacttween)
    {
        descTween = desctween;
        decideTween = decidetween;
        whatTween = whattween;
        howToActTween = howtoacttween;
    }

    public void SetWindowDelayTween(TweenPlayBase dtween)
    {
        delayTween = dtween;
    }


    public void SetDecideButtonStyleDelegate(DecideButtonStyleDelegate bsdel)
    {
        decideButtonStyleDelegate = bsdel;
    }

    public void SetNGUICircularListManager(NGUICircularListManager manager)
    {
        circularManager = manager;
    }

    public void SetResetPageDelegate(ResetWhenChangePageDelegate rwcdel)
    {
        resetWhenChangePageDelegate = rwcdel;
    }
    public void SetDescriptionTextLabel(UILabel desc)
    {
        descriptionText = desc;
    }

    public void SetCircularListManagerNextBackBlockRoot(GameObject root)
    {
        nextBackBlockRoot = root;
    }


    public void SetListUtilityApplyDelegate(ApplyListSetDelegate alsdel)
    {
        applyListSetDelegate = alsdel;
    }
    public void SetGetPageUIAreaItemPanelDelegate(GetPageUIAreaItemPanelDelegate gpdel)
    {
        getPageUIAreaItemPanelDelegate = gpdel;
    }
    public void SetGetLeftButtonInvokeDelegate(GetLeftButtonInvokeDelegate glbdel)
    {
        getLeftButtonInvokeDelegate = glbdel;
    }
    public void SetGetButtonStyleDelegate(GetButtonStyleDelegate gbsdel)
    {
        getDecideButtonStyleDelegate = gbsdel;
    }
    public void SetGetTargetObjectDescriptionTextDelegate(GetTargetObjectDescriptionTextDelegate gtddel)
    {
        getTargetObjectDescriptionTextDel = gtddel;
    }
    /*
*
* inner
*
*/
    public override void Init()
    {
        // Init always builds the list for index 0.
        int tagetPlayerIdx = 0;
        InitList(tagetPlayerIdx);
    }

    public void MoveDealyWindow(bool forward)
    {
        // Both tweens have their finish callback set to no target first. Going forward, only
        // delayTween plays. Going back, both panels return at once with no animation.
        GUIWindow.SetTweenFinished(descTween, null, string.Empty);
        GUIWindow.SetTweenFinished(decideTween, null, string.Empty);
        if (forward)
        {
            delayTween.PlayForward();
        }
        else
        {
            descTween.PlayImmediate(forward);
            decideTween.PlayImmediate(forward);
        }
    }

    /// <summary>
    /// 説明欄ウィンドウの移動
    /// </summary>
    /// <param name="forward"></param>
    public void MoveDescriptionWindow(bool forward)
    {
        // Showing is animated; hiding with forward false jumps straight to the start with
        // PlayImmediate.
        GUIWindow.SetTweenFinished(descTween, null, string.Empty);
        if (forward)
        {
            descTween.Play(forward);
        }
        else
        {
            descTween.PlayImmediate(forward);
        }
    }

    /// <summary>
    /// 決定ボタン欄ウィンドウの移動
    /// </summary>
    /// <param name="forward"></param>
    public void MoveDecideButtonWindow(bool forward)
    {
        GUIWindow.SetTweenFinished(decideTween, null, string.Empty);
        if (forward)
        {
            decideTween.Play(forward);
        }
        else
        {
            decideTween.PlayImmediate(forward);
        }
    }

    /// <summary>
    /// 場面にあわせてボタンの配置をもらう
    /// </summary>
    /// <param name="playerindex"></param>
    /// <param name="panelutility"></param>
    /// <returns></returns>
    public DecideButtonStyle GetDecideButtonStyle(int playerindex, UIAreaItemPanelUtility panelutility)
    {
        // Calls the injected delegate as is; if it was never set, this throws.
        return getDecideButtonStyleDelegate(playerindex, panelutility);
    }

    /// <summary>
    /// DecideButton欄からButtonInvokeをもらう
    /// </summary>
    /// <param name="style"></param>
    /// <returns></returns>
    public UIButtonInvoke GetLeftButtonInvoke(DecideButtonStyle style)
    {
        return getLeftButtonInvokeDelegate(style);
    }

    /// <summary>
    /// DecideButton欄のボタン配置を指示するとき呼ぶ
    /// </summary>
    /// <param name="bstyle"></param>
    public void SetDecideButtonArrangement(DecideButtonStyle bstyle)
    {
        decideButtonStyleDelegate(bstyle);
    }
    
    /// <summary>
    /// 場面に応じた説明文に変更呼ぶ説明欄
    /// </summary>
    /// <param name="forward"></param>
    public void MoveWhatLabel(bool forward)
    {
        GUIWindow.SetTweenFinished(whatTween, null, string.Empty);
        if (forward)
        {
            whatTween.Play(forward);
        }
        else
        {
            whatTween.PlayImmediate(forward);
        }
    }

    /// <summary>
    /// 使い方説明欄を動かすとき呼ぶ
    /// </summary>
    /// <param name="forward"></param>
    public void MoveHowToActLabel(bool forward)
    {
        GUIWindow.SetTweenFinished(howToActTween, null, string.Empty);
        if (forward)
        {
            howToActTween.Play(forward);
        }
        else
        {
            howToActTween.PlayImmediate(forward);
        }
    }

    /// <summary>
    /// ツールリストの初期化
    /// </summary>
    /// <param name="tagetPlayerIdx"></param>
    void InitList(int tagetPlayerIdx)
    {
        if (circularManager == null)
        {
            Debug.LogError("circularManager is null.");
        }

        //PanelをPhysical0,Logical0に初期化。一部のパネルが見えないようになった対応
        circularManager.RestartInitialPanel();
        // Both page directions go to one handler, which forwards only current and num and drops
        // the page indexes.
        circularManager.SetDelegateWhenMoveBack(WhenChangePageResetDescription);
        circularManager.SetDelegateWhenMoveForward(WhenChangePageResetDescription);
        // The panels must exist before SetListParam, because applyListSetDelegate receives
        // pageAreaItemPanel.
        InitCircularListDescription();
        SetListParam(tagetPlayerIdx);
    }

    /// <summary>
    /// UIAreaItemPanelRadioButtonの初期位置…等をリセットするとき呼ばれる
    /// </summary>
    /// <param name="current"></param>
    /// <param name="num"></param>
    /// <param name="setPhysicalPageIndex"></param>
    /// <param name="currentLogicalPageIndex"></param>
    void WhenChangePageResetDescription(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        resetWhenChangePageDelegate(current, num);
    }


    /// <summary>
    /// ページのUIAreaItemPanelRadioButtonを用意
    /// </summary>
    void InitCircularListDescription()
    {
        // A fresh utility on each Init drops any bindings from an earlier call.
        listItemAreaItem = new UIAreaItemPanelUtility();
        pageAreaItemPanel = new UIAreaItemPanelRadioButton[MaxToolPageNum];
        pageAreaItemPanel[0] = GetPageAreaItemPanel(0);
        pageAreaItemPanel[1] = GetPageAreaItemPanel(1);

        //RadioButtonの初期化
        for (int i = 0; i < pageAreaItemPanel.Length; i++)
        {
            listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[i], 0);
            listItemAreaItem.SetActiveInvoke(this.activeObject, this.activeMethod);
            listItemAreaItem.SetTwiceTapInvoke(this.twiceTapObject, this.twiceTapMethod);
        }

        //UIAreaItemPanelRadioButtonに 説明文を入れるLabelを設定してSetDescriptionStringで説明文の変更ができるようにする
        listItemAreaItem.SetDescriptionTextArea(descriptionText);
    }

    UIAreaItemPanelRadioButton GetPageAreaItemPanel(int pageIndex)
    {
        return getPageUIAreaItemPanelDelegate(pageIndex);
    }

    /// <summary>
    /// ページ移動UIの有効、無効を切り替え
    /// </summary>
    /// <param name="enable"></param>
    public void EnableCircularListManagerNextBack(bool enable)
    {
        // With no root set, the request is ignored.
        if (nextBackBlockRoot != null)
        {
            GUIUtility.SetActiveRecursively(nextBackBlockRoot, enable);
        }
    }

    /// <summary>
    /// ListUtilityにソートしてほしい項目や種類、charIndexを教え、一つ目のUIAreaItemPanelRadioButtonに結果を適用、RadioButthonの配置等を切り替える
    /// </summary>
    /// <param name="charIndex"></param>
    void SetListParam(int charIndex)
    {
        targetPlayerIndex = charIndex;
        ListApplyResult result = applyListSetDelegate(0, charIndex, pageAreaItemPanel, 0);
        Debug.Log("Get Total Page:" + result.totalPage);
        // A total of 0 or 1 page hides the next/back controls; 2 or more shows them.
        if (result.totalPage <= 1)
        {
            EnableCircularListManagerNextBack(false);
        }
        else
        {
            EnableCircularListManagerNextBack(true);
        }
    }

    /// <summary>
    /// 宣言道具ウィンドウ選択中の動作
    /// </summary>
    public void Active()
    {
        Debug.Log("Active");

        // Rebinds to the panel actually on screen, since the utility may still point at another
        // page.
        listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[circularManager.currentPanelIndex], 0);

        DecideButtonStyle bstyle = GetDecideButtonStyle(targetPlayerIndex, listItemAreaItem);
        SetDecideButtonArrangement(bstyle);
        // The what label slides in while the how-to-act label hides at once.
        MoveWhatLabel(true);
        MoveHowToActLabel(false);
        int selectOne = 0;
        // The description comes from the delegate with the selected item's option value and option
        // 0; the panels then slide in through the delay tween.
        listItemAreaItem.SetDescriptionString(GetTargetObjectDescriptionText(listItemAreaItem.GetListItemsOption(), selectOne));
        MoveDealyWindow(true);
    }

    /// <summary>
    /// 宣言道具ウィンドウ2回タップ時の動作
    /// </summary>
    public void TwiceTap()
    {
        Debug.Log("TwiceTap");

        listItemAreaItem.SetUIAreaItemPanel(pageAreaItemPanel[circularManager.currentPanelIndex], 0);

        UIButtonInvoke use = null;
        // Without a valid selection, no layout is requested and nothing is invoked.
        if (listItemAreaItem.IsValidSelect())
        {
            DecideButtonStyle bstyle = GetDecideButtonStyle(targetPlayerIndex, listItemAreaItem);
            use = GetLeftButtonInvoke(bstyle);
        }
        if (use != null)
        {
            use.PlayInvoke();
        }
    }

    /// <summary>
    ///リストでのページ移動時のデフォルトの変化。
    /// </summary>
    /// <param name="current"></param>
    /// <param name="num"></param>
    public void defaultResetWhenChangePage(int current, int num)
    {
        MoveWhatLabel(true);
        MoveHowToActLabel(true);
        MoveDescriptionWindow(false);
        MoveDecideButtonWindow(false);
    }

    /// <summary>
    /// リストのUIAreaItemPanelRadioButtonで指定された対象オブジェクトの説明文を取得する
    /// 詳細はListDescriptionDecideOutUserUtilityで参照
    /// </summary>
    /// <param name="objectID"></param>
    /// <param name="option"></param>
    /// <returns></returns>
    string GetTargetObjectDescriptionText(int objectID, int option)
    {
        // Calls the injected delegate as is; if it was never set, this throws.
        return getTargetObjectDescriptionTextDel(objectID, option);
    }

    void SetButtonInvoke()
    {
    }
}
