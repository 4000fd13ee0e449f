/*
 * Holds one window's prefab tag, circular list manager and item panel utility. Indexed getters
 * return the prefab tag's arrays and their entries. The Enable* helpers change a GameObject tree's
 * interactivity: they dim or restore all of its widgets, switch its box colliders, and stop or
 * start its color tweens. SetEnable combines them for the owning component, and when enabling it
 * also restarts the cursor blink on every list item. The parameterless constructor leaves the
 * references null, so only the four-argument constructor supports the getters and SetEnable.
 */
using UnityEngine;

public class PartyBagShopInner
{
    /// <summary>
    /// The owning component; SetEnable dims or restores its whole GameObject.
    /// </summary>
    private MonoBehaviour thisComponent;
    private PrefabTag windowPrefabTag;
    private NGUICircularListManager circularManager;
    private UIAreaItemPanelUtility itemListItem;
    bool openFlg;
    bool moveFlg;


    //処分↓
    protected ShopListUtility mSLUtility;

    /// <summary>
    /// Created in ConstructInner, so both constructors get one.
    /// </summary>
    protected ColorChanger colorChanger;

    public PartyBagShopInner(
        MonoBehaviour mono,
        PrefabTag tag,
        NGUICircularListManager cirMan,
        UIAreaItemPanelUtility areUtil)
    {
        // The flags and color changer are initialized before the references are stored.
        ConstructInner();

        this.thisComponent = mono;
        this.windowPrefabTag = tag;
        this.circularManager = cirMan;
        this.itemListItem = areUtil;
    }

    public PartyBagShopInner()
    {
        // The prefab tag, manager and utility stay null here, so the getters and SetEnable would
        // throw a NullReferenceException.
        ConstructInner();
    }

    void ConstructInner()
    {
        openFlg = false;
        moveFlg = false;
        colorChanger = new ColorChanger();
    }

    public bool Open(int move_no = 0)
    {
        return false;
    }

    public bool Close(int move_no = 0)
    {
        return false;
    }

    void MoveFinishCallback()
    {
        // Clears the move flag that GetMove and IsMove both report.
        moveFlg = false;
    }


