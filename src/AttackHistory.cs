/*
 * Shows a row of up to four party-member icons above one battle monster. Init binds the monster
 * and hides all icons, StartDisp and EndDisp toggle a per-order flag, and StartDisp re-lays out
 * every flagged icon. Awake must run before Init, since both Init and the layout read the
 * PrefabTag it caches.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AttackHistory : MonoBehaviour
{
	private enum ListIndex
	{
		Position_01 = 0,
		Position_02,
		Position_03,
		Position_04,
		OtherGameObj_Eight = 0,
		OtherGameObj_Yangus,
		OtherGameObj_Jesica,
		OtherGameObj_Kukulu
	}

	private PrefabTag _prefabTag;

	/// <summary>
	/// One flag per party order from 0 to 3; Init and SetIconsPos both assume four entries.
	/// </summary>
	private bool[] _dispFlag = new bool[4];

	public GROUP_ID groupId { get; private set; }

	public short groupListId { get; private set; }

	private void Awake()
	{
		_prefabTag = GetComponent<PrefabTag>();
		Debug.Assert(_prefabTag != null);
	}

	public void Init(GROUP_ID groupId, short groupListId)
	{
		this.groupId = groupId;
		this.groupListId = groupListId;
		// Requires otherGameObjectList to hold at least four entries. Here the index is the list
		// position, while GetIconObject indexes the same list by unit ID.
		for (int i = 0; i < _dispFlag.Length; i++)
		{
			_prefabTag.otherGameObjectList[i].SetActive(false);
			_dispFlag[i] = false;
		}
	}

	public void Exit()
	{
		groupId = GROUP_ID.NONE;
		groupListId = -1;
		base.gameObject.SetActive(false);
	}

	public void StartDisp(int order)
	{
		if (!_dispFlag[order])
		{
			_dispFlag[order] = true;
			SetIconsPos();
		}
	}

	public void EndDisp(int order)
	{
		// Only this icon is hidden; the others keep their slots until the next StartDisp lays them
		// out again.
		if (_dispFlag[order])
		{
			_dispFlag[order] = false;
			GameObject iconObject = GetIconObject(order);
			if (iconObject != null)
			{
				iconObject.SetActive(false);
			}
		}
	}

	private void SetIconsPos()
	{
		// A target that is no longer living clears every flag, so later StartDisp calls begin from
		// an empty row.
		if (!BattleUtility.IsLivingTargetMonster(groupId, groupListId))
		{
			for (int i = 0; i < 4; i++)
			{
				GameObject iconObject = GetIconObject(i);
				if (iconObject != null)
				{
					iconObject.SetActive(false);
				}
			}
			System.Array.Clear(_dispFlag, 0, _dispFlag.Length);
			return;
		}
		Rect monsterScreenRectForGUI = BattleGUIMain.GetMonsterScreenRectForGUI(groupId, groupListId);
		TouchInputEventBase.AdjustPos(ref monsterScreenRectForGUI, false);
		Vector3 localPosition = base.gameObject.transform.localPosition;
		localPosition.x = monsterScreenRectForGUI.center.x;
		// Horizontal position follows the monster, while the height is fixed at 100 in parent
		// space.
		localPosition.y = 100f;
		base.gameObject.transform.localPosition = localPosition;
		int num = 0;
		// Flagged orders are packed into consecutive slots. With orders 1 and 3 set, order 1 takes
		// positionList[0] and order 3 takes positionList[1]. Depth equals the order, so higher
		// orders draw on top.
		for (int j = 0; j < _dispFlag.Length; j++)
		{
			if (_dispFlag[j])
			{
				localPosition = _prefabTag.positionList[0 + num].localPosition;
				num++;
				GameObject iconObject2 = GetIconObject(j);
				if (iconObject2 != null)
				{
					iconObject2.SetActive(true);
					iconObject2.transform.localPosition = localPosition;
					iconObject2.GetComponent<UISprite>().depth = j;
				}
			}
		}
	}

	private GameObject GetIconObject(int order)
	{
		// Orders at or beyond the current party size yield null, which every caller skips; a valid
		// order maps to the icon for that order's unit ID.
		int currentPartyPlayerNum = GUIUtility.GetCurrentPartyPlayerNum();
		if (order >= currentPartyPlayerNum)
		{
			return null;
		}
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(order);
		return _prefabTag.otherGameObjectList[0 + unitIDByOrder];
	}

	private void OnDestroy()
	{
		// References are dropped only while leak measurement is on.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			_prefabTag = null;
			_dispFlag = null;
		}
	}
}
