// The name input window of a new adventure: the typed name goes into a CSTR_NAMEREGIST_ buffer,
// the decide button hands it on, and SetDesideName writes it into the save data.
using UnityEngine;

public class iNameInputWindow : ShopDelayWindow
{
	public enum eMode
	{
		Player,
		MonsterTeam,
	}

	public enum eInputLangMode
	{
		JAPANESE,
		ALPHABET,
	}

	public enum eWordCheckType
	{
		KINSHI,		// 使用できない名前
	}

	private enum eListIndex
	{
		Other_Input = 0,
		Invoke_Deside = 0,
	}

	private const int NAME_LENGTH_MAX = 8;	// 入力可能文字数

	private eMode				meMode;
	private eNameInputPressBtn	pressBtn;		//!< 押したボタン情報
	private CSTR_NAMEREGIST_	mNameRegist = new CSTR_NAMEREGIST_();

	public void Init(eMode mode)
	{
		meMode = mode;
		pressBtn = eNameInputPressBtn.None;
		mNameRegist.Clear();
		mNameRegist.mnMaxLength = NAME_LENGTH_MAX;
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Deside], this, "PressDesideBtn", 0.0f);
	}

	public eNameInputPressBtn PressBtn {
		get { return pressBtn; }
	}

	// 「けってい」 入力欄の文字を名前にする
	public void PressDesideBtn()
	{
		UIInput input = windowPrefabTag.otherGameObjectList[(int)eListIndex.Other_Input].GetComponent<UIInput>();
		mNameRegist.Clear();
		foreach (char c in input.text) {
			mNameRegist.AddStr(c.ToString(), 0, CSTR_NAMEREGIST_.eCharaType.DEFAULT_HIRA);
		}
		pressBtn = eNameInputPressBtn.DesideBtn;
	}

	// 入力の有無で「けってい」を押せるようにする
	public void SetButtonState()
	{
		pressBtn = eNameInputPressBtn.None;
		EnableObjectCollider(windowPrefabTag.setInvokeList[(int)eListIndex.Invoke_Deside].gameObject, true);
	}

	public void GetName(ref string name)
	{
		mNameRegist.GetStr(ref name);
	}

	// 使えない名前か（空や空白だけの名前）
	public bool IsCheckProhibitWord(eWordCheckType type)
	{
		pressBtn = eNameInputPressBtn.None;
		string name = string.Empty;
		mNameRegist.GetStr(ref name);
		return name.Trim().Length == 0;
	}

	public void SetDesideName()
	{
		mNameRegist.DeciedeName(meMode);
	}
}
