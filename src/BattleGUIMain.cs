/*
 * Singleton MonoBehaviour that turns battle UI phase changes into requests to a
 * BattleGUIController and computes the screen rectangles of monsters. Two flags keep the
 * command-menu and level-up requests from being sent twice: CommandMenuStart sets one flag and
 * GoNextTurn clears it, while LevelUpStart sets the other. GetMonsterScreenRect merges the
 * per-character bounds from GetCharacterBounds. GetCharacterBounds changes the battle camera's
 * field of view, projects four edge points of a character to screen space, and then restores the
 * field of view.
 */
using UnityEngine;

public class BattleGUIMain : MonoBehaviour
{
	public const int INDEX_IN_PARTY_NONE = -1;

	/// <summary>
	/// Awake sets this and OnDestroy clears it, so Instance is null before Awake and after
	/// destruction.
	/// </summary>
	static private BattleGUIMain _instance;
	static public BattleGUIMain Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	public Color selectBackColor;
	public BattleGUIController bgc;

	/// <summary>
	/// Stays true from CommandMenuStart until GoNextTurn, so repeated CommandMenuStart calls send
	/// StartBattleMenu only once.
	/// </summary>
	private bool isCommandMenuStart = false;
	/// <summary>
	/// Set by LevelUpStart and never cleared in this class, so StartSkillPointDivideUp is sent at
	/// most once per instance.
	/// </summary>
	private bool isLevelUpFlowStart = false;

	private void Awake()
	{
		Instance = this;
		BattleInputEvent iev = this.GetComponentInChildren<BattleInputEvent>();
		// Input is rebound only when both the child BattleInputEvent and the input manager exist;
		// otherwise Awake just registers the instance.
		if (iev != null && GameInputManager.Get() != null)
		{
			GameInputManager.Get().ResetGameInputEvent(iev);
		}
	}

