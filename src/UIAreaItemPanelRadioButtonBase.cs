// 基底：ラジオボタンを並べたリストのパネル
// Base of a list panel made of radio buttons: each frame it checks the touch, makes the touched
// row the selected one (selectBtnIndex) and calls the active method by name; a tap on the
// selected row (or any tap in ONCE mode) decides it and calls the twice-tap method by name.
// listItemsOpt and listItemsIndex keep each row's item number and source index for the lists.
using UnityEngine;

/// <summary>
/// CheckTouch here always returns false. So this base alone never selects a row; a subclass has to
/// report touches and set nowTouchPos.
/// </summary>
public class UIAreaItemPanelRadioButtonBase : MonoBehaviour
{
	public UIRadioButton[]	listItems = new UIRadioButton[0];
	public DescriptionTag	descriptionTag;

	// 行ごとの値（アイテム番号・元リストの添え字）
	[HideInInspector]
	public int[]			listItemsOpt = new int[0];
	[HideInInspector]
	public int[]			listItemsIndex = new int[0];

	// 選択中の行（-1:なし）
	[HideInInspector]
	public int				selectBtnIndex = -1;
	public int				selectButtonIndex { get { return this.selectBtnIndex; } }

	// 行がアクティブになった時・決定した時に名前で呼ぶ
	public MonoBehaviour	activeScriptWithMethodToInvoke;
	public string			activeMethodToInvoke;
	public MonoBehaviour	twiceTapScriptWithMethodToInvoke;
	public string			twiceTapMethodToInvoke;

	public AreaItemTAPACTIVE	tapDecideAction = AreaItemTAPACTIVE.TWICE;
	// 項目じゃない領域のタッチでフォーカスを解除するか（ONCEの時）
	public bool				onOutAreaTouchDeactiveOnOnceMode = true;
	public bool				enableBlockInput = true;
	public CHECK_SELECT_TYPE	checkSelectType = CHECK_SELECT_TYPE.PRESSED;

	// 最初にアクティブにするボタン、有効になった時にタッチ中にするボタン
	[HideInInspector]
	public UIRadioButton	activeFirstButton;
	[HideInInspector]
	public UIRadioButton	onEnableSetTouchButton;
	// 今タッチしている（もう一度タップで決定する）ボタン
	[HideInInspector]
	public UIRadioButton	nowTouchButton;

	// タッチした位置（ワールド座標）
	protected Vector3		nowTouchPos;

	private bool			isTouchHold;

	protected virtual void Awake()
	{
		// The per-row arrays are sized to listItems once, in Awake, and every entry starts at -1,
		// meaning no value. Rows added to listItems later have no entries.
		this.listItemsOpt = new int[this.listItems.Length];
		this.listItemsIndex = new int[this.listItems.Length];
		for (int i = 0; i < this.listItems.Length; i++) {
			this.listItemsOpt[i] = -1;
			this.listItemsIndex[i] = -1;
		}
	}

	protected virtual void OnEnable()
	{
		// The first button is activated again on every enable. onEnableSetTouchButton is used once
		// and cleared, so a later enable does not restore it.
		this.SettingActiveFirstButton();
		if (this.onEnableSetTouchButton != null) {
			this.nowTouchButton = this.onEnableSetTouchButton;
			this.onEnableSetTouchButton = null;
		}
	}

	protected virtual void Update()
	{
		bool touch = this.CheckTouch();
		// isTouchHold holds last frame's IsTouchNow. With PRESSED, a held touch acts only on the
		// frame it starts. With RELEASED, every frame that CheckTouch reports a touch is handled.
		if (touch && (!this.isTouchHold || this.checkSelectType == CHECK_SELECT_TYPE.RELEASED)) {
			int index = this.GetTouchIndex(this.nowTouchPos);
			if (index >= 0) {
				this.TouchButton(index);
			}
		}
		else if (!touch && this.IsTouchNow() && !this.isTouchHold) {
			// 項目じゃない領域をタッチした
			if (this.tapDecideAction == AreaItemTAPACTIVE.ONCE && this.onOutAreaTouchDeactiveOnOnceMode) {
				// In ONCE mode, a touch outside the rows drops the touched button but keeps
				// selectBtnIndex.
				this.ClearTouchInfo();
			}
		}
		// This is stored after the touch is handled, so the next frame compares against this
		// frame's state.
		this.isTouchHold = this.IsTouchNow();
	}

	// 位置に一番近い行
	private int GetTouchIndex(Vector3 pos)
	{
		// The nearest row is found by squared distance, which gives the same order without a
		// square root. For rows at y=0 and y=1 and a touch at y=0.4, the values are 0.16 and 0.36,
		// so row 0 wins. A tie keeps the earlier row, and null or empty lists give -1.
		int index = -1;
		float min = float.MaxValue;
		for (int i = 0; i < this.listItems.Length; i++) {
			if (this.listItems[i] == null) {
				continue;
			}
			float dist = (this.listItems[i].transform.position - pos).sqrMagnitude;
			if (dist < min) {
				min = dist;
				index = i;
			}
		}
		return index;
	}

	private void TouchButton(int index)
	{
		UIRadioButton btn = this.listItems[index];
		// A row with its control disabled ignores the touch: it is neither selected nor decided.
		if (!this.GetControlIsEnabled(btn)) {
			return;
		}
		// In ONCE mode a single tap selects and decides. In TWICE mode the first tap selects the
		// row and remembers it in nowTouchButton. A second tap on that same row, with the index
		// unchanged, decides it.
		if (this.tapDecideAction == AreaItemTAPACTIVE.ONCE) {
			this.SelectButton(index);
			this.OnOnceTapTriggerActive();
			this.DecideButton();
		}
		else if (this.nowTouchButton == btn && this.selectBtnIndex == index) {
			this.DecideButton();
		}
		else {
			this.SelectButton(index);
			this.nowTouchButton = btn;
			this.OnOnceTapTriggerActive();
		}
	}

