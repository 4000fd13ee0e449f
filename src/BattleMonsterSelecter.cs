/*
 * Places the target-selection cursor beside a chosen monster and colours it for the party member
 * who is choosing. It keeps the cursor clear of the monster-name window and picks the colour tween
 * from the acting member's unit ID.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BattleMonsterSelecter : MonoBehaviour
{
	private enum ListIndex
	{
		OtherGameObj_KnobObj = 0,
		TweenBattleMonsterSelecter = 0,
		TweenPlayerColor,
		TweenJesicaColor,
		TweenKukuluColor,
		TweenYangusColor
	}

	private PrefabTag prefabTag;

	private void Awake()
	{
		prefabTag = GetComponent<PrefabTag>();
		Debug.Assert(prefabTag != null);
	}

	public void StartMonsterSelect(GROUP_ID groupId, short groupListId)
	{
		SetCursorPosOnMonster(groupId, groupListId);
	}

	private void SetCursorPosOnMonster(GROUP_ID groupId, short groupListId)
	{
		Rect monsterScreenRectForGUI = BattleGUIMain.GetMonsterScreenRectForGUI(groupId, groupListId);
		TouchInputEventBase.AdjustPos(ref monsterScreenRectForGUI, false);
		Vector3 localPosition = base.gameObject.transform.localPosition;
		// For example, a rect centred at (200,150) with height 60 puts the cursor at x 216 and y
		// 212, which is 32 above the rect's top.
		localPosition.x = monsterScreenRectForGUI.center.x + 16f;
		localPosition.y = monsterScreenRectForGUI.center.y + monsterScreenRectForGUI.height * 0.5f + 32f;
		BattleMonsterNameWindow windowControl = StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().windowControl;
		Vector3 position = windowControl.GetPosition(groupId);
		Vector3 scale = windowControl.GetScale(groupId);
		Vector3 vector = base.transform.parent.position + localPosition;
		// If the name window's top edge sits more than 32 below the cursor, the cursor drops to 32
		// below the window's bottom edge. The result is converted back to local space by
		// subtracting the parent's y.
		if (position.y + scale.y / 2f < vector.y - 32f)
		{
			localPosition.y = position.y - windowControl.GetScale(groupId).y / 2f;
			localPosition.y -= 32f;
			localPosition.y -= base.gameObject.transform.parent.position.y;
		}
		base.gameObject.transform.localPosition = localPosition;
		int targetPlayerOrder = StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get().targetPlayerOrder;
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(targetPlayerOrder);
		// Tween 0 belongs to the selecter itself, so colour tweens start at index 1 and are
		// indexed by unit ID.
		prefabTag.tweenList[1 + unitIDByOrder].PlayImmediate(true);
	}

	private void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			prefabTag = null;
		}
	}
}
