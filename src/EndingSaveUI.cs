/*
 * Drives a save-slot screen as a per-frame state machine: it loads and creates the pray window and
 * close button, lets the player pick a slot, confirms the overwrite, plays a save jingle, writes
 * the save and reports success or failure before tearing itself down. Most steps are split into
 * Init, Updt and Term states. Updt handlers store their destination in nextNextStatus and move to
 * their Term state, which forwards there. The close button calls PressCloseBtn, and UpdateStatus
 * clears pressCmnBtn after each frame's handler, so a press is seen by one handler run at most.
 */
using UnityEngine;

public class EndingSaveUI : StateFlowBaseTemplate<EndingSaveUI, eEndingSaveUIStatus>
{
	public const int ENDING_SAVE_MSG_ID_BASE = 2100;

	public const int MSG_SYSTEM_ID = 300;

	/// <summary>
	/// Destination taken by the next Term-style state; written by Updt handlers and reset to None
	/// in Start.
	/// </summary>
	private eEndingSaveUIStatus nextNextStatus;

	public ChurchPrayWindow prayWindow;

	private FieldCloseButtonWindow closeBtn;

	private ColorChanger colorChanger;

	/// <summary>
	/// Slot index taken from the pressed pray button; it indexes tweenSpecialPlayList and is passed
	/// to SaveCommonProcess.StartSave.
	/// </summary>
	private int writeId;

	/// <summary>
	/// Fixed delay, set to 0.5 seconds of real time, measured from the first frame the jingle
	/// reports finished.
	/// </summary>
	private float save_wait_sec;

	private float save_wait_sec_beg;

	private float save_wait_sec_cur;

	/// <summary>
	/// True until the jingle first reports finished, so the wait start time is recorded once and
	/// not pushed forward every frame.
	/// </summary>
	private bool save_sound_end_once;

	private nsChurch.PressCmnBtn pressCmnBtn;

	/// <summary>
	/// Shows the back/close panel and borrows the character tab's close button, which this screen
	/// loads, creates and moves as its own.
	/// </summary>
	private void Awake()
	{
		InitInstance(this);
		FieldUIPanelManager fieldUIPanelManager = FieldUIPanelManager.Get();
		fieldUIPanelManager.EnableFieldPanel(FieldUIPanelManager.FieldPanelIndex.Panel_BackClose, true);
		closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
		colorChanger = new ColorChanger();
	}

	/// <summary>
	/// Hides the field view before the first state runs; setting updateStatus starts the state
	/// updates.
	/// </summary>
	private void Start()
	{
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
		FieldOff();
		base.currentStatus = eEndingSaveUIStatus.Init;
		nextNextStatus = eEndingSaveUIStatus.None;
		pressCmnBtn = nsChurch.PressCmnBtn.None;
		base.updateStatus = true;
	}

	protected override void UpdateStatus()
	{
		switch (base.currentStatus)
		{
		case eEndingSaveUIStatus.Init:
			StatusInit();
			break;
		case eEndingSaveUIStatus.Load:
			StatusLoad();
			break;
		case eEndingSaveUIStatus.WaitLoad:
			StatusWaitLoad();
			break;
		case eEndingSaveUIStatus.Create:
			StatusCreate();
			break;
		case eEndingSaveUIStatus.WaitCreate:
			StatusWaitCreate();
			break;
		case eEndingSaveUIStatus.InitSelectData:
			StatusInitSelectData();
			break;
		case eEndingSaveUIStatus.UpdtSelectData:
			StatusUpdtSelectData();
			break;
		case eEndingSaveUIStatus.TermSelectData:
			StatusTermSelectData();
			break;
		case eEndingSaveUIStatus.InitCheckOverWriting:
			StatusInitCheckOverWriting();
			break;
		case eEndingSaveUIStatus.UpdtCheckOverWriting:
			StatusUpdtCheckOverWriting();
			break;
		case eEndingSaveUIStatus.TermCheckOverWriting:
			StatusTermCheckOverWriting();
			break;
		case eEndingSaveUIStatus.InitMeWait:
			StatusInitMeWait();
			break;
		case eEndingSaveUIStatus.UpdtMeWait:
			StatusUpdtMeWait();
			break;
		case eEndingSaveUIStatus.TermMeWait:
			StatusTermMeWait();
			break;
		case eEndingSaveUIStatus.InitWriting:
			StatusInitWriting();
			break;
		case eEndingSaveUIStatus.UpdtWriting:
			StatusUpdtWriting();
			break;
		case eEndingSaveUIStatus.TermWriting:
			StatusTermWriting();
			break;
		case eEndingSaveUIStatus.InitMissWriting:
			StatusInitMissWriting();
			break;
		case eEndingSaveUIStatus.UpdtMissWriting:
			StatusUpdtMissWriting();
			break;
		case eEndingSaveUIStatus.TermMissWriting:
			StatusTermMissWriting();
			break;
		case eEndingSaveUIStatus.InitWrote:
			StatusInitWrote();
			break;
		case eEndingSaveUIStatus.UpdtWrote:
			StatusUpdtWrote();
			break;
		case eEndingSaveUIStatus.TermWrote:
			StatusTermWrote();
			break;
		case eEndingSaveUIStatus.Close:
			StatusClose();
			break;
		case eEndingSaveUIStatus.WaitClose:
			StatusWaitClose();
			break;
		case eEndingSaveUIStatus.Destroy:
			StatusDestroy();
			break;
		case eEndingSaveUIStatus.WaitDestroy:
			StatusWaitDestroy();
			break;
		case eEndingSaveUIStatus.Term:
			StatusTerm();
			break;
		}
		pressCmnBtn = nsChurch.PressCmnBtn.None;
		ChangeNextStatus();
	}

