/*
 * Shows a bad-status label and icon for each of four party slots on a character tab. UpdateInner
 * refreshes only once the window exists, and only when autoUpdate is on or the tab window asks for
 * it. While a field magic or field tool party-select window is open, only the tab window's request
 * counts. SetAbnormal maps each slot to a party order and asks the overridable GetDispStatusInfo
 * for text and sprite. It then shows or hides that slot's prefab child and reports the result back
 * to tabWindow.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CharacterTabPlayerStatusWindow : GUIDelayWindow
{
	protected enum ChildListIndex
	{
		Text_Label,
		Sprite_StatusWindow = 0,
		Tween_Status = 0
	}

	public CharacterTabWindow tabWindow;

	private bool autoUpdate = true;

	public bool AutoUpdate
	{
		get
		{
			return this.autoUpdate;
		}
		set
		{
			this.autoUpdate = value;
		}
	}

	protected override void UpdateInner()
	{
		if (!base.IsCreateWindow)
		{
			return;
		}
		if (this.tabWindow != null && !this.tabWindow.IsCreateWindow)
		{
			return;
		}
		bool needUpdate = this.autoUpdate || this.tabWindow.GetUpdateParam();
		// An active, created, enabled party-select in either the field magic or field tool flow
		// overrides autoUpdate, so the display refreshes only on the tab window's request.
		if ((StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get() != null && StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect != null && StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect.IsCreateWindow && StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get().partySelect.enabled) || (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null && StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect != null && StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.IsCreateWindow && StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().partySelect.enabled))
		{
			needUpdate = this.tabWindow.GetUpdateParam();
		}
		if (needUpdate)
		{
			this.UpdateDisp();
		}
	}

	public void UpdateDisp()
	{
		if (this.windowPrefabTag == null)
		{
			return;
		}
		this.SetAbnormal();
	}

	private void SetAbnormal()
	{
		// Slot i indexes prefabChildList, and a party order outside 0–3 hides the slot and skips
		// the tab window update. For example, slot 2 holding order 1 calls GetDispStatusInfo(1,
		// ...) and, if that returns true, shows child 2 with that text.
		for (int i = 0; i < 4; i++)
		{
			CUserData userData = dq_main.SaveData.UserData;
			int partyOrder = userData.GetPartyOrder(i);
			bool isValidOrder = 0 <= partyOrder && partyOrder <= 3;
			if (!isValidOrder)
			{
				this.SetListActivity(false, i);
			}
			else
			{
				string spriteName = string.Empty;
				string badConditionText = string.Empty;
				bool isBadStatus = this.GetDispStatusInfo(partyOrder, ref badConditionText, ref spriteName);
				this.SetListActivity(isBadStatus, i);
				this.SetStatusWindow(badConditionText, spriteName, i);
				this.tabWindow.SetBadStatus(i, isBadStatus);
			}
		}
	}

	protected virtual bool GetDispStatusInfo(int charId, ref string labelText, ref string spriteName)
	{
		// The base version reports no bad status, so every valid slot is hidden; subclasses supply
		// real data.
		return false;
	}

	private void SetListActivity(bool activity, int spriteId)
	{
		Debug.AssertMsg(base.IsCreateWindow, "window is not created!");
		if (this.windowPrefabTag != null)
		{
			this.windowPrefabTag.prefabChildList[spriteId].gameObject.SetActive(activity);
		}
	}

	private void SetStatusWindow(string text, string spriteName, int labelId)
	{
		Debug.AssertMsg(base.IsCreateWindow, "window is not created!");
		if (this.windowPrefabTag != null)
		{
			UILabel label = this.GetLabel(labelId);
			UISprite sprite = this.GetSprite(labelId);
			label.text = text;
			sprite.spriteName = spriteName;
		}
	}

	protected UILabel GetLabel(int order)
	{
		return this.windowPrefabTag.prefabChildList[order].textList[0];
	}

	protected UISprite GetSprite(int order)
	{
		return this.windowPrefabTag.prefabChildList[order].spriteList[0];
	}
}
