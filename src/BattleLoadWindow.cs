/*
 * Builds the pre-battle window that lists up to three player-side battle characters with face,
 * name, HP, MP and an abnormal-status tab. PostCreate wires the start button to BattleTopMenu_V2's
 * PressStartMonsterTeamBattle and caches each slot's HP and MP sliders, so it must run before
 * UpdateWindow. UpdateWindow fills each slot from the battle character list and plays per-slot
 * tweens, and MoveAll drives the button and tab tweens together. prefabChildList[0] is the status
 * tab and prefabChildList[1] the character tab, each with one child per party slot.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BattleLoadWindow : GUIDelayWindow
{
	private enum ListIndex
	{
		Text_BtnBattleStart = 0,
		Tween_In_BtnBattleStart = 0,
		Invoke_BtnBattleStart = 0,
		Child_BadStatusTab = 0,
		Child_MonsterTab = 1
	}

	private enum BadStatusTabChildIndex
	{
		Tween_In = 0,
		Child_Status01 = 0,
		Child_Status02,
		Child_Status03
	}

	private enum BtnCharaChildIndex
	{
		Text_Hp = 0,
		Text_Mp,
		Text_Name,
		Text_H,
		Text_M,
		Sprite_BackGround = 0,
		Sprite_Face,
		Tween_Out = 0,
		Invoke_BtnChara = 0,
		GameObject_ProgressBarHP = 0,
		GameObject_ProgressBarMP
	}

	private enum MonsterTabChildIndex
	{
		Tween_In = 0,
		Child_BtnChara01 = 0,
		Child_BtnChara02,
		Child_BtnChara03
	}

	private enum CharaTabMessageID
	{
		Name,
		Lebel,
		Hp,
		Mp,
		State,
		Max
	}

	private enum BadStatusChildIndex
	{
		Text_Status = 0,
		Sprite_Window = 0,
		Tween_Out = 0
	}

	/// <summary>
	/// Indexed by party order 0 to 2 and filled in PostCreate.
	/// </summary>
	private UISlider[] m_aSliderHp = new UISlider[3];

	private UISlider[] m_aSliderMp = new UISlider[3];

	protected override void PostCreate()
	{
		UIButtonInvoke buttonInvoke = windowPrefabTag.setInvokeList[0];
		buttonInvoke.scriptWithMethodToInvoke = StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get();
		buttonInvoke.methodToInvoke = "PressStartMonsterTeamBattle";
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[1];
		for (int i = 0; i < 3; i++)
		{
			PrefabChildTag prefabChildTag2 = prefabChildTag.prefabChildList[0 + i];
			m_aSliderHp[i] = prefabChildTag2.otherGameObjectList[0].GetComponent<UISlider>();
			m_aSliderMp[i] = prefabChildTag2.otherGameObjectList[1].GetComponent<UISlider>();
			// Slot colliders are disabled, so the character buttons take no touch input in this
			// window.
			BoxCollider component = prefabChildTag2.GetComponent<BoxCollider>();
			component.enabled = false;
		}
	}

	public void UpdateWindow()
	{
		BTL_CHARA_INFO[] array = new BTL_CHARA_INFO[3];
		// Fills the array with at most three PLAYER-side characters and returns how many were
		// written.
		int num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, array, 3, true, true, false, -1, false);
		for (int i = 0; i < 3; i++)
		{
			bool bBadStatus = false;
			bool bCharaButton = false;
			// Slots past num keep both flags false, so both of their tweens are played with true.
			// A filled slot's button gets false, and its status tab gets false only when a status
			// was found.
			if (i < num)
			{
				bBadStatus = SetBadStatus(i, array[i]);
				bCharaButton = SetCharaButton(i, array[i], bBadStatus);
			}
			MoveOutCharaButton(i, !bCharaButton);
			MoveOutBadStatus(i, !bBadStatus);
		}
	}

	private bool SetCharaButton(int partyOrder, BTL_CHARA_INFO btlCharaInfo, bool bBadStatus)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[1];
		PrefabChildTag prefabChildTag2 = prefabChildTag.prefabChildList[0 + partyOrder];
		// Each slot owns five consecutive message IDs in CharaTabMessageID order. Order 2 gives
		// 60010 for the name, 60012 for HP and 60013 for MP, and SetBadStatus uses 60014.
		int messageId = 60000 + partyOrder * 5;
		UISprite uISprite = prefabChildTag2.spriteList[1];
		uISprite.spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(btlCharaInfo.unit_id);
		// The HP rate drives both the HP slider and one font colour shared by the name, the HP and
		// MP values and the H and M captions.
		float num = GUIUtility.CalcRate(btlCharaInfo.GetHp(), btlCharaInfo.GetHpMax());
		Color fontColorByHpRate = NGUIGlobalSetting.GetFontColorByHpRate(num);
		UILabel uILabel = prefabChildTag2.textList[2];
		// The name label is hidden when this slot has a displayed abnormal status.
		uILabel.enabled = !bBadStatus;
		uILabel.color = fontColorByHpRate;
		// Tag slots 0, 1 and 2 carry name, HP and MP into the message text; SetBadStatus uses slot
		// 1 on its own label.
		SetTagString(uILabel, 0, GUIUtility.GetTeamMonsterShortName(btlCharaInfo.unit_id));
		SetLabelText(uILabel, messageId);
		prefabChildTag2.textList[3].color = fontColorByHpRate;
		UILabel uILabel2 = prefabChildTag2.textList[0];
		uILabel2.color = fontColorByHpRate;
		SetTagValue(uILabel2, 1, btlCharaInfo.GetHp());
		SetLabelText(uILabel2, messageId + 2);
		m_aSliderHp[partyOrder].sliderValue = num;
		prefabChildTag2.textList[4].color = fontColorByHpRate;
		UILabel uILabel3 = prefabChildTag2.textList[1];
		uILabel3.color = fontColorByHpRate;
		SetTagValue(uILabel3, 2, btlCharaInfo.GetMp());
		SetLabelText(uILabel3, messageId + 3);
		m_aSliderMp[partyOrder].sliderValue = GUIUtility.CalcRate(btlCharaInfo.GetMp(), btlCharaInfo.GetMpMax());
		// Always true, so every filled slot shows its button.
		return true;
	}

	private bool SetBadStatus(int partyOrder, BTL_CHARA_INFO btlCharaInfo)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[0];
		PrefabChildTag prefabChildTag2 = prefabChildTag.prefabChildList[0 + partyOrder];
		string disp = string.Empty;
		string sprite = string.Empty;
		bool result = false;
		// The label and sprite are written only when a status is reported; otherwise they keep
		// their previous contents and false is returned.
		if (AbnormalStatusUtility.GetDisplayBattleInfo(btlCharaInfo, ref disp, ref sprite))
		{
			int messageId = 60000 + partyOrder * 5;
			UILabel uILabel = prefabChildTag2.textList[0];
			UISprite uISprite = prefabChildTag2.spriteList[0];
			SetTagString(uILabel, 1, disp);
			SetLabelText(uILabel, messageId + 4);
			uISprite.spriteName = sprite;
			result = true;
		}
		return result;
	}

	private void MoveInBattleStartButton(bool sw)
	{
		windowPrefabTag.tweenList[0].Play(sw);
	}

	private void MoveInCharaTab(bool sw)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[1];
		prefabChildTag.tweenList[0].Play(sw);
	}

	private void MoveOutCharaButton(int index, bool sw)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[1];
		PrefabChildTag prefabChildTag2 = prefabChildTag.prefabChildList[0 + index];
		prefabChildTag2.tweenList[0].Play(sw);
	}

	private void MoveInBadStatus(bool sw)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[0];
		prefabChildTag.tweenList[0].Play(sw);
	}

	private void MoveOutBadStatus(int index, bool sw)
	{
		PrefabChildTag prefabChildTag = windowPrefabTag.prefabChildList[0];
		PrefabChildTag prefabChildTag2 = prefabChildTag.prefabChildList[0 + index];
		prefabChildTag2.tweenList[0].Play(sw);
	}

	/// <summary>
	/// Moves the start button, the whole character tab and the whole status tab together; per-slot
	/// tweens are driven separately in UpdateWindow.
	/// </summary>
	public void MoveAll(bool sw)
	{
		MoveInBattleStartButton(sw);
		MoveInCharaTab(sw);
		MoveInBadStatus(sw);
	}

	public override void Dispose()
	{
		// The slider arrays are released only while leak measurement is on, and always before the
		// base cleanup.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			m_aSliderHp = null;
			m_aSliderMp = null;
		}
		base.Dispose();
	}
}