	private void StatusInit()
	{
		MessageWindowUtility.FadeBg(true, colorChanger);
		SetNextStatus(eEndingSaveUIStatus.Load);
	}

	private void StatusLoad()
	{
		closeBtn.Load();
		prayWindow.Load();
		SetNextStatus(eEndingSaveUIStatus.WaitLoad);
	}

	/// <summary>
	/// Stays here across frames until both windows report loaded.
	/// </summary>
	private void StatusWaitLoad()
	{
		bool flag = true;
		flag &= closeBtn.IsLoaded;
		flag &= prayWindow.IsLoaded;
		if (flag)
		{
			SetNextStatus(eEndingSaveUIStatus.Create);
		}
	}

	private void StatusCreate()
	{
		closeBtn.CreateStart();
		prayWindow.CreateStart();
		SetNextStatus(eEndingSaveUIStatus.WaitCreate);
	}

	private void StatusWaitCreate()
	{
		bool flag = true;
		flag &= closeBtn.IsCreateWindow;
		flag &= prayWindow.IsCreateWindow;
		if (flag)
		{
			// The close button's first invoke entry is bound here, after both windows exist, so a
			// close press reaches PressCloseBtn only once selection can begin.
			UIButtonInvoke.SetInvokeParameter(closeBtn.windowPrefabTag.setInvokeList[0], this, "PressCloseBtn", 0f);
			SetNextStatus(eEndingSaveUIStatus.InitSelectData);
		}
	}

