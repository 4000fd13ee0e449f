/*
 * Drives the skill list screen where points are divided among a character's skill kinds. Callers
 * set TargetPlayerIndex and pass records with SetSkillRecords before Init. Init fills the list
 * rows, the name and the remaining points, wires the list and description panels, selects the
 * first row and hands the chosen character's record to the linked settings window. Later calls
 * move the window, lock or unlock the list, pause row animations and route button presses to
 * methods the caller supplies.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StrategySkillDivideUpWindow : GUIDelayWindow
{
    /// <summary>
    /// Like ListIndex, these enums index several separate lists at once, so equal values refer to
    /// different lists rather than being aliases.
    /// </summary>
    private enum DescIndex
    {
        HowLabel = 0,
        DivideUpBtnLabel = 1,
        Label03 = 2,
        Tween_Move = 0,
        OtherGameObj_EndBtn = 0,
        Invoke_DivideUpBtn = 0
    }

    private enum ListIndex
    {
        Text_NameLabel = 0,
        Text_PointLabel = 1,
        Text_End = 2,
        Tween_Move = 0,
        Position_List01 = 0,
        Position_List02 = 1,
        Position_List03 = 2,
        Position_List04 = 3,
        Position_List05 = 4,
        Position_ItemWindow = 5,
        Position_win_01 = 6,
        Invoke_SkillEndBtn = 0,
        OtherGameObj_ItemWindow = 0,
        OtherGameObj_win_01 = 1,
        PrefabChild_TabSet = 0,
        PrefabChild_IncDec = 1,
        ListItemTag_Skill01 = 0,
        ListItemTag_Skill02 = 1,
        ListItemTag_Skill03 = 2,
        ListItemTag_Skill04 = 3,
        ListItemTag_Skill05 = 4,
        AreaItemPanel = 0
    }

    private enum ListItemListIndex
    {
        Icon = 0,
        None0 = 0,
        None1 = 1,
        Name = 2,
        StarPoint = 3
    }

    /// <summary>
    /// SelectBtnIndex value meaning no row is selected; ResetSelectBtnDisp then disables every row.
    /// </summary>
    public const int INVALID_SELECT_BTN_INDEX = -1;

    public StrategySkillDivideUpSettingWindow _settingWindow;

    private SkillRecord[] _skillRecords;

    /// <summary>
    /// One slot per list row, skill_list_01 to skill_list_05, filled by name in PostCreate.
    /// SetSkillInfomation indexes it by record number, so a record set may hold at most five kinds.
    /// </summary>
    private GameObject[] _skillListObj = new GameObject[5];

    private GameObject _skillListWindowObj;

    private GameObject _descriptionWindowObj;

    private GameObject _settingWindowObj;

    private GameObject _endBtnObj;

    private GameObject _win01Obj;

    private UIAreaItemPanelRadioButton _areaItemPanel;

    private DescriptionTag _descTag;

    private Vector3 _win_01ObjLocalPos_for_upper;

    private Vector3 _win_01ObjLocalPos_for_lower;

    private Vector3 _itemWindowObjLocalPos_for_upper;

    private Vector3 _itemWindowObjLocalPos_for_lower;

    /// <summary>
    /// Row that was selected when DisableRadioButton ran, or null if none was;
    /// ResetDisableRadioButton enables it again.
    /// </summary>
    private UIRadioButton _disableRadioButtonInEnd;

    /// <summary>
    /// The setter is public and the getter private, so outside code picks the character whose
    /// records are shown. It must be set before Init or SetSkillInfomation, since both index
    /// _skillRecords with it.
    /// </summary>
    public int TargetPlayerIndex
    {
        private get;
        set;
    }

    /// <summary>
    /// Reads and writes straight through to the list panel, so it only works after
    /// SetUIAreaItemPanel has run. Assigning the current value does nothing; a new value redraws
    /// the selection.
    /// </summary>
    public int SelectBtnIndex
    {
        get
        {
            return this._areaItemPanel.selectBtnIndex;
        }
        set
        {
            if (this._areaItemPanel.selectBtnIndex != value)
            {
                this._areaItemPanel.selectBtnIndex = value;
                this.ResetSelectBtnDisp();
            }
        }
    }

    protected override void PostCreate()
    {
        base.PostCreate();
        // These objects are looked up by name across the scene, so they must exist and be active
        // when PostCreate runs. GameObject.Find returns null otherwise, and the SetActive call
        // below would then fail.
        this._skillListWindowObj = GameObject.Find("ItemWindow");
        this._descriptionWindowObj = GameObject.Find("Panel_Description");
        this._settingWindowObj = GameObject.Find("IncreaseAndDecrease");
        this._endBtnObj = GameObject.Find("Skill_End_Btn");
        this._win01Obj = GameObject.Find("Skill(Clone)/win_01");
        for (int i = 0; i < this._skillListObj.Length; i++)
        {
            this._skillListObj[i] = GameObject.Find("skill_list_0" + (i + 1));
        }
        this._endBtnObj.SetActive(false);
    }

    /// <summary>
    /// Tween 0 slides the window in for true and out for false; the contents are refreshed only
    /// when it comes in.
    /// </summary>
    public override void MoveWindow(bool sw)
    {
        this.windowPrefabTag.tweenList[0].Play(sw);
        if (sw)
        {
            this.SetSkillInfomation();
        }
    }

    public override void MoveWindowAndDestroy()
    {
        // TweenFinished is registered as the callback for tween 0 before the tween plays backward,
        // so it runs once the slide-out ends.
        base.SetPrefabTagTweenWhinished(0, base.gameObject, "TweenFinished");
        this.windowPrefabTag.tweenList[0].Play(false);
    }

    public override void Init()
    {
        // Order matters: SetUIAreaItemPanel assigns _areaItemPanel and _descTag, which the
        // selection and description calls after it use.
        this.SetSkillInfomation();
        this.SetUIAreaItemPanel();
        this.MoveDescriptionWindow(true);
        this.windowPrefabTag.areaItemPanelList[0].ResetNowTouchButtonFromOutside(true);
        this.windowPrefabTag.areaItemPanelList[0].listItems[0].Value = true;
        // If selectBtnIndex was already 0 the setter skips the redraw, so ResetSelectBtnDisp is
        // also called explicitly.
        this.SelectBtnIndex = 0;
        this.ResetSelectBtnDisp();
        // The settings window gets only the target character's record, plus a back-reference to
        // this window.
        this._settingWindow.SetSkillRecord(this._skillRecords[this.TargetPlayerIndex]);
        this._settingWindow.InitObject(this.GetSettingWindowObj());
        this._settingWindow.SetFlickArea(base.GetComponentInChildren<FlickArea>());
        this._settingWindow._skillDivideUpWindow = this;
        // Text slot 1 of the description tag is the divide-up button label.
        this.SetDivideUpBtnText(1, 60313);
    }

    public GameObject GetSkillListWindowObj()
    {
        return this._skillListWindowObj;
    }

    public GameObject GetDescriptionWindowObj()
    {
        return this._descriptionWindowObj;
    }

    public GameObject GetSettingWindowObj()
    {
        return this._settingWindowObj;
    }

    public GameObject GetWin01Obj()
    {
        return this._win01Obj;
    }

    public void SetSkillRecords(SkillRecord[] records)
    {
        this._skillRecords = records;
    }

    public void SetSkillInfomation()
    {
        // For each skill kind in the record, fills that row's icon (sprite 0), kind name (text 2)
        // and point text (text 3).
        for (int i = 0; i < this._skillRecords[this.TargetPlayerIndex].records.Length; i++)
        {
            int iid = i;
            ListItemTag listItemTag = this._skillListObj[iid].GetComponent<ListItemTag>();
            Debug.Assert(listItemTag != null);
            SKILL_INDEX_ID skillIndexID = SkillUtility.GetSkillIndexID(this.TargetPlayerIndex, iid);
            UISprite iconSprite = listItemTag.spriteList[0];
            iconSprite.spriteName = SkillUtility.GetIconName(skillIndexID);
            listItemTag.textList[2].text = MsgUtility.GetSkillKindName(this.TargetPlayerIndex, iid);
            SkillKindRecord record = this._skillRecords[this.TargetPlayerIndex].records[iid];
            listItemTag.textList[3].text = GetSkillPointValueText(record);
        }
        this.SetPlayerName(this.TargetPlayerIndex);
        this.SetSkillPointInfo();
    }

    /// <summary>
    /// Builds a display string through a throwaway message control and returns the first line of
    /// the generated text. A maxed kind uses message 62312 with 100 in slot 0. Any other kind uses
    /// 62310 with its originalPoint, so 35 points puts 35 in slot 0.
    /// </summary>
    private static string GetSkillPointValueText(SkillKindRecord record)
    {
        TempMessageControl messageControl = new TempMessageControl();
        CMessage message = new CMessage(messageControl);
        message.SetBuff(MessageManager.GetCommonMsg());
        int msgOffset = 0;
        if (record.isMax)
        {
            msgOffset = 312;
            message.SetValue(0, 100, 0);
        }
        else
        {
            msgOffset = 310;
            message.SetValue(0, record.originalPoint, 0);
        }
        message.MakeMesWin(62000 + msgOffset);
        return messageControl.Text[0];
    }

    private void SetPlayerName(int index)
    {
        this.windowPrefabTag.textList[0].text = GUIUtility.GetNameByOrder(index);
    }

    private void SetSkillPointInfo()
    {
        // Shows afterSkillPoint, the points remaining on the target record, as plain digits.
        this.windowPrefabTag.textList[1].text = this._skillRecords[this.TargetPlayerIndex].afterSkillPoint.ToString();
    }

    private void SetUIAreaItemPanel()
    {
        this._areaItemPanel = this.windowPrefabTag.areaItemPanelList[0];
        this._descTag = this._areaItemPanel.descriptionTag;
        // The panel calls OnTwiceTapListItem by name on this component, so that method must keep
        // its name even though it is private.
        this._areaItemPanel.twiceTapScriptWithMethodToInvoke = this;
        this._areaItemPanel.twiceTapMethodToInvoke = "OnTwiceTapListItem";
        GUIUtility.SetActiveRecursively(this._descTag.otherGameObjectList[0], true);
    }

    private void OnTwiceTapListItem()
    {
        // A double tap on a row acts as if the divide-up button in the description panel had been
        // pressed.
        this._descTag.setInvokeList[0].PlayInvoke();
    }

    private void SetDivideUpBtnText(int index, int msgID)
    {
        this._descTag.textList[index].text = MessageManager.GetCommonMsgBody(msgID, true);
    }

    public void SetDivideUpBtnInvoke(MonoBehaviour behaviour, string funcName)
    {
        // This is the same invoke that OnTwiceTapListItem plays, so the callback given here serves
        // both the button and double taps.
        UIButtonInvoke.SetInvokeParameter(this._descTag.setInvokeList[0], behaviour, funcName, 0f);
    }

    public void SetSkillEndBtnInvoke(MonoBehaviour behaviour, string funcName)
    {
        UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[0], behaviour, funcName, 0f);
    }

    public void SetDecideBtnInvoke(MonoBehaviour behaviour, string funcName)
    {
        this._settingWindow.SetDecideBtnInvoke(behaviour, funcName);
    }

    public void SetMoveEndPositionForBattleUI()
    {
        // Moves other object 0 (the item window) to position 5 and other object 1 (win_01) to
        // position 6, as laid out in ListIndex.
        this.windowPrefabTag.otherGameObjectList[0].transform.localPosition = this.windowPrefabTag.positionList[5].localPosition;
        this.windowPrefabTag.otherGameObjectList[1].transform.localPosition = this.windowPrefabTag.positionList[6].localPosition;
    }

    public void SetEndUIAreaItemPanel()
    {
        this.DisableRadioButton();
    }

    public void ResetEndUIAreaItemPanel()
    {
        this.ResetDisableRadioButton();
    }

    public void ResetUIAreaItemPanelSetting()
    {
    }

    public void SetUIAreaItemSelectEnable(bool enable)
    {
        this._areaItemPanel.DisableListbaseItem(enable);
    }

    public void ResetSelectBtnDisp()
    {
        // With no selection, every row's target is disabled and deactivated. Otherwise only the
        // chosen row is enabled and re-selected with AreaItemTAPACTIVE.TWICE.
        if (this.SelectBtnIndex == -1)
        {
            UIRadioButton[] listItems = this._areaItemPanel.listItems;
            for (int i = 0; i < listItems.Length; i++)
            {
                UIRadioButton radioButton = listItems[i];
                radioButton.target.enabled = false;
                this._areaItemPanel.ItemActivate(radioButton, false);
            }
        }
        else
        {
            UIRadioButton selectButton = this._areaItemPanel.listItems[this.SelectBtnIndex];
            selectButton.target.enabled = true;
            this._areaItemPanel.SetSelectButton(this.SelectBtnIndex, true, AreaItemTAPACTIVE.TWICE);
        }
    }

    public void DisableRadioButton()
    {
        // Disables every row's target and remembers the selected row so ResetDisableRadioButton
        // can bring it back.
        for (int i = 0; i < this._areaItemPanel.listItems.Length; i++)
        {
            this._areaItemPanel.listItems[i].target.enabled = false;
        }
        if (this.SelectBtnIndex == -1)
        {
            this._disableRadioButtonInEnd = null;
        }
        else
        {
            this._disableRadioButtonInEnd = this._areaItemPanel.listItems[this.SelectBtnIndex];
        }
    }

    public void ResetDisableRadioButton()
    {
        for (int i = 0; i < this._areaItemPanel.listItems.Length; i++)
        {
            this._areaItemPanel.listItems[i].target.enabled = true;
        }
        if (this._disableRadioButtonInEnd != null)
        {
            this._disableRadioButtonInEnd.target.enabled = true;
        }
    }

    public void MoveDescriptionWindow(bool sw)
    {
        this._descTag.tweenList[0].PlayImmediate(sw);
    }

    /// <summary>
    /// Public wrappers that let code outside this class use the protected base label helpers.
    /// </summary>
    public void SetLabelTextSkillDivideUp(UILabel label, int msgNo)
    {
        base.SetLabelText(label, msgNo);
    }

    public void SetTagStringSkillDivideUp(UILabel label, int no, string str, bool reCreate = false)
    {
        base.SetTagString(label, no, str, reCreate);
    }

    public void SetTagValueSkillDivideUp(UILabel label, int no, int val, bool reCreate = false)
    {
        base.SetTagValue(label, no, val, reCreate);
    }

    public void SetTagItemSkillDivideUp(UILabel label, int no, int itemNo, bool reCreate = false)
    {
        base.SetTagItem(label, no, itemNo, reCreate);
    }

    /// <summary>
    /// Reads selectBtnIndex directly, so a row must be selected; -1 would index outside listItems.
    /// Stops the selected row's colour tween and fixes it at its end colour, and also stops the
    /// colour tween under the divide-up button if one exists.
    /// </summary>
    public void PauseAnim()
    {
        UIAreaItemPanelRadioButton areaItemPanel = this.windowPrefabTag.areaItemPanelList[0];
        UIRadioButton selectBtn = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        selectBtn.targetTweenColor.enabled = false;
        selectBtn.SetColor(selectBtn.trueColor.to);
        DescriptionTag descriptionTag = areaItemPanel.descriptionTag;
        GameObject invokeObj = descriptionTag.setInvokeList[0].gameObject;
        TweenColor tweenColor = invokeObj.GetComponentInChildren<TweenColor>();
        if (tweenColor != null)
        {
            tweenColor.enabled = false;
        }
    }

    /// <summary>
    /// Re-enables the two tweens that PauseAnim stopped, again using the current selectBtnIndex, so
    /// a row must still be selected.
    /// </summary>
    public void RestartAnim()
    {
        UIAreaItemPanelRadioButton areaItemPanel = this.windowPrefabTag.areaItemPanelList[0];
        UIRadioButton selectBtn = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        selectBtn.targetTweenColor.enabled = true;
        DescriptionTag descriptionTag = areaItemPanel.descriptionTag;
        GameObject invokeObj = descriptionTag.setInvokeList[0].gameObject;
        TweenColor tweenColor = invokeObj.GetComponentInChildren<TweenColor>();
        if (tweenColor != null)
        {
            tweenColor.enabled = true;
        }
    }

    protected override void OnDestroyInner()
    {
        // References are cleared only while UIDebug.IsMeasuresMemoryLeak is on; base cleanup runs
        // in either case.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            this._settingWindow = null;
            this._skillRecords = null;
            this._skillListWindowObj = null;
            this._descriptionWindowObj = null;
            this._settingWindowObj = null;
            this._endBtnObj = null;
            this._win01Obj = null;
            this._skillListObj = null;
            this._areaItemPanel = null;
            this._descTag = null;
            this._disableRadioButtonInEnd = null;
        }
        base.OnDestroyInner();
    }
}
