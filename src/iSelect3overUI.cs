// Three-choice (and more) selection UI opened by the message scripts: its window shows a button a choice;
// the chosen row is left in mnSelectIndex, the window closes and the UI goes.
using UnityEngine;

public class iSelect3overUI : StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>
{
	// 選ばれた項目（-1 は未選択）
	public static int mnSelectIndex = -1;

	public iSelect3overWindow selectWindow;

	iSelect3overWindow.eSelectMode	selectMode;
	string[]						selectText;

	void Awake()
	{
		InitInstance(this);
		mnSelectIndex = -1;
	}

	void Start()
	{
		currentStatus = eSelect3overUIStatus.Load;
		updateStatus = true;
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
		switch (currentStatus) {
		case eSelect3overUIStatus.Load:
			selectWindow.Load();
			SetNextStatus(eSelect3overUIStatus.Create);
			break;
		case eSelect3overUIStatus.Create:
			if (!selectWindow.IsLoaded) {
				break;
			}
			selectWindow.CreateStart();
			selectWindow.Open(selectText);
			SetNextStatus(eSelect3overUIStatus.Select);
			break;
		case eSelect3overUIStatus.Select:
			if (selectWindow.PressIndex < 0) {
				break;
			}
			mnSelectIndex = selectWindow.PressIndex;
			selectWindow.Close(0);
			SetNextStatus(eSelect3overUIStatus.Close);
			break;
		case eSelect3overUIStatus.Close:
			if (!selectWindow.IsMove) {
				updateStatus = false;
				CallQuit();
			}
			break;
		}
		ChangeNextStatus();
	}

	protected override void Quit()
	{
		Destroy(gameObject);
	}
}
