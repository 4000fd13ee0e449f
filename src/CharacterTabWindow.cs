using UnityEngine;

// The party's character tabs (name, Lv, HP and MP of each member) over the battle and field menus.
// One tab is lit for the member being commanded, or all of them at once; a bad status is kept per tab.
public class CharacterTabWindow : CharacterTabWindowBase
{
	protected enum TabTextIndex
	{
		Text_Name = 0,
		Text_Lv,
		Text_Hp,
		Text_Mp,
	}

	protected const int TAB_NUM = 4;

	// the tabs are built under this object when set
	public GameObject parentGameObject;

	private bool updateParam;
	private bool[] badStatus = new bool[TAB_NUM];

	protected override void PreCreate()
	{
		base.PreCreate();
		if (this.parentGameObject != null) {
			this.linkParentPoint = this.parentGameObject;
		}
	}

	protected override void PostCreate()
	{
		base.PostCreate();
		for (int i = 0; i < TAB_NUM; i++) {
			this.UpdateLvHpMp(i);
		}
		this.DisableCharacterTab();
		this.ResetCharacterTabDefaultColor();
	}

	// the tabs move with the status window they ride on, and go down with it
	public override void MoveWindowAndDestroy()
	{
		base.MoveWindowAndDestroy();
		this.DestroyWindow();
	}

	public override void Dispose()
	{
		base.Dispose();
		this.parentGameObject = null;
	}

	private PrefabChildTag GetTab(int order)
	{
		if (!this.IsCreateWindow || this.windowPrefabTag == null || order < 0 || order >= this.windowPrefabTag.prefabChildList.Length) {
			return null;
		}
		return this.windowPrefabTag.prefabChildList[order];
	}

	private void SetTabValue(int order, bool sw)
	{
		PrefabChildTag tab = this.GetTab(order);
		if (tab == null) {
			return;
		}
		UIRadioButton button = tab.GetComponent<UIRadioButton>();
		if (button != null) {
			this.blockDelegate = true;
			button.Value = sw;
			this.blockDelegate = false;
		}
	}

	// 名前ラベル
	public GameObject GetNameObject(int order)
	{
		PrefabChildTag tab = this.GetTab(order);
		if (tab == null || !tab.gameObject.activeSelf) {
			return null;
		}
		return tab.textList[(int)TabTextIndex.Text_Name].gameObject;
	}

	// true once after the tabs' values changed
	public bool GetUpdateParam()
	{
		bool result = this.updateParam;
		this.updateParam = false;
		return result;
	}

	public void UpdateLvHpMp(int order)
	{
		PrefabChildTag tab = this.GetTab(order);
		if (tab == null) {
			return;
		}
		bool valid = order < GUIUtility.GetCurrentPartyPlayerNum();
		tab.gameObject.SetActive(valid);
		if (!valid) {
			return;
		}
		int unitId = GUIUtility.GetUnitIDByOrder(order);
		int now = 0;
		int max = 0;
		tab.textList[(int)TabTextIndex.Text_Name].text = GUIUtility.GetNameByOrder(order);
		tab.textList[(int)TabTextIndex.Text_Lv].text = GUIUtility.GetPersonStatusParam(order).GetLevel().ToString();
		GUIUtility.GetHpInfo(unitId, ref now, ref max);
		tab.textList[(int)TabTextIndex.Text_Hp].text = now.ToString();
		GUIUtility.GetMpInfo(unitId, ref now, ref max);
		tab.textList[(int)TabTextIndex.Text_Mp].text = now.ToString();
		this.updateParam = true;
	}

	// 命令中のキャラだけ点灯
	public void EnableCharacterTab(int order)
	{
		for (int i = 0; i < TAB_NUM; i++) {
			this.SetTabValue(i, i == order);
		}
	}

	public void DisableCharacterTab()
	{
		for (int i = 0; i < TAB_NUM; i++) {
			this.SetTabValue(i, false);
		}
	}

	public void EnableAllModeOn()
	{
		for (int i = 0; i < TAB_NUM; i++) {
			this.SetTabValue(i, true);
		}
	}

	public void EnableAllModeOff()
	{
		this.DisableCharacterTab();
	}

	public void InputEnabled(bool sw)
	{
		if (this.IsCreateWindow) {
			GUIUtility.SetEnableCollider(this.windowInstance, sw);
		}
	}

	public void SetBadStatus(int order, bool sw)
	{
		this.badStatus[order] = sw;
	}

	// 名前の色をHPの色に戻す
	public void ResetCharacterTabDefaultColor()
	{
		for (int i = 0; i < GUIUtility.GetCurrentPartyPlayerNum() && i < TAB_NUM; i++) {
			PrefabChildTag tab = this.GetTab(i);
			if (tab != null) {
				tab.textList[(int)TabTextIndex.Text_Name].color = GUIUtility.GetHPColor(GUIUtility.GetUnitIDByOrder(i));
			}
		}
	}
}
