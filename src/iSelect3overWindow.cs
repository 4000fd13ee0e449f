// The window of the three-choice (and more) selection opened by the message scripts: a button a choice,
// labelled with its text (the buttons past the choices hidden); the button pressed is kept until it opens again.
using UnityEngine;

public class iSelect3overWindow : ShopDelayWindow
{
	// 何の選択か
	public enum eSelectMode
	{
		RyujinohPresent,
		Select3,
	}

	// 押されたボタン (-1 : なし)
	public int PressIndex { get; private set; }

	protected override void PostCreate()
	{
		for (int i = 0; i < GetInvokeList().Length; i++) {
			UIButtonInvoke.SetInvokeParameter(GetInvoke(i), this, "Press" + i, 0.0f);
		}
	}

	public bool Open(string[] select_txt)
	{
		PressIndex = -1;
		for (int i = 0; i < GetInvokeList().Length; i++) {
			bool use = select_txt != null && i < select_txt.Length;
			GetText(i).text = use ? select_txt[i] : string.Empty;
			GetInvoke(i).gameObject.SetActive(use);
		}
		return base.Open(0);
	}

	public void Press0() { PressIndex = 0; }
	public void Press1() { PressIndex = 1; }
	public void Press2() { PressIndex = 2; }
	public void Press3() { PressIndex = 3; }
	public void Press4() { PressIndex = 4; }
}