	private void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak) {
			// HACK: BGC と大量の特殊クラスの相互参照により、以下の状態の場合は回収できず、
			// 毎回メモリが増えていくのでメモリ計測時 限定で参照外しを行う。
			//	戦闘後のConditionWindow が開かれた状態で、
			//	「コンテニュー」「終了」
			bgc = null;
		}
		Instance = null;
	}

	public void GUIStart()
	{
		bgc.Request(BattleGUIController.Req.StartBattleGUI);
	}

	public void CommandMenuStart()
	{
		if (!this.isCommandMenuStart)
		{
			this.bgc.Request(BattleGUIController.Req.StartBattleMenu);
			this.isCommandMenuStart = true;
		}
	}

	public bool IsCommandMenuStarted()
	{
		return this.isCommandMenuStart;
	}

	public void GoNextTurn()
	{
		// Does nothing unless the menu was started; clearing the flag lets the next
		// CommandMenuStart send StartBattleMenu again.
		if (this.isCommandMenuStart)
		{
			this.bgc.Request(BattleGUIController.Req.ReturnBattleMenuTop);
			this.isCommandMenuStart = false;
		}
	}

	public void LevelUpStart()
	{
		if (!this.isLevelUpFlowStart)
		{
			this.bgc.Request(BattleGUIController.Req.StartSkillPointDivideUp);
			this.isLevelUpFlowStart = true;
		}
	}

	public bool IsLevelUpFlowEnd()
	{
		// Completion is read from the AfterBattle state flow's exit state, not from
		// isLevelUpFlowStart.
		return StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().IsExit();
	}

	public void EnemySetSelector(GROUP_ID groupId, short groupListId, TARGET_RANGE range)
	{
		// Resolves the target: the command menu's player order gives a party unit id, and that
		// unit id gives the battle character whose AI target group, list index and range are
		// overwritten.
		int targetPlayerOrder = StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get().targetPlayerOrder;
		BTL_CHARA_INFO btlCharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(targetPlayerOrder));
		BTL_AI_PARAM param = btlCharaInfo.ai_params;

		param.target_group_id = groupId;
		param.target_group_list_id = groupListId;
		param.range = range;
	}

	public static bool CanAction(int order)
	{
		// Orders at or past the party size fail, so with 3 members order 3 returns false before
		// any lookup.
		if (GUIUtility.GetCurrentPartyPlayerNum() <= order)
		{
			return false;
		}

		CUserData userData = dq_main.SaveData.UserData;

		int unit_id = userData.GetPartyOrder(order);
		if (!userData.CheckCharaNowParty(unit_id))
		{
			return false;
		}

		// The party unit id is offset by 1000 for this lookup; a missing character or one that
		// fails CanAction(true, false) returns false.
		BTL_CHARA_INFO btlCharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrUnitId(1000 + unit_id);
		if (btlCharaInfo == null)
		{
			return false;
		}
		if (!btlCharaInfo.CanAction(true, false))
		{
			return false;
		}

		return true;
	}

	// 戦闘時のスクリーン座標です。
	public static Rect GetMonsterScreenRect(GROUP_ID groupId, short groupListId, TARGET_RANGE range)
	{
		// If no valid monster is found, the zero bounds remain and the result is a zero-size
		// rectangle at the origin.
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

		switch (range)
		{
		case TARGET_RANGE.ONE:
			{
				bounds = GetCharacterBounds(groupId, groupListId); 
			}
			break;
		case TARGET_RANGE.GROUP:
			{
				// The first valid monster replaces the zero bounds instead of being encapsulated;
				// otherwise the origin would be stretched into the rectangle.
				bool isFirst = true;
				BTL_CHARA_INFO[] mons = dq_battle.btlChrMan.GetCharaInfoPtr();
				foreach (BTL_CHARA_INFO mon in mons)
				{
					if (mon.group_id != groupId)
					{
						continue;
					}
					if (!dq_battle.btlChrMan.IsValidCharaInfo(mon))
					{
						continue;
					}

					Bounds monBounds = GetCharacterBounds(groupId, mon.group_list_id);
					if (isFirst)
					{
						bounds = monBounds;
						isFirst = false;
					}
					else
					{
						bounds.Encapsulate(monBounds);
					}
				}
			}
			break;
		case TARGET_RANGE.ALL:
			{
				bool isFirst = true;
				// ALL walks GROUP_ID values 2 through 5 inclusive and merges every valid character
				// in them into one bounds.
				for (int i = 2; i <= 5; ++i)
				{
					GROUP_ID itGroup = (GROUP_ID)i;
					BTL_CHARA_INFO[] mons = dq_battle.btlChrMan.GetCharaInfoPtr();
					foreach (BTL_CHARA_INFO mon in mons)
					{
						if (mon.group_id != itGroup)
						{
							continue;
						}
						if (!dq_battle.btlChrMan.IsValidCharaInfo(mon))
						{
							continue;
						}

						Bounds monBounds = GetCharacterBounds(itGroup, mon.group_list_id);
						if (isFirst)
						{
							bounds = monBounds;
							isFirst = false;
						}
						else
						{
							bounds.Encapsulate(monBounds);
						}
					}
				}
			}
			break;
		default:
			Debug.AssertMsg(false, "invalid range: {0}", range);
			break;
		}

		// Converts center and size to a Rect origin, e.g. center (100,50), size (40,20) gives
		// Rect(80,40,40,20).
		return new Rect(bounds.center.x - bounds.size.x / 2, bounds.center.y - bounds.size.y / 2, bounds.size.x, bounds.size.y);
	}

	public static Rect GetMonsterScreenRectForGUI(GROUP_ID groupId, short groupListId, TARGET_RANGE range = TARGET_RANGE.ONE)
	{
		Rect ret = GetMonsterScreenRect(groupId, groupListId, range);
		TouchInputEventBase.ConvertAxisUnityToGUI(ref ret, ret);
		return ret;
	}

	private static Vector3 WorldPosToScreenPos(Vector3 worldPos, Camera camera)
	{
		Vector3 pos = Conversion.DQ8ToUnityPos(worldPos);
		// The position is converted to Unity space, projected with the given camera, and then
		// mapped from real to base screen coordinates.
		pos = Utility.WorldToScreenPointForDownResolution(camera, pos);
		TouchInputEventBase.ConvertRealToBasePos(ref pos, pos);
		return pos;
	}

	private static float BtlChrInfoMeterToMapMeter(float f)
	{
		// BTL_CHARA_INFO.mons_dat の単位はm
		// 戦闘時のキャラクターは縦横が同じスケールだが、マップのキャラクターは縦: 横 = 1: 2
		// CMapMonster.cs 参照
		return f * 2.0f;
	}

	private static Bounds GetCharacterBounds(GROUP_ID groupId, short groupListId)
	{
		Debug.Assert(groupListId != BattleGUIMain.INDEX_IN_PARTY_NONE);

		BTL_CHARA_INFO btlCharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, groupListId);
		Debug.Assert(dq_battle.btlChrMan.IsValidCharaInfo(btlCharaInfo));

		CCharacter2 mapCharacter = mloop.GetMainScene().GetCharacter(btlCharaInfo.scene_id);

		Camera unityCamera = App.cameraManager.GetUnityCamera(CameraID.BATTLE);

		// The original field of view is restored at the end; without that, the battle camera would
		// keep the adjusted 80-degree view after this call.
		float srcFov = unityCamera.fieldOfView;
		unityCamera.fieldOfView = App.cameraManager.FovAdjustScreenSize(80.0f);

		// BTL_CHARA_INFO.mons_dat は敵ごとに異なる
		float width = BtlChrInfoMeterToMapMeter(btlCharaInfo.mons_dat.width);
		float height = BtlChrInfoMeterToMapMeter(btlCharaInfo.mons_dat.height);
		float flyHeight = BtlChrInfoMeterToMapMeter(btlCharaInfo.mons_dat.fly_height);

		// Only the x component of the rotated width offset is used, and half of it on each side
		// sets the left and right edges.
		Vector3 edgeOffset = new Vector3(width, 0, 0);
		Matrix4x4 rotMatrix;
		mg_calc.mgRotMatrixXYZ(out rotMatrix, mapCharacter.GetRotation());
		Vector3 edgeOffsetRotated = rotMatrix.MultiplyPoint(edgeOffset);

		// map_chara_set_debug.cs 参照
		Vector3 charaPos = mapCharacter.GetPosition();
		Vector3 edgeLeft = new Vector3(charaPos.x - edgeOffsetRotated.x * 0.5f, charaPos.y, charaPos.z);
		Vector3 edgeRight = new Vector3(charaPos.x + edgeOffsetRotated.x * 0.5f, charaPos.y, charaPos.z);
		// The top edge sits height plus fly height above the character position, and the bottom
		// edge sits at that position.
		Vector3 edgeTop = new Vector3(charaPos.x, charaPos.y + (height + flyHeight), charaPos.z);
		Vector3 edgeBottom = new Vector3(charaPos.x, charaPos.y, charaPos.z);

		Vector3 monsterLeft = WorldPosToScreenPos(edgeLeft, unityCamera);
		Vector3 monsterRight = WorldPosToScreenPos(edgeRight, unityCamera);
		Vector3 monsterTop = WorldPosToScreenPos(edgeTop, unityCamera);
		Vector3 monsterBottom = WorldPosToScreenPos(edgeBottom, unityCamera);

		Vector3 center = new Vector3((monsterLeft.x + monsterRight.x) / 2.0f, (monsterTop.y + monsterBottom.y) / 2.0f, 0.0f);
		// Absolute differences keep the size positive whichever way the screen axes point after
		// projection.
		Vector3 size = new Vector3(monsterLeft.x <= monsterRight.x ? monsterRight.x - monsterLeft.x : monsterLeft.x - monsterRight.x, monsterBottom.y <= monsterTop.y ? monsterTop.y - monsterBottom.y : monsterBottom.y - monsterTop.y, 0.0f);

		unityCamera.fieldOfView = srcFov;

		return new Bounds(center, size);
	}
}
