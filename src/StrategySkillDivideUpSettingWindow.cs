/*
 * Drives a window where one player's skill points are shared out across skill kinds shown as tabs.
 * Arrow taps and long presses move single points between the pending pool (afterSkillPoint) and
 * the selected kind's afterPoint. Each move is clamped by the player's limit and the kind's
 * originalPoint, then every text, button state, the ten-row skill list and the next-level hint are
 * refreshed. SetSkillRecord must run before InitObject, because InitObject fills the list straight
 * from _skillRecord. OnDecide copies pending points into the before values, and OnCancel copies
 * them back.
 */
using UnityEngine;

/// <summary>
/// StrategySkillDivideUpSettingWindow
/// スキルポイントの分け合い設定ウィンドウ
/// </summary>
[ExecuteInEditMode]
public class StrategySkillDivideUpSettingWindow : MonoBehaviour
{
	/// <summary>
	/// Row count of the skill list; SetSkillKindForNextText also treats a learned level count at or
	/// above this as fully learned.
	/// </summary>
	private const int SKILL_LIST_ITEM_NUM = 10;

	/// <summary>
	/// PrefabTagIndex
	/// </summary>
	private enum PrefabTagIndex
	{
		/// <summary>
		/// Each prefix indexes a different PrefabChildTag list (textList, spriteList, tweenList,
		/// setInvokeList, otherGameObjectList, prefabChildList), so values restarting at zero per
		/// group do not collide.
		/// </summary>
		Text_Lavel,
		Text_LavelValue,
		Text_Decide,
		Text_ArrowBack,
		Text_ArrowForward,
		Text_LavelEx,

		Sprite_WindowEx = 0,

		Tween_Move = 0,
		Tween_Scale_MassageWindow = 1,

		Invoke_Btn03Red = 0,
		Invoke_BtnArrowBack,
		Invoke_BtnArrowForward,

		OtherGameObject_BtnArrowForward = 0,
		OtherGameObject_BtnArrowBack,

		PrefabChild_LabelSet_Name = 0,
		PrefabChild_LabelSet_Num,
		PrefabChild_LabelSet_Point,
	};

	/// <summary>
	/// ButtonUtilityクラス
	/// </summary>
	private ButtonUtility _arrowForwardBtn;
	/// <summary>
	/// Built in InitObject around prefab objects; their enable state is set through SetEnable with
	/// _colorChanger.
	/// </summary>
	private ButtonUtility _arrowBackBtn;
	private ButtonUtility _decideBtn;

	/// <summary>
	/// Holds original, before and after points per kind plus the pool totals; AddDivideUpPoint,
	/// OnDecide and OnCancel change it in place.
	/// </summary>
	private SkillRecord _skillRecord;

	// 減色操作
	private ColorChanger _colorChanger;

	/// <summary>
	/// Assigned in InitObject; until then any method that reads it hits a null reference.
	/// </summary>
	private PrefabChildTag _childTag = null;

	public StrategySkillDivideUpSettingTabCtrl _tabCtrl;

	/// <summary>
	/// このウィンドウを管理しているスキル分け合う画面
	/// </summary>
	public StrategySkillDivideUpWindow _skillDivideUpWindow;

	/// <summary>
	/// Both start at 0, so the setters skip all refreshing when asked to set 0 on first use.
	/// </summary>
	private int _targetPlayerIndex = 0;
	private int _selectTabIndex = 0;

	/// <summary>
	/// 対象プレイヤーの順番
	/// </summary>
	public int TargetPlayerIndex
	{
		get
		{
			return _targetPlayerIndex;
		}
		set
		{
			// The helpers get the new index as an argument and run before the field is stored, so
			// anything reading TargetPlayerIndex inside them still sees the old player.
			if (_targetPlayerIndex != value)
			{
				_tabCtrl.ChangeTargetPlayer(value);
				SetSkillList(value, SelectTabIndex);
				SetTabLabel(value);
				_targetPlayerIndex = value;
			}
		}
	}