	private void StatusInitSelectData()
	{
		// This state is re-entered after a No answer and after a failed write, so it lifts the
		// background fade and restores full brightness undone by the dimming on the Yes path.
		MessageWindowUtility.FadeBg(false, colorChanger);
		UIWidget[] componentsInChildren = prayWindow.gameObject.GetComponentsInChildren<UIWidget>();
		colorChanger.ChangeBrightness(componentsInChildren, 1f, false);
		MessageWindowUtility.Open(2120, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
		prayWindow.SetWritingOfAdventure();
		prayWindow.SetSaveButtonEnabled(true);
		prayWindow.Open(3);
		closeBtn.MoveWindow(true);
		SetNextStatus(eEndingSaveUIStatus.UpdtSelectData);
	}

	/// <summary>
	/// If close and a slot are pressed in the same frame, the slot wins because its nextNextStatus
	/// and SetNextStatus are written last.
	/// </summary>
	private void StatusUpdtSelectData()
	{
		if (pressCmnBtn == nsChurch.PressCmnBtn.Close)
		{
			nextNextStatus = eEndingSaveUIStatus.Close;
			SetNextStatus(eEndingSaveUIStatus.TermSelectData);
		}
		nsChurch.PrayPressBtn pressBtn = prayWindow.GetPressBtn();
		if (pressBtn != nsChurch.PrayPressBtn.None)
		{
			closeBtn.MoveWindow(false);
			// The pressed-button enum value is used directly as the slot index.
			writeId = (int)pressBtn;
			prayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayForward();
			nextNextStatus = eEndingSaveUIStatus.InitCheckOverWriting;
			SetNextStatus(eEndingSaveUIStatus.TermSelectData);
		}
	}

	private void StatusTermSelectData()
	{
		SetNextStatus(nextNextStatus);
	}

	private void StatusInitCheckOverWriting()
	{
		prayWindow.SetSaveDataToColumn(writeId, false, true);
		MessageWindowUtility.Open(2124, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true);
		closeBtn.MoveWindow(false);
		// Save buttons are disabled so no second slot can be chosen while the overwrite question
		// is open.
		prayWindow.SetSaveButtonEnabled(false);
		prayWindow.SetWritingOfAdventure();
		SetNextStatus(eEndingSaveUIStatus.UpdtCheckOverWriting);
	}

	private void StatusUpdtCheckOverWriting()
	{
		// Only Yes and No act; any other result leaves the question open for another frame.
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if (inputResult == MessageWindowUtility.InputResult.Yes)
		{
			MessageWindowUtility.Open(300, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
			UIWidget[] componentsInChildren = prayWindow.gameObject.GetComponentsInChildren<UIWidget>();
			colorChanger.ChangeBrightness(componentsInChildren, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
			// Starts the jingle that UpdtMeWait steps and waits on.
			mcsave.MCSoundPlay(0);
			nextNextStatus = eEndingSaveUIStatus.InitMeWait;
			SetNextStatus(eEndingSaveUIStatus.TermCheckOverWriting);
		}
		else if (inputResult == MessageWindowUtility.InputResult.No)
		{
			// Reverses the highlight tween on the chosen slot before returning to selection.
			prayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();
			nextNextStatus = eEndingSaveUIStatus.InitSelectData;
			SetNextStatus(eEndingSaveUIStatus.TermCheckOverWriting);
		}
	}

	private void StatusTermCheckOverWriting()
	{
		SetNextStatus(nextNextStatus);
	}

	private void StatusInitMeWait()
	{
		save_sound_end_once = true;
		SetNextStatus(eEndingSaveUIStatus.UpdtMeWait);
	}

	/// <summary>
	/// MCSoundStep runs every frame. Example: if the jingle first reports finished at 10.0 seconds,
	/// MCSoundEnd and the move to writing happen on the first frame at or after 10.5;
	/// realtimeSinceStartup is unaffected by Time.timeScale.
	/// </summary>
	private void StatusUpdtMeWait()
	{
		mcsave.MCSoundStep();
		if (mcsave.MCSoundEndCheck())
		{
			if (save_sound_end_once)
			{
				save_wait_sec_beg = Time.realtimeSinceStartup;
				save_wait_sec = 0.5f;
				save_sound_end_once = false;
			}
			save_wait_sec_cur = Time.realtimeSinceStartup;
			if (save_wait_sec_cur - save_wait_sec_beg >= save_wait_sec)
			{
				mcsave.MCSoundEnd();
				nextNextStatus = eEndingSaveUIStatus.InitWriting;
				SetNextStatus(eEndingSaveUIStatus.TermMeWait);
			}
		}
	}

	private void StatusTermMeWait()
	{
		SetNextStatus(nextNextStatus);
	}

	private void StatusInitWriting()
	{
		bool flag = SaveCommonProcess.StartSave(writeId);
		Debug.LogWarning("田中さんに連絡  エラー発生時の処理がない");
		if (flag)
		{
			SetNextStatus(eEndingSaveUIStatus.UpdtWriting);
		}
		else
		{
			SetNextStatus(eEndingSaveUIStatus.UpdtWriting);
		}
	}

	/// <summary>
	/// UpdateSave returning true means the write is still running, so this returns and tries again
	/// next frame; once it returns false, HasAnySaveError chooses between the failure and success
	/// paths.
	/// </summary>
	private void StatusUpdtWriting()
	{
		if (SaveCommonProcess.UpdateSave())
		{
			return;
		}
		if (SaveCommonProcess.HasAnySaveError())
		{
			prayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();
			nextNextStatus = eEndingSaveUIStatus.InitMissWriting;
			SetNextStatus(eEndingSaveUIStatus.TermWriting);
		}
		else
		{
			CScenario scenario = dq_main.SaveData.Scenario;
			// The scenario flag is set only on the success path, never after a failed write.
			scenario.SetBitFlag(822, true);
			prayWindow.windowPrefabTag.tweenSpecialPlayList[writeId].PlayReverse();
			nextNextStatus = eEndingSaveUIStatus.InitWrote;
			SetNextStatus(eEndingSaveUIStatus.TermWriting);
		}
	}

	private void StatusTermWriting()
	{
		// EndSave runs on both outcomes before forwarding.
		SaveCommonProcess.EndSave();
		SetNextStatus(nextNextStatus);
	}

	private void StatusInitMissWriting()
	{
		MessageWindowUtility.Open(2180, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
		SetNextStatus(eEndingSaveUIStatus.UpdtMissWriting);
	}

	/// <summary>
	/// After the failure message is clicked, a page-send sound plays and the flow returns to slot
	/// selection so another write can be tried.
	/// </summary>
	private void StatusUpdtMissWriting()
	{
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		if (inputResult == MessageWindowUtility.InputResult.Window)
		{
			MessageWindowUtility.PlaySendPageSe();
			nextNextStatus = eEndingSaveUIStatus.InitSelectData;
			SetNextStatus(eEndingSaveUIStatus.TermMissWriting);
		}
	}

	private void StatusTermMissWriting()
	{
		SetNextStatus(nextNextStatus);
	}

	private void StatusInitWrote()
	{
		MessageWindowUtility.Open(2125, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
		prayWindow.SetWritingOfAdventure();
		SetNextStatus(eEndingSaveUIStatus.UpdtWrote);
	}

	private void StatusUpdtWrote()
	{
		MessageWindowUtility.InputResult inputResult = MessageWindowUtility.GetInputResult();
		// After the success message is clicked, the flow goes to closing rather than back to
		// selection.
		if (inputResult == MessageWindowUtility.InputResult.Window)
		{
			nextNextStatus = eEndingSaveUIStatus.Close;
			SetNextStatus(eEndingSaveUIStatus.TermWrote);
		}
	}

	private void StatusTermWrote()
	{
		SetNextStatus(nextNextStatus);
	}

	private void StatusClose()
	{
		prayWindow.Close(3);
		closeBtn.MoveWindow(false);
		MessageWindowUtility.Close();
		SetNextStatus(eEndingSaveUIStatus.WaitClose);
	}

	/// <summary>
	/// Only the pray window's movement is waited on before destruction.
	/// </summary>
	private void StatusWaitClose()
	{
		bool flag = true;
		flag &= !prayWindow.IsMove;
		if (flag)
		{
			SetNextStatus(eEndingSaveUIStatus.Destroy);
		}
	}

	private void StatusDestroy()
	{
		prayWindow.Destroy();
		closeBtn.TweenFinished();
		SetNextStatus(eEndingSaveUIStatus.WaitDestroy);
	}

	/// <summary>
	/// Waits until neither window reports created, then moves to Term.
	/// </summary>
	private void StatusWaitDestroy()
	{
		bool flag = true;
		flag &= !closeBtn.IsCreateWindow;
		flag &= !prayWindow.IsCreateWindow;
		if (flag)
		{
			SetNextStatus(eEndingSaveUIStatus.Term);
		}
	}

	private void StatusTerm()
	{
		FieldUIPanelManager fieldUIPanelManager = FieldUIPanelManager.Get();
		fieldUIPanelManager.EnableFieldPanel(FieldUIPanelManager.FieldPanelIndex.Panel_BackClose, false);
		// Hides the back/close panel again and destroys this object, which ends the flow.
		NGUITools.Destroy(base.gameObject);
	}

	/// <summary>
	/// Turns off the main camera, sets bit 4 of the main draw info and asks the field GUI to hide
	/// everything; FieldOn reverses each of these three steps.
	/// </summary>
	public void FieldOff()
	{
		App.cameraManager.UnityCameraEnable(CameraID.MAIN, false);
		dq_main.GetMainDrawInfo().SetBit(4, true);
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
	}

	public void FieldOn()
	{
		App.cameraManager.UnityCameraEnable(CameraID.MAIN, true);
		dq_main.GetMainDrawInfo().SetBit(4, false);
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
	}

	/// <summary>
	/// Reached through the invoke parameter bound in WaitCreate; the flag is only acted on in
	/// UpdtSelectData.
	/// </summary>
	public void PressCloseBtn()
	{
		pressCmnBtn = nsChurch.PressCmnBtn.Close;
	}
}
