// Three-choice (and more) selection UI opened by the message scripts; the chosen row is left in mnSelectIndex.
using UnityEngine;

public class iSelect3overUI : StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>
{
	// 選ばれた項目（-1 は未選択）
	public static int mnSelectIndex = -1;

	iSelect3overWindow.eSelectMode	selectMode;
	string[]						selectText;

	void Awake()
	{
		InitInstance(this);
	}

	public void SetSelectMode(iSelect3overWindow.eSelectMode mode)
	{
		selectMode = mode;
	}

	public void SetSelectText(string[] txt)
	{
		selectText = txt;
	}

	protected override void UpdateStatus()
	{
	}

	protected override void Quit()
	{
		Destroy(gameObject);
	}
}