	/// <summary>
	/// 選択中タブのインデックスを取得
	/// </summary>
	public int SelectTabIndex
	{
		get
		{
			return _selectTabIndex;
		}

		private set
		{
			if (_selectTabIndex != value)
			{
				// Stored before the refresh calls, because those helpers read SelectTabIndex
				// rather than taking the index; -1 updates the field but leaves the display
				// untouched.
				_selectTabIndex = value;
				if (_selectTabIndex != -1)
				{
					// スキルポイントの表示を行う。
					SetSkillKindPointText();

					// スキルリストの表示を行う。
					SetSkillList(TargetPlayerIndex, _selectTabIndex);
					SetArrowButtonEnableState();
					SetDecideButtonEnabelState();

					SetSkillKindForNextText(_selectTabIndex, false);
				}
			}
		}
	}

	/// <summary>
	/// Nothing here writes _selectTabIndex; SelectTabIndex changes only when the tab control calls
	/// the ChangeSelectTabMethod delegate registered in InitTab.
	/// </summary>
	public void SetSelectTabIndex(int index)
	{
		_tabCtrl.SelectIndex = index;
	}

	public void SetSkillRecord(SkillRecord record)
	{
		_skillRecord = record;
	}

	//================================================================
	// public methods
	//================================================================
	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		// Created here so every ButtonUtility.SetEnable call made after InitObject has a color
		// changer to pass.
		_colorChanger = new ColorChanger();
	}

	/// <summary>
	/// ウィンドウを動かす
	/// </summary>
	/// <param name="sw">スイッチ</param>
	public void MoveWindow(bool sw)
	{
		// Opening rebuilds every text, the list and the button states from the current record, so
		// record changes made while closed (for example by OnCancel) appear on open.
		_childTag.tweenList[(int)PrefabTagIndex.Tween_Move].Play(sw);
        
		// ウィンドウを開く場合
		if (sw)
		{
			_tabCtrl.ChangeTargetPlayer(TargetPlayerIndex);

			SetSkillKindPointText();
			SetRemainingPointText();

			for (int index = 0; index < _tabCtrl.TabNum; ++index)
			{
				SetSkillKindPointTextInTab(index);
			}

			SetSkillList(TargetPlayerIndex, SelectTabIndex);
			SetArrowButtonEnableState();
			SetDecideButtonEnabelState();

			SetSkillKindForNextText(SelectTabIndex, false);
		}
	}

	/// <summary>
	/// ウィンドウを閉じる方向に動かす
	/// </summary>
	public void MoveWindowAndDestroy()
	{
		// Plays the same backward tween as MoveWindow(false) but does no refresh.
		_childTag.tweenList[(int)PrefabTagIndex.Tween_Move].Play(false);
	}

	/// <summary>
	/// 決定ボタンを押されたときの処理
	/// </summary>
	public void OnDecide()
	{
		// The bound is a fixed 5 rather than _tabCtrl.TabNum; beforePoint saved here is what
		// OnCancel later restores.
		for (int skillIndex = 0; skillIndex < 5; ++skillIndex)
		{
			// 入力の決定を行う
			_skillRecord.records[skillIndex].beforePoint = _skillRecord.records[skillIndex].afterPoint;
		}
		_skillRecord.beforeSkillPoint = _skillRecord.afterSkillPoint;
	}

	/// <summary>
	/// Restores pending values only; no text or button is refreshed, so the caller must redraw, for
	/// example via MoveWindow(true).
	/// </summary>
	public void OnCancel()
	{
		for (int skillIndex = 0; skillIndex < 5; ++skillIndex)
		{
			_skillRecord.records[skillIndex].afterPoint = _skillRecord.records[skillIndex].beforePoint;
		}
		_skillRecord.afterSkillPoint = _skillRecord.beforeSkillPoint;
	}

	/// <summary>
	/// 破棄時に参照を解放する
	/// </summary>
	private void OnDestroy()
	{
		// References are cleared only while this debug flag is set.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			_arrowForwardBtn = null;
			_arrowBackBtn = null;
			_decideBtn = null;
			_skillRecord = null;
			_colorChanger = null;
			_childTag = null;
			_tabCtrl = null;
			_skillDivideUpWindow = null;
		}
	}

	public void InitObject(GameObject incDecObj)
	{
		// Read first because every later step indexes lists on this tag.
		_childTag = incDecObj.GetComponent<PrefabChildTag>();
		Debug.Assert(_childTag != null);

		_arrowForwardBtn = new ButtonUtility(_childTag.otherGameObjectList[(int)PrefabTagIndex.OtherGameObject_BtnArrowForward]);
		_arrowBackBtn = new ButtonUtility(_childTag.otherGameObjectList[(int)PrefabTagIndex.OtherGameObject_BtnArrowBack]);
		_decideBtn = new ButtonUtility(_childTag.setInvokeList[(int)PrefabTagIndex.Invoke_Btn03Red].gameObject);

		// Bound by method-name string, so renaming PressArrowBackButton or PressArrowForwardButton
		// requires changing these strings too.
		UIButtonInvoke.SetInvokeParameter(_childTag.setInvokeList[(int)PrefabTagIndex.Invoke_BtnArrowBack], this, "PressArrowBackButton");
		UIButtonInvoke.SetInvokeParameter(_childTag.setInvokeList[(int)PrefabTagIndex.Invoke_BtnArrowForward], this, "PressArrowForwardButton");

		// 長押し処理を登録している
		UIButtonLongPress longPressBack = _childTag.setInvokeList[(int)PrefabTagIndex.Invoke_BtnArrowBack].gameObject.GetComponent<UIButtonLongPress>();
		if (longPressBack != null)
		{
			// Long presses call the same one-point step as a tap, via the named count-up method;
			// both arrows use identical timing values.
			longPressBack.intervalSec = 0.08f;
			longPressBack.countUpSec = float.MaxValue;
			longPressBack.countUpMono = this;
			longPressBack.countUpInvoke = "LongPressCountUpArrowBackButton";
			longPressBack.countDelay = 0.0f;
		}
		UIButtonLongPress longPressForward = _childTag.setInvokeList[(int)PrefabTagIndex.Invoke_BtnArrowForward].gameObject.GetComponent<UIButtonLongPress>();
		if (longPressForward != null)
		{
			longPressForward.intervalSec = 0.08f;
			longPressForward.countUpSec = float.MaxValue;
			longPressForward.countUpMono = this;
			longPressForward.countUpInvoke = "LongPressCountUpArrowForwardButton";
			longPressForward.countDelay = 0.0f;
		}

		// InitTab ends in InitTabSet, which reads _childTag and _skillRecord, so both must be set
		// before this call.
		InitTab(incDecObj);
		InitNextBackButton(incDecObj);
	}

	/// <summary>
	/// タブの初期化を行う。
	/// </summary>
	private void InitTab(GameObject incDecObj)
	{
		// ページ
		PageCountManager pageCount = incDecObj.GetComponentInChildren<PageCountManager>();
		// FindChild returns null for a missing child, and the following .gameObject access then
		// throws, so these child names must match the prefab hierarchy.
		Debug.Assert(pageCount != null);

		// Tabの製作
		GameObject tabSetObject = incDecObj.transform.FindChild("Tab_Set").gameObject;

		// Tabの初期化
		_tabCtrl.Init();

		// Posオブジェクト取得と保存
		_tabCtrl.SetPrefabChildTag(tabSetObject.GetComponent<PrefabChildTag>());

		//タブを切り替えた際に呼ばれるデリゲート
		_tabCtrl.ChangeSelectTabMethod = this.OnChangeSelectTabIndex;

		// 最初に選ばれるタブ
		_tabCtrl.SelectIndex = 0;

		// UICommonの設定
		// Tween再生と、ページ
		_tabCtrl.SetUICommonSpecification09(pageCount);

		// _selectTabIndex already starts at 0, so selecting tab 0 above triggers no refresh
		// through the SelectTabIndex setter; InitTabSet below is what fills the labels and list.
		_tabCtrl.InitPageNum();

		// タブに表示されている値に変更
		this.InitTabSet();
	}

	/// <summary>
	/// ページを移動するボタンの初期化
	/// </summary>
	private void InitNextBackButton(GameObject incDecObj)
	{
		// ページを移動するボタン処理の登録処理
		GameObject nextBackButton = incDecObj.transform.FindChild("btn_NextBack").gameObject;

		// Both button names must exist under btn_NextBack for the lookup to succeed.
		GameObject backButton = nextBackButton.transform.FindChild("ImageButton_Back").gameObject;
		GameObject nextButton = nextBackButton.transform.FindChild("ImageButton_Next").gameObject;

		UIButtonInvoke invBack = backButton.GetComponent<UIButtonInvoke>();
		UIButtonInvoke invNext = nextButton.GetComponent<UIButtonInvoke>();

		// Bound by method name; these methods change only the tab control's index and rely on its
		// delegate to update this window.
		UIButtonInvoke.SetInvokeParameter(invBack, this, "WhenBackButton");
		UIButtonInvoke.SetInvokeParameter(invNext, this, "WhenNextButton");
	}

	/// <summary>
	/// Backボタンを押したときに、呼ばれるファンクション
	/// </summary>
	private void WhenBackButton()
	{
		int index = _tabCtrl.SelectIndex;

		// Wraps to the last tab: with 5 tabs, index 0 becomes -1 and then 4.
		index--;
		if (index < 0)
		{
			index += _tabCtrl.TabNum;
		}

		_tabCtrl.SelectIndex = index;
	}

	/// <summary>
	/// Nextボタンを押したときに、呼ばれるファンクション
	/// </summary>
	private void WhenNextButton()
	{
		int index = _tabCtrl.SelectIndex;

		// Wraps forward: with 5 tabs, index 4 becomes (4 + 1) % 5 = 0.
		index = (index + 1) % _tabCtrl.TabNum;

		_tabCtrl.SelectIndex = index;
	}

	/// <summary>
	/// フリック判定エリアの設定
	/// </summary>
	public void SetFlickArea(FlickArea area)
	{
		_tabCtrl.Flick = area;
	}
	#region Private メソッド

	public void SetDecideBtnInvoke(MonoBehaviour behaviour, string funcName){
		// Lets the owner choose what the decide button calls; OnDecide is not bound automatically.
		UIButtonInvoke.SetInvokeParameter(_childTag.setInvokeList[(int)PrefabTagIndex.Invoke_Btn03Red], behaviour, funcName);
	}
	/// <summary>
	/// 分け合うポイントのテキストを更新する。
	/// </summary>
	private void SetSkillKindPointText()
	{
		// The label passes true and the tab text passes false, selecting different message IDs in
		// GetPointText.
		string text = GetPointText(_skillRecord.records[SelectTabIndex], true);

		// テキストを変更
		_childTag.textList[(int)PrefabTagIndex.Text_Lavel].text = text;

		// タブのテキストも更新
		SetSkillKindPointTextInTab(SelectTabIndex);
	}

	/// <summary>
	/// 分け合うポイントのテキストを更新する。
	/// </summary>
	private void SetSkillKindPointTextInTab(int skillSystemIndex)
	{
		string text = GetPointText(_skillRecord.records[skillSystemIndex], false);

		// テキストを変更
		_tabCtrl.SetSkillKindPointText(skillSystemIndex, text);
	}

	/// <summary>
	/// スキルの振り分けポイントのテキストを取得する。
	/// </summary>
	private string GetPointText(SkillKindRecord kindRecord, bool insertChar_P)
	{
		// Fresh message objects on each call; the formatted result is read back from
		// messageControl.Text[0].
		TempMessageControl messageControl = new TempMessageControl();
		CMessage cmMessageContainer = new CMessage(messageControl);
		cmMessageContainer.SetBuff(MessageManager.GetCommonMsg());

		int msgID;

		// Three cases pick the ID: max uses 100 in slot 0 (332, or 353 with the flag); unchanged
		// uses originalPoint (330/351); changed puts originalPoint in slot 0 and colored
		// afterPoint in slot 1 (331/352).
		if (kindRecord.isMax)
		{
			cmMessageContainer.SetValue(0, 100, 0);
			msgID = 332;
			if (insertChar_P)
			{
				msgID = 353;
			}
		}
		else
		{
			cmMessageContainer.SetValue(0, kindRecord.originalPoint, 0);

			// 分け合うポイントに変化なし
			if (kindRecord.originalPoint == kindRecord.afterPoint)
			{
				msgID = 330;
				if (insertChar_P)
				{
					msgID = 351;
				}
			}
			else
			{
				// テキストの色替えをする。
				cmMessageContainer.SetValue(1, kindRecord.afterPoint, 0);
				cmMessageContainer.SetTagColor2(0, SkillDivideUpCommon.afterPointColor);

				msgID = 331;
				if (insertChar_P)
				{
					msgID = 352;
				}
			}
		}
		// Example: originalPoint 12, afterPoint 15 and the flag set give slots 12 and 15 and
		// message 62000 + 352 = 62352.
		cmMessageContainer.MakeMesWin(62000 + msgID);

		return messageControl.Text[0];
	}

	/// <summary>
	/// 次に必要なスキルポイントのテキストを更新する。
	/// </summary>
	private void SetSkillKindForNextText(int skillIndex, bool bPlaySE = false)
	{
		// ウィンドウオーナーのIndex
		int windowOwnerIndex = _tabCtrl.GetPlayerIndex();
		// The skill and level come from the tab control's player, while the limit check below uses
		// TargetPlayerIndex.
		SKILL_INDEX_ID skillId = SkillUtility.GetSkillIndexID(windowOwnerIndex, skillIndex);
		int learnedNum = SkillDivideUpCommon.GetSkillLevel(windowOwnerIndex, _skillRecord.records[skillIndex]);

		bool successFlag = true;

		// ラベルが表示されているTween用のオブジェクト
		UILabel animLabel = _childTag.textList[(int)PrefabTagIndex.Text_LavelEx];

		// 学習可能である
		if (learnedNum < SKILL_LIST_ITEM_NUM)
		{
			// 学習してたレベル
			int beforeNeedPoint;

			if (learnedNum > 0)
			{
				// The threshold of the highest level already reached; comparing it to afterPoint
				// detects the step that just unlocked that level.
				beforeNeedPoint = SkillUtility.GetNeedSkillPoint(windowOwnerIndex, skillId, learnedNum - 1);
			}
			// 未習得の場合は-1を代入しておく。
			else
			{
				// With no level learned, -1 stands in for the threshold, so the comparison below
				// matches only if afterPoint is -1.
				beforeNeedPoint = -1;
			}

			// 学習するために、必要なスキルポイント
			int afterNeedPoint = SkillUtility.GetNeedSkillPoint(windowOwnerIndex, skillId, learnedNum);

			// 分けあうポイント
			int endPoint = _skillRecord.records[skillIndex].afterPoint;

			// 学習可能になったかどうかを判定
			if (beforeNeedPoint == endPoint)
			{
				// Reached when afterPoint sits exactly on the last reached level's threshold; the
				// sound plays only when the caller asks, which AddDivideUpPoint does for
				// increments.
				_skillDivideUpWindow.SetLabelTextSkillDivideUp(animLabel, 62342);
				if (bPlaySE)
				{
					GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_SKILL_OK);
				}
			}
			else
			{
				// Points still missing for the next level, e.g. threshold 20 with afterPoint 16
				// shows 4.
				int nextNeedPoint = afterNeedPoint - endPoint;

				_skillDivideUpWindow.SetTagValueSkillDivideUp(animLabel, 0, nextNeedPoint, false);

				_skillDivideUpWindow.SetLabelTextSkillDivideUp(animLabel, 62341);
				successFlag = false;
			}

			// When afterPoint has hit the player's limit, this text replaces the earlier one and
			// marks failure, even if a level was just reached.
			if (SkillUtility.GetLimitSkillPoint(TargetPlayerIndex) <= endPoint)
			{
				_skillDivideUpWindow.SetLabelTextSkillDivideUp(animLabel, 62344);
				successFlag = false;
			}
		}
		// 超えている
		else
		{
			// All ten levels are reached, so no next requirement exists.
			_skillDivideUpWindow.SetLabelTextSkillDivideUp(animLabel, 62343);

			// このタイミングでSEを鳴らす
			if (bPlaySE)
			{
				GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_SKILL_OK);
			}
		}

		// 新しいTween を再生する。
		_childTag.tweenList[(int)PrefabTagIndex.Tween_Scale_MassageWindow].Play(successFlag);

		// One flag drives both the tween direction and the sprite swap, keeping them in step.
		if (successFlag)
		{
			_childTag.spriteList[(int)PrefabTagIndex.Sprite_WindowEx].spriteName = "_windowMini_green";
		}
		else
		{
			_childTag.spriteList[(int)PrefabTagIndex.Sprite_WindowEx].spriteName = "_windowMini_a";
		}

	}

	/// <summary>
	/// 残りスキルポイントのテキストを更新する。
	/// </summary>
	private void SetRemainingPointText()
	{
		// Shows the pending pool, not the committed beforeSkillPoint.
		int remainingpoint = _skillRecord.afterSkillPoint;
		_childTag.textList[(int)PrefabTagIndex.Text_LavelValue].text = remainingpoint.ToString();
	}

	/// <summary>
	/// タブのテキストをちゃんと設定する
	/// </summary>
	private void InitTabSet()
	{
		SetTabLabel(TargetPlayerIndex);

		// スキル表示しておく。
		SetSkillList(TargetPlayerIndex, SelectTabIndex);
	}

	/// <summary>
	/// アローボタンを押したとき
	/// </summary>
	private void PressArrowBackButton()
	{
		// Taps and long-press repeats both step by exactly one point.
		AddDivideUpPoint(-1);
	}

	private void PressArrowForwardButton()
	{
		AddDivideUpPoint(1);
	}

	/// <summary>
	/// アローボタンバックを長押しで変化させたときの変更される値
	/// </summary>
	private void LongPressCountUpArrowBackButton()
	{
		AddDivideUpPoint(-1);
	}
	/// <summary>
	/// アローボタン次を長押しで変化させたときの変更される値
	/// </summary>
	private void LongPressCountUpArrowForwardButton()
	{
		AddDivideUpPoint(1);
	}

	/// <summary>
	/// 振り分けポイントを加算する
	/// </summary>
	/// <param name="point">加算する値</param>
	private void AddDivideUpPoint(int point)
	{
		// Zero is the default, so a point of 0 changes nothing.
		int addPoint = 0;

		if (point > 0)
		{
			// インクリメンタル
			int remPoint = SkillUtility.GetLimitSkillPoint(TargetPlayerIndex) - _skillRecord.records[SelectTabIndex].afterPoint;

			// Example: limit 100 and afterPoint 99 give remPoint 1, so +1 applies; at afterPoint
			// 100 remPoint is 0 and nothing changes. A step larger than the pool is refused
			// entirely.
			addPoint = Mathf.Min(remPoint, point);

			// スキルポイントが不足しているので、超過しないように変更
			if (_skillRecord.afterSkillPoint < addPoint)
			{
				addPoint = 0;
			}
		}
		else if (point < 0)
		{
			int minusRemPoint = _skillRecord.records[SelectTabIndex].originalPoint - _skillRecord.records[SelectTabIndex].afterPoint;

			// Keeps afterPoint from dropping below originalPoint: original 10 and after 12 give
			// max(-2, -1) = -1; at after 10 the result is 0.
			addPoint = Mathf.Max(minusRemPoint, point);
		}

		if (addPoint == 0)
		{
			// No change means no refresh and no sound.
			return;
		}

		// Moves the points between the kind and the pool, so their sum stays the same.
		_skillRecord.records[SelectTabIndex].afterPoint += addPoint;
		_skillRecord.afterSkillPoint -= addPoint;

		SetSkillKindPointText();
		SetRemainingPointText();
		SetArrowButtonEnableState();
		SetDecideButtonEnabelState();

		// 矢印ボタンによって、スキルテキストを変更
		SetSkillList(TargetPlayerIndex, SelectTabIndex);

		// 加算したときはSEを鳴らす
		SetSkillKindForNextText(SelectTabIndex, addPoint > 0);
	}

	/// <summary>
	/// 矢印ボタンの状態を変更する
	/// </summary>
	private void SetArrowButtonEnableState()
	{
		// Uses the same bounds as AddDivideUpPoint, so a disabled arrow matches a step that would
		// be refused.
		if (_skillRecord.records[SelectTabIndex].originalPoint < _skillRecord.records[SelectTabIndex].afterPoint)
		{
			_arrowBackBtn.SetEnable(true, _colorChanger);
		}
		else
		{
			_arrowBackBtn.SetEnable(false, _colorChanger);
		}

		// Forward needs a nonempty pool and afterPoint below the player's limit.
		if (_skillRecord.afterSkillPoint > 0 && _skillRecord.records[SelectTabIndex].afterPoint < SkillUtility.GetLimitSkillPoint(TargetPlayerIndex))
		{
			_arrowForwardBtn.SetEnable(true, _colorChanger);
		}
		else
		{
			_arrowForwardBtn.SetEnable(false, _colorChanger);
		}
	}

	/// <summary>
	/// 決定ボタンの状態を変更する
	/// </summary>
	private void SetDecideButtonEnabelState()
	{
		// Uses the committed beforeSkillPoint, so pending changes do not affect this button until
		// OnDecide runs.
		_decideBtn.SetEnable(_skillRecord.beforeSkillPoint >= 1, _colorChanger);
	}

	/// <summary>
	/// スキルの一覧を表示する
	/// </summary>
	/// <param name="tabIndex"></param>
	private void SetSkillList(int partyOrder, int tabIndex)
	{
		CUserData userData = dq_main.SaveData.UserData;
		// ゲームデータのキャラクターのIndex
		int unitCharaID = GUIUtility.GetUnitIDByOrder(partyOrder);
		// ゲームデータのスキルのIndex
		SKILL_INDEX_ID skillid = SkillUtility.GetSkillIndexID(partyOrder, tabIndex);
		// 分け合っている現在のレベル
		int learnedPoint = SkillDivideUpCommon.GetSkillLevel(partyOrder, _skillRecord.records[tabIndex]);
		// 元々分けあっていた現在のレベル
		int beforeLararnedPoint = SkillUtility.GetGetSkillLevel(partyOrder, tabIndex);
		DQ_PERSON_STATUS_PARAM personStatus = dq_main.SaveData.UserData.GetUnitParamCharaID(unitCharaID);
		// swordとbraveは、特定の呪文を習得済みで最後のレベルに未到達の場合、
		// 最後の項目の表示を差し替える
		LEARN_SKILL_INFO[] learnableSkillIdDataArray = new LEARN_SKILL_INFO[128];
		// The buffer holds up to 128 entries, but the list code below expects exactly ten rows.
		int result = player_grow.GetLearningSkill(unitCharaID, skillid, 100, personStatus.GetLevel(), learnableSkillIdDataArray, 3);
		Debug.Assert(result == SKILL_LIST_ITEM_NUM);
		for (int skillLevelIndex = 0; skillLevelIndex < SKILL_LIST_ITEM_NUM; ++skillLevelIndex)
		{
			bool isReplace = false;

			if (unitCharaID == 0 && userData.IsLearningSpell(unitCharaID, 2048) != 0)
			{
				if (skillid == SKILL_INDEX_ID.SKILL_ID_SWORD && skillLevelIndex + 1 == SKILL_LIST_ITEM_NUM && learnedPoint < SKILL_LIST_ITEM_NUM)
				{
					isReplace = true;
				}
				if (skillid == SKILL_INDEX_ID.SKILL_ID_BRAVE && skillLevelIndex + 1 == SKILL_LIST_ITEM_NUM && learnedPoint < SKILL_LIST_ITEM_NUM)
				{
					isReplace = true;
				}

			}

			// The zero-based row doubles as the level index here, while the name lookup gets the
			// one-based level.
			string pointString = SkillUtility.GetNeedSkillPoint(partyOrder, skillid, skillLevelIndex).ToString();
			_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Point].textList[skillLevelIndex].text = pointString;

			_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Name].textList[skillLevelIndex].text = MsgUtility.GetSkillTypeNameForDivideUpList(unitCharaID, tabIndex, skillLevelIndex + 1, isReplace);

			// 色を指定
			Color fontColor;
			// 超えている。
			if (learnedPoint > skillLevelIndex)
			{
				//未分け合い
				if (beforeLararnedPoint <= skillLevelIndex)
				{
					/***		水色	**/
					fontColor = new Color32((byte)0x33, (byte)0xCC, (byte)0xFF, (byte)0xFF);
				}
				// 分け合ってる
				else
				{
					// 白色
					fontColor = Color.white;
				}
			}
			else
			{
				//灰
				fontColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
			// Rows below the pending level count are lit: white if below the pre-sharing count,
			// blue if newly reached; the rest are grey. Example: before 3, pending 5 gives rows
			// 0-2 white, 3-4 blue, 5-9 grey.
			_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Num].textList[skillLevelIndex].color = fontColor;
			_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Point].textList[skillLevelIndex].color = fontColor;

			if (isReplace)
			{
				// A replaced name stays white whatever the row's level state.
				_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Name].textList[skillLevelIndex].color = Color.white;
			}
			else
			{
				_childTag.prefabChildList[(int)PrefabTagIndex.PrefabChild_LabelSet_Name].textList[skillLevelIndex].color = fontColor;
			}

		}
	}


	/// <summary>
	/// タブ上のテキストを設定します。
	/// </summary>
	private void SetTabLabel(int playerIndex)
	{
		// タブのテキストの初期化
		for (int skillIndex = 0; skillIndex < _tabCtrl.TabNum; ++skillIndex)
		{
			int getSkillKindIndex = skillIndex;

			// スキル名
			string skillKindName = MsgUtility.GetEasySkillKindName(playerIndex, getSkillKindIndex);
			// Each tab gets its kind name and point text for the given player; the loop runs over
			// TabNum, not a fixed count.
			_tabCtrl.SetSkillNameText(getSkillKindIndex, skillKindName);

			//スキル割り振りポイントのテキスト
			SetSkillKindPointTextInTab(getSkillKindIndex);
		}
	}

	/// <summary>
	/// タブが変わったとき
	/// Tabcontrollerによって、呼ばれる。
	/// </summary>
	/// <param name="tabIndex"></param>
	private void OnChangeSelectTabIndex(int tabIndex)
	{
		// Reaches the private setter, which performs the full refresh when the index actually
		// changes.
		SelectTabIndex = tabIndex;
	}

	#endregion
}