    public void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod, int twn_list_id)
    {
    }

    public bool GetMove()
    {
        return moveFlg;
    }

    public bool IsMove
    {
        get
        {
            return moveFlg;
        }
    }

    public bool GetOpen()
    {
        return openFlg;
    }

    public bool IsOpen
    {
        get
        {
            return openFlg;
        }
    }



    public void Destroy()
    {

    }

    //--- 取得関数まとめ
    public PrefabChildTag GetPrefabChild(int lno)
    {
        // Every getter indexes straight into the prefab tag's arrays, so an out-of-range lno
        // throws an IndexOutOfRangeException.
        return windowPrefabTag.prefabChildList[lno];
    }
    public PrefabChildTag[] GetPrefabChildList()
    {
        return windowPrefabTag.prefabChildList;
    }

    public UITweener GetTween(int lno)
    {
        return windowPrefabTag.tweenList[lno];
    }
    //--- 戻り値をTweenとしたのはバンドル対応のため.
    public UITweener[] GetTweenList()
    {
        return windowPrefabTag.tweenList;
    }

    public UIAreaItemPanelRadioButton GetAreaPanel(int lno)
    {
        return windowPrefabTag.areaItemPanelList[lno];
    }
    public UIAreaItemPanelRadioButton[] GetAreaPanelList()
    {
        return windowPrefabTag.areaItemPanelList;
    }

    public DescriptionTag GetDescriptionTag(int lno = 0)
    {
        // The description tag lives on an area item panel entry, the first one by default.
        return windowPrefabTag.areaItemPanelList[lno].descriptionTag;
    }

    public GameObject GetOtherGameObject(int lno)
    {
        return windowPrefabTag.otherGameObjectList[lno];
    }
    public GameObject[] GetOtherGameObjectList()
    {
        return windowPrefabTag.otherGameObjectList;
    }

    public UIButtonInvoke GetInvoke(int lno)
    {
        return windowPrefabTag.setInvokeList[lno];
    }
    public UIButtonInvoke[] GetInvokeList()
    {
        return windowPrefabTag.setInvokeList;
    }

    public UILabel GetText(int lno)
    {
        return windowPrefabTag.textList[lno];
    }
    public UILabel[] GetTextList()
    {
        return windowPrefabTag.textList;
    }

    public void EnableObjectColor(GameObject go, bool enb)
    {
        // GetComponentsInChildren includes go itself; enabled widgets go back to full brightness,
        // and disabled ones are darkened by DEFAULT_DARKNESS_RATE.
        UIWidget[] widList = go.GetComponentsInChildren<UIWidget>();
        if (enb)
        {
            colorChanger.ChangeBrightness(widList, 1.0f, false);
        }
        else
        {
            colorChanger.ChangeBrightness(widList, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
        }
    }

    public void EnableObjectCollider(GameObject go, bool enb)
    {
        BoxCollider[] colList = go.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < colList.Length; i++)
        {
            colList[i].enabled = enb;
        }
    }
    public void EnableObjectTweenColor(GameObject go, bool enb)
    {
        // When disabling, each color is set to the tween's end color, so it does not freeze
        // mid-fade.
        TweenColor[] tcList = go.GetComponentsInChildren<TweenColor>();
        if (tcList != null)
        {
            for (int i = 0; i < tcList.Length; i++)
            {
                tcList[i].enabled = enb;
                if (!enb)
                {
                    tcList[i].color = tcList[i].to;
                }
            }
        }
    }

    public void EnableObject(GameObject go, bool enb)
    {
        // Switches color tweens first, then changes color and colliders.
        EnableObjectTweenColor(go, enb);
        EnableObjectColor(go, enb);
        EnableObjectCollider(go, enb);
    }

    protected int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
    {

        return 0;
    }
    protected void abEnableObjectOther(bool enb)
    {

    }

    public void SetEnable(bool enb)
    {
        // The whole owning object is dimmed or restored first; when enabling, the page setter runs
        // for the current panel index, and the cursor blink restarts.
        EnableObject(thisComponent.gameObject, enb);
        if (enb)
        {
            abSetEnableItemPage(circularManager.currentPanelIndex, itemListItem.areaItemPanel);
            //Control animation
            UIDebug.Log("RestartAnimation");
            RestartCursorBlinkAll();
        }
        else
        {
            UIDebug.Log("StopAnimation");
        }
        abEnableObjectOther(enb);
    }

    public void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
    {
        // Color and collider are switched separately, so a line can look enabled but not take
        // taps, or the reverse.
        GameObject lineObj = area.listItems[line].gameObject;
        EnableObjectColor(lineObj, enb_col);
        EnableObjectCollider(lineObj, enb_inv);

        // The twice-tap sound setup follows enb_col, not enb_inv, together with the OK and NG
        // sound ids.
        area.listItems[line].SetSeTwiceTap(enb_col,
                                            SystemSeCall.SystemSeId.SY_OK,
                                            SystemSeCall.SystemSeId.SY_NG);

    }


    /// <summary>
    /// 止まっていた点滅かアニメーションを再起動させる．
    /// Panelの初期化前でしか効果ないので注意
    /// </summary>
    /// <returns></returns>
    public bool RestartCursorBlinkAll()
    {
        // Returns true once at least one non-null list item has been reset, and false when the
        // area is null or has no items.
        bool bRet = false;
        UIAreaItemPanelRadioButton area = itemListItem.areaItemPanel;
        if (area != null)
        {
            foreach (UIRadioButton one in area.listItems)
            {
                if (one != null)
                {
                    // Re-enables the blink tween and puts the base color back to white on each
                    // item.
                    one.targetTweenColor.enabled = true;
                    one.SetColor(Color.white);
                    bRet = true;
                }
            }
        }
        return bRet;
    }


}