	private void SelectButton(int index)
	{
		this.selectBtnIndex = index;
		this.SetButtonActive(this.listItems[index], true);
		if (this.activeScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(this.activeMethodToInvoke)) {
			// The method is called with no argument, and only when both the script and the name
			// are set.
			this.activeScriptWithMethodToInvoke.SendMessage(this.activeMethodToInvoke);
		}
	}

	private void DecideButton()
	{
		// selectBtnIndex has to be a valid row here, and the callers set it before calling. A
		// DUMMY sound id means no sound is played.
		UIRadioButton btn = this.listItems[this.selectBtnIndex];
		if (btn.SeTwiceTap != SystemSeCall.SystemSeId.DUMMY) {
			SystemSeCall.Play(btn.SeTwiceTap);
		}
		this.OnTwiceTapTriggerActive();
		if (this.twiceTapScriptWithMethodToInvoke != null && !string.IsNullOrEmpty(this.twiceTapMethodToInvoke)) {
			this.twiceTapScriptWithMethodToInvoke.SendMessage(this.twiceTapMethodToInvoke);
		}
	}

	protected bool IsEnableBlockInput()
	{
		return this.enableBlockInput;
	}

	// 行の見た目とコライダーの有効無効
	public void ListItemEnable(int index, bool sw)
	{
		UIRadioButton item = this.listItems[index];
		if (item == null) {
			return;
		}
		Collider col = item.GetComponent<Collider>();
		if (col != null) {
			col.enabled = sw;
		}
		if (item.target != null) {
			item.target.enabled = sw;
		}
	}

	public void ItemActivate(UIRadioButton btn, bool sw)
	{
		this.SetButtonActive(btn, sw);
		if (sw) {
			// IndexOf gives -1 when the button is not in listItems, which leaves no row selected.
			// Turning a row off does not change selectBtnIndex.
			this.selectBtnIndex = System.Array.IndexOf(this.listItems, btn);
		}
	}

	public void SetSelectButton(int index, bool sw, AreaItemTAPACTIVE tapActive)
	{
		this.selectBtnIndex = index;
		// The next tap on this row decides it only when it is turned on in TWICE mode. In every
		// other case the touched button is cleared.
		this.ItemActivate(this.listItems[index], sw);
		// TWICEならもう一度タップで決定
		this.nowTouchButton = (sw && tapActive == AreaItemTAPACTIVE.TWICE) ? this.listItems[index] : null;
	}

	public void SettingActiveFirstButton()
	{
		if (this.activeFirstButton != null) {
			this.ItemActivate(this.activeFirstButton, true);
		}
	}

	// the row stands touched (the pass window's place for the tapped member): it is the one picked
	public void SetNowTouchButtonFromOutside(int index)
	{
		// An index out of range is ignored. This does not turn the row on and does not call the
		// active method.
		if (0 <= index && index < this.listItems.Length) {
			this.nowTouchButton = this.listItems[index];
			this.selectBtnIndex = index;
		}
	}

	public void ResetNowTouchButtonFromOutside(bool clearFlag)
	{
		if (clearFlag) {
			// With clearFlag false, nothing changes.
			this.ClearTouchInfo();
		}
	}

	public void ClearTouchInfo()
	{
		this.nowTouchButton = null;
		this.isTouchHold = false;
		this.nowTouchPos = Vector3.zero;
	}

	// 全部の行を非選択の色に
	public void SetAllFalseColor()
	{
		for (int i = 0; i < this.listItems.Length; i++) {
			UIRadioButton item = this.listItems[i];
			if (item != null && item.trueColor != null) {
				// The start of the blink tween is used as the unselected color, and its end as the
				// selected color in SetTrueColor.
				item.SetColor(item.trueColor.from);
			}
		}
	}

	public void SetTrueColor(int index)
	{
		UIRadioButton item = this.listItems[index];
		if (item != null && item.trueColor != null) {
			item.SetColor(item.trueColor.to);
		}
	}

	// 説明ウィンドウを出し入れする
	public void MoveDescriptionWindow(bool sw)
	{
		if (this.descriptionTag == null) {
			return;
		}
		for (int i = 0; i < this.descriptionTag.tweenList.Length; i++) {
			if (this.descriptionTag.tweenList[i] != null) {
				this.descriptionTag.tweenList[i].Play(sw);
			}
		}
	}

	protected virtual void SetButtonActive(UIRadioButton target, bool sw)
	{
		// Turning a radio button on turns the others in its group off.
		target.Value = sw;
	}

	protected virtual bool GetControlIsEnabled(UIRadioButton target)
	{
		return target.controlIsEnabled;
	}

	protected virtual void SetControlIsEnabled(UIRadioButton target, bool sw)
	{
		target.controlIsEnabled = sw;
	}

	protected virtual void SetColor(UIRadioButton target, Color c)
	{
		target.SetColor(c);
	}

	// 行をタッチしたか（nowTouchPosにタッチ位置を入れる）
	protected virtual bool CheckTouch()
	{
		return false;
	}

	protected virtual bool IsTouchNow()
	{
		// Any input counts, including a touch outside the rows.
		return UICamera.InputCount > 0;
	}

	protected virtual void OnOnceTapTriggerActive()
	{
	}

	protected virtual void OnTwiceTapTriggerActive()
	{
	}
}
