/*
 * Drives the accompanying-NPC button. PostCreate wires the button's invoke to PressTalk and its
 * radio press to a hold-param message. The other methods switch visibility, collider, face sprite,
 * toggle state and mirroring on the created window instance. PressTalk forwards to the
 * AccompaniedNPC state flow only when that flow exists.
 */
using UnityEngine;


[ExecuteInEditMode]
public class AccompaniedNPCButtonWindow : GUIDelayWindow
{
	/// <summary>
	/// Every entry is 0 because each names the first slot of a different prefab-tag list, not
	/// positions in one shared list.
	/// </summary>
	private enum ListIndex
	{
		MoveTween = 0,
		BtnInvoke = 0,
		FaceSprite = 0,
	}

	private UIRadioButton radioBtn;
    private bool visibleBtn = true;

//-----------------------
//外部からの参照用
//-----------------------
	private static readonly string[]	villager_npc_faceSpriteNameTBL = new string[]	//npcload.GetPartyNPCVillagerInfoTBLから参照
	{
		"_SFacePorc",
		"_SFacePorc",
		"_SFaceIshmul",
		"_SFaceTorode",
		"_SFaceForg",
		"_SFaceYukke",
		"_SFaceCyagos",
		"_SFaceGlad",
		"_SFaceGrouno",
	};

	protected override void PostCreate()
	{
		this.radioBtn = this.windowInstance.GetComponent<UIRadioButton>();
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[(int)ListIndex.BtnInvoke], this, "PressTalk");
		radioBtn.SetOnPressTrueDelegate(OnPressTrueANPC);
	}

	private void OnPressTrueANPC(UIRadioButton obj)
	{
		// Sends UpdateHoldParam to the radio button's object; DontRequireReceiver keeps Unity from
		// logging an error when no component handles it.
		radioBtn.SendMessage("UpdateHoldParam", SendMessageOptions.DontRequireReceiver);
	}

	private void PressTalk()
	{
		if (StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() != null)
		{
			UIDebug.Log("Talk to NPC");
			StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get().SetRequest();
		}
	}

    public void SetButtonFace(int npcId)
    {
        // A negative index means the id has no villager entry and the sprite is left unchanged;
        // otherwise the index picks the face sprite name from the table above.
        int tableIndex = npcload.GetPartyNPCVillagerInfoTBLIndex(npcId);
        if (tableIndex >= 0)
        {
            var sprite = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.FaceSprite].GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = villager_npc_faceSpriteNameTBL[tableIndex];
            }
        }
    }

	public void EnableCollider( bool sw )
	{
		windowInstance.collider.enabled = sw;
	}

	public bool IsEnableMove()
	{
		return this.visibleBtn;
	}

	//見えるか
	public bool IsVisible()
	{
		return this.visibleBtn;
	}

	public void SetVisible(bool sw)
	{
		// Only a real change touches the window, and the collider is switched together with the
		// object's active state.
		if (this.visibleBtn != sw)
		{
			this.visibleBtn = sw;
			this.EnableCollider(sw);
			this.windowInstance.gameObject.SetActive(sw);
		}
    }

	private void ClearVisible()
	{
		this.visibleBtn = true;
	}

	public void ClearToggleStatus()
	{
		if (this.radioBtn != null)
		{
			this.radioBtn.Value = false;
		}
	}

    public void Mirror()
    {
		if (!IsCreateWindow)
		{
			UIDebug.LogWarning(gameObject.name + " is not Create.");
			return;
		}

        TouchGUICommon.TransformMirror(this.windowInstance.transform);

		foreach (UITweener tween in this.windowPrefabTag.tweenList)
		{
			TweenPosition tp = tween as TweenPosition;
			if (tp != null)
			{
				TouchGUICommon.TweenPositionMirror(tp);
			}
		}
    }
}
