// Flow of allotting skill points: each member's points left are shared out among their skill lines;
// a decision writes the lines' points to the member.
using UnityEngine;

public class StrategySkillDivideUp : StateFieldFlowBase<StrategySkillDivideUp, StrategySkillDivideUpStatus>
{
	public StrategySkillDivideUpWindow _windowControl;

	// つよさ(スキルの種)から開いた
	public bool mIsFromStrength;
	/// <summary>
	/// End clears both flags.
	/// </summary>
	public bool mIsFromSkillSeed;

	/// <summary>
	/// One record per party member, indexed by party order and built in Init. The same array is
	/// passed to the window.
	/// </summary>
	private SkillRecord[] skillRecords;
	private int targetPlayerIndex;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, new BackMethod(BackButton), new CloseMethod(CloseButton), new BringBackMethod(BringInBack));
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		LockInputFieldFlow();
		_windowControl.Load();
		oldStatus = StrategySkillDivideUpStatus.Idling;
		currentStatus = StrategySkillDivideUpStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
		mIsFromStrength = false;
		mIsFromSkillSeed = false;
	}

	protected override void UpdateStatus()
	{
		FieldCharacterTabWindow charTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab;
		switch (currentStatus)
		{
		case StrategySkillDivideUpStatus.Init:
			if (!_windowControl.IsLoaded) {
				return;
			}
			if (!_windowControl.IsCreateWindow) {
				_windowControl.CreateStart();
			}
			// A negative selection falls back to the first member.
			targetPlayerIndex = Mathf.Max(charTab.GetSelectedIndex(), 0);
			// The records are built once, on entry, from the saved points.
			skillRecords = CreateSkillRecords();
			_windowControl.SetSkillRecords(skillRecords);
			_windowControl.TargetPlayerIndex = targetPlayerIndex;
			SetNextStatus(StrategySkillDivideUpStatus.Begin);
			break;
		case StrategySkillDivideUpStatus.Begin:
			if (_windowControl.IsCreateWindow) {
				_windowControl.Init();
				_windowControl._settingWindow.TargetPlayerIndex = targetPlayerIndex;
				// The buttons call these methods by name, so PressDivideUp, BackButton and
				// PressDecide must keep their names even though two of them are private.
				_windowControl.SetDivideUpBtnInvoke(this, "PressDivideUp");
				_windowControl.SetSkillEndBtnInvoke(this, "BackButton");
				_windowControl.SetDecideBtnInvoke(this, "PressDecide");
				charTab.ChangeTabKind(false, true);
				charTab.Selected(targetPlayerIndex);
				charTab.SetTapCharacterTabDelegate(TapCharacterTab);
				_windowControl.MoveWindow(true);
				UnlockInputFieldFlow();
				SetNextStatus(StrategySkillDivideUpStatus.WaitCommand);
			}
			break;
		case StrategySkillDivideUpStatus.Finish:
			SetNextStatus(StrategySkillDivideUpStatus.Exit);
			break;
		case StrategySkillDivideUpStatus.Exit:
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate.Invoke();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	// パーティ全員の今のポイント
	private SkillRecord[] CreateSkillRecords()
	{
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		SkillRecord[] records = new SkillRecord[num];
		for (int order = 0; order < num; order++) {
			SkillRecord record = new SkillRecord();
			// The points left start as both the before and the after value.
			record.beforeSkillPoint = record.afterSkillPoint = SkillUtility.GetRemainSkillPointByOrder(order);
			record.records = new SkillKindRecord[SkillUtility.SKILL_KIND_NUM];
			for (int kind = 0; kind < record.records.Length; kind++) {
				SkillKindRecord kindRecord = new SkillKindRecord();
				kindRecord.skillIndex = kind;
				// originalPoint, beforePoint and afterPoint all start at the line's saved points.
				// isMax marks a line already at the limit of 100.
				kindRecord.originalPoint = kindRecord.beforePoint = kindRecord.afterPoint = SkillUtility.GetSkillKindCurrentPoint(order, kind);
				kindRecord.isMax = kindRecord.originalPoint >= SkillUtility.GetLimitSkillPoint(order);
				record.records[kind] = kindRecord;
			}
			records[order] = record;
		}
		return records;
	}

	public void TapCharacterTab(UIRadioButton obj)
	{
		// Taps outside WaitCommand, or on a tab with no record, are ignored.
		if (currentStatus == StrategySkillDivideUpStatus.WaitCommand && obj.Data < skillRecords.Length) {
			targetPlayerIndex = obj.Data;
			_windowControl.TargetPlayerIndex = targetPlayerIndex;
			_windowControl._settingWindow.TargetPlayerIndex = targetPlayerIndex;
			_windowControl.SetSkillInfomation();
		}
	}

	// 分け合う
	private void PressDivideUp()
	{
		_windowControl._settingWindow.MoveWindow(true);
	}

	// 決定:分け合ったポイントをキャラに書き込む
	private void PressDecide()
	{
		// The settings window's OnDecide runs first, before the beforePoint values are written to
		// the member.
		_windowControl._settingWindow.OnDecide();
		SkillRecord record = skillRecords[targetPlayerIndex];
		DQ_PERSON_STATUS_PARAM status = dq_main.SaveData.UserData.GetUnitParamCharaID(GUIUtility.GetUnitIDByOrder(targetPlayerIndex));
		for (int kind = 0; kind < record.records.Length; kind++) {
			// Each line's beforePoint becomes the member's saved points for that line.
			status.skill_param[kind] = record.records[kind].beforePoint;
		}
		// Adds the difference between the record's points left and the stored ones, so the stored
		// value becomes record.beforeSkillPoint. For example, 10 stored and 4 in the record adds
		// −6, leaving 4.
		SkillUtility.AddRemainSkillPoint(GUIUtility.GetUnitIDByOrder(targetPlayerIndex), record.beforeSkillPoint - SkillUtility.GetRemainSkillPointByOrder(targetPlayerIndex));
		_windowControl.SetSkillInfomation();
	}

	public override void BackButton()
	{
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.SetTapCharacterTabDelegate(null);
		Quit();
		FieldGUIManager.GUIMenu.BackStateFlow();
		// Finish passes to Exit on the next update, where finishDelegate runs once.
		SetNextStatus(StrategySkillDivideUpStatus.Finish);
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	protected override void Quit()
	{
		_windowControl.MoveWindowAndDestroy();
	}
}
