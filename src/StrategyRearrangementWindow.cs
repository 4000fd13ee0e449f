// Window of the party rearrangement: members are picked one by one into the new order; a picked one
// can be put back or the last pick undone.
using System.Collections.Generic;
using UnityEngine;

public class StrategyRearrangementWindow : GUIDelayWindow
{
	/// <summary>
	/// Labels and buttons are separate lists. Slots 0–3 hold the members in party order, and slots
	/// 4–7 hold the decided order.
	/// </summary>
	private enum ListIndex
	{
		// 並び替え前のキャラ名とボタン
		SourceLabel = 0,
		SourceInvoke = 0,
		// 決めた順のキャラ名と戻すボタン
		DecideLabel = 4,
		DecideInvoke = 4,
	}

	private const int PartyMax = 4;

	// 並び替える人数
	public int rearrangementNum;

	// 決めた順(パーティ順の番号)
	private List<int> decideOrder = new List<int>();

	public override void Init()
	{
		base.Init();
		decideOrder.Clear();
		MonoBehaviour target = StateFlowBaseTemplate<StrategyRearrangement, StrategyRearrangementStatus>.Get();
		for (int i = 0; i < PartyMax; i++) {
			// Buttons call the flow's methods by name (PressIndex0 to PressIndex3 and
			// PressRestoreIdx0 to PressRestoreIdx3), so renaming those methods breaks the buttons.
			UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.SourceInvoke + i], target, "PressIndex" + i, 0f);
			UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)ListIndex.DecideInvoke + i], target, "PressRestoreIdx" + i, 0f);
			windowPrefabTag.textList[(int)ListIndex.SourceLabel + i].text = (i < rearrangementNum) ? GUIUtility.GetNameByOrder(i) : string.Empty;
		}
		UpdateDisp();
	}

	// 選んだキャラを決めた順の後ろに移す
	public void DeleteListItem(int order)
	{
		// Orders at or past rearrangementNum, and ones already decided, are ignored, so each
		// member appears once.
		if (order < rearrangementNum && !decideOrder.Contains(order)) {
			decideOrder.Add(order);
		}
		UpdateDisp();
	}

	// 決めた順の index 番目を元に戻す
	public void RestoreListItem(int index)
	{
		if (index < decideOrder.Count) {
			// Later picks move up one place.
			decideOrder.RemoveAt(index);
		}
		UpdateDisp();
	}

	// 最後に決めたものを戻す。戻すものが無ければ false
	public bool UndoListItem()
	{
		if (decideOrder.Count == 0) {
			return false;
		}
		decideOrder.RemoveAt(decideOrder.Count - 1);
		UpdateDisp();
		return true;
	}

	public bool IsEndRearrangement()
	{
		return decideOrder.Count >= rearrangementNum;
	}

	// 新しい並びの index 番目のパーティ順(いなければ -1)
	public int GetDecideOrder(int index)
	{
		return (index < decideOrder.Count) ? decideOrder[index] : -1;
	}

	private void UpdateDisp()
	{
		for (int i = 0; i < PartyMax; i++) {
			bool decided = decideOrder.Contains(i);
			// For example, with rearrangementNum 3 and decideOrder [2, 0], source button 1 stays
			// while 0, 2 and 3 hide. The decide slots show member 2 and then member 0, and slots 2
			// and 3 are blank with hidden buttons.
			GUIUtility.EnableObject(windowPrefabTag.setInvokeList[(int)ListIndex.SourceInvoke + i].gameObject, i < rearrangementNum && !decided);
			bool hasDecide = i < decideOrder.Count;
			windowPrefabTag.textList[(int)ListIndex.DecideLabel + i].text = hasDecide ? GUIUtility.GetNameByOrder(decideOrder[i]) : string.Empty;
			GUIUtility.EnableObject(windowPrefabTag.setInvokeList[(int)ListIndex.DecideInvoke + i].gameObject, hasDecide);
		}
	}
}
