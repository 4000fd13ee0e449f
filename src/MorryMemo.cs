/*
 * Shows a memo window as a field menu flow. StartMenu registers back, close and bring-in callbacks
 * with FieldGUIManager.GUIMenu and calls Begin, which locks input and starts loading. UpdateStatus
 * creates the window, fills it from field_use_item.morimemo, slides in the window and close
 * button, and unlocks input at WaitCommand. BackButton slides both out; End waits until
 * UIMoveFinished has counted two completions, FinishProc tears down, and Exit runs finishDelegate
 * once.
 */
using UnityEngine;

public class MorryMemo : StateFieldFlowBase<MorryMemo, MorryMemoStatus>
{
	public MorryMemoWindow memoWindow;

	/// <summary>
	/// Counts finished slide-out animations; reset to 0 in BackButton and must reach 2, one for the
	/// memo window and one for the close button, before Finish.
	/// </summary>
	private int UIMoveEndCount;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(base.gameObject.name, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		LockInputFieldFlow();
		memoWindow.Load();
		base.oldStatus = MorryMemoStatus.Idling;
		base.currentStatus = MorryMemoStatus.Init;
		base.updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.updateStatus = false;
		UIDebug.LogWarning("End():MoryMemoFlow");
	}

	protected override void UpdateStatus()
	{
		switch (base.currentStatus)
		{
		case MorryMemoStatus.Init:
			if (memoWindow.IsLoaded)
			{
				// CreateStart is skipped when the window already exists, so an existing instance
				// is reused.
				if (!memoWindow.IsCreateWindow)
				{
					memoWindow.CreateStart();
				}
				SetNextStatus(MorryMemoStatus.Begin);
			}
			break;
		case MorryMemoStatus.Begin:
			if (memoWindow.IsCreateWindow)
			{
				// The FieldTool flow may be absent, so every call to it is null-checked.
				if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
				{
					StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetStartMenuEventDrivenEnd();
				}
				memoWindow.Init(field_use_item.morimemo);
				memoWindow.MoveWindow(true);
				// While the memo is shown, the close button acts as a back button; FinishProc
				// switches it back to close.
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetCloseButtonIsBack();
				FieldCloseButtonWindow closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
				closeBtn.MoveWindow(true);
				UnlockInputFieldFlow();
				SetNextStatus(MorryMemoStatus.WaitCommand);
			}
			break;
		case MorryMemoStatus.End:
			EndProc();
			break;
		case MorryMemoStatus.Finish:
			FinishProc();
			SetNextStatus(MorryMemoStatus.Exit);
			break;
		case MorryMemoStatus.Exit:
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	public override void BackButton()
	{
		UIDebug.Log("PressBack:" + base.currentStatus);
		MorryMemoStatus morryMemoStatus = base.currentStatus;
		// Back presses outside WaitCommand are ignored, so presses during the open or close
		// animation do nothing.
		if (morryMemoStatus != MorryMemoStatus.WaitCommand)
		{
			return;
		}
		LockInputFieldFlow();
		UIMoveEndCount = 0;
		// Both slide-outs report to UIMoveFinished on this object, which is what EndProc counts.
		memoWindow.MoveWindowAndFinished(false, base.gameObject, "UIMoveFinished");
		FieldCloseButtonWindow closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
		closeBtn.MoveWindowAndFinished(false, base.gameObject, "UIMoveFinished");
		if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
		{
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetEndMenuEventDrivenBegin();
		}
		SetNextStatus(MorryMemoStatus.End);
	}

	protected override void Quit()
	{
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
	}

	/// <summary>
	/// Sends a press, click and release to the close button instance, so tapping the memo window
	/// acts like pressing that button.
	/// </summary>
	public void PressMorryMemoWindow()
	{
		UIDebug.Log("PressMorryMemoWindow()");
		GameObject go = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn.windowInstance;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnClick");
		go.SendMessage("OnPress", false);
	}

	private void UIMoveFinished()
	{
		UIDebug.Log("Call UIMoveFinished.");
		UIMoveEndCount++;
	}

	private void EndProc()
	{
		if (UIMoveEndCount >= 2)
		{
			SetNextStatus(MorryMemoStatus.Finish);
		}
	}

	private void FinishProc()
	{
		if (memoWindow.IsCreateWindow)
		{
			memoWindow.DestroyWindow();
		}
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetCloseButtonIsClose();
		if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
		{
			StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetEndMenuEventDrivenEnd();
		}
		FieldGUIManager.GUIMenu.BackStateFlow();
		UnlockInputFieldFlow();
		End();
	}

	public bool IsStatusExit()
	{
		bool result = false;
		// True only at Exit and once the memo window instance has been destroyed, not merely when
		// the state is reached.
		if (base.currentStatus == MorryMemoStatus.Exit && memoWindow.windowInstance == null)
		{
			result = true;
		}
		return result;
	}
}
