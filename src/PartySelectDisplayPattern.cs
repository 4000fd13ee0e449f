/*
 * Chooses what a party-select row shows for an item, spell or seed, fills its labels and drives
 * the ailment popup. SetDisplayPattern must run first. It records a display pattern and, for
 * healing effects, a set of curable ailments. SetLabel then calls SwitchMsgID, which turns the
 * pattern into message IDs and current/max values read from save, skill or battle data, and writes
 * them into two labels. CanDisplayAbnormalStatusWindow and SetAbnormalStatusWindowInfo read the
 * curable set to decide whether the target's ailment text is shown.
 */
using System;

public class PartySelectDisplayPattern
{
	/// <summary>
	/// SwitchMsgID uses the same 62000 base, written as a literal: the type-name message is 62000
	/// plus the DisplayPattern value.
	/// </summary>
	private const int Msg_idOffset = 62000;

	private PartySelectDisplayPattern.DisplayPattern m_displayPattern;

	/// <summary>
	/// CureAbnormalStatus flags for the chosen effect; NoCure (0) makes
	/// CanDisplayAbnormalStatusWindow return false.
	/// </summary>
	private PartySelectDisplayPattern.CureAbnormalStatus m_cureStatus;

	/// <summary>
	/// Type-name message ID, e.g. Hp (129) gives 62129; seed kinds and a clear Baikiruto status add
	/// a further offset.
	/// </summary>
	private int m_msgTypeNameId;

	private int m_msgValueId;

	private int m_msgValueNow;

	private int m_msgValueMax;

	public PartySelectDisplayPattern()
	{
	}

	/// <summary>
	/// The current value from the last SwitchMsgID run; the matching max is in charValueMax.
	/// </summary>
	public int charValueNow
	{
		get
		{
			return this.m_msgValueNow;
		}
		private set
		{
		}
	}

	public int charValueMax
	{
		get
		{
			return this.m_msgValueMax;
		}
		private set
		{
		}
	}

	/// <summary>
	/// The effect is tested before the action and the first matching branch wins. If nothing
	/// matches, the previous pattern stays. Only the Hp branch writes m_cureStatus, so every other
	/// branch keeps the earlier cure set. Example: MP_ADD gives Mp whatever the action is.
	/// </summary>
	public void SetDisplayPattern(ACTION_EFFECT_E effect, ACTION_LIST_E action)
	{
		if (effect == ACTION_EFFECT_E.BAIKIRUTO)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Baikiruto;
		}
		else if (effect == ACTION_EFFECT_E.DEFENCE_UP)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Sukara;
		}
		else if (effect == ACTION_EFFECT_E.MP_ADD || effect == ACTION_EFFECT_E.MAHOAGERU)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Mp;
		}
		else if (effect == ACTION_EFFECT_E.KAIFUKU || effect == ACTION_EFFECT_E.ZENKAIFUKU || effect == ACTION_EFFECT_E.DOKU_KAIJYO || effect == ACTION_EFFECT_E.FUKKATSU)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Hp;
			// IsCureAbnormalStatus writes m_cureStatus itself when it returns true, so NoCure is
			// set here only for heals with no ailment, e.g. plain KAIFUKU.
			if (!this.IsCureAbnormalStatus(effect, action))
			{
				this.m_cureStatus = PartySelectDisplayPattern.CureAbnormalStatus.NoCure;
			}
		}
		else if (action == ACTION_LIST_E.SKILL_TANE || action == ACTION_LIST_E.SEED_SKILL_SUPER)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Skill;
		}
		else if (action == ACTION_LIST_E.SEED_MP)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Mp;
		}
		else if (action == ACTION_LIST_E.SEED_HP)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Hp;
		}
		else if (action == ACTION_LIST_E.SEED_IQ || action == ACTION_LIST_E.SEED_POWER || action == ACTION_LIST_E.SEED_SPEED || action == ACTION_LIST_E.SEED_SUTAMINA)
		{
			this.m_displayPattern = PartySelectDisplayPattern.DisplayPattern.Seed;
		}
	}

	public bool CanDisplayAbnormalStatusWindow()
	{
		bool result = false;
		if (this.m_cureStatus != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// The effect is checked before the action, so FUKKATSU gives Dead alone. Returns whether a set
	/// was written. Example: CHO_BANNO_MEDICINE gives 2|4|8|16|32 = 62, which is every flag except
	/// Dead; BANNO_MEDICINE gives 14.
	/// </summary>
	private bool IsCureAbnormalStatus(ACTION_EFFECT_E effect, ACTION_LIST_E action)
	{
		if (effect == ACTION_EFFECT_E.FUKKATSU)
		{
			this.m_cureStatus = PartySelectDisplayPattern.CureAbnormalStatus.Dead;
		}
		else if (effect == ACTION_EFFECT_E.DOKU_KAIJYO)
		{
			this.m_cureStatus = (PartySelectDisplayPattern.CureAbnormalStatus.Poison | PartySelectDisplayPattern.CureAbnormalStatus.DeadryPoison);
		}
		else if (action == ACTION_LIST_E.KITSUKESOU || action == ACTION_LIST_E.TSUKI_MEGUMI)
		{
			this.m_cureStatus = PartySelectDisplayPattern.CureAbnormalStatus.Paralysis;
		}
		else if (action == ACTION_LIST_E.JOU_DOKUKESHISOU || action == ACTION_LIST_E.TOKU_DOKUKESHISOU)
		{
			this.m_cureStatus = (PartySelectDisplayPattern.CureAbnormalStatus.Poison | PartySelectDisplayPattern.CureAbnormalStatus.DeadryPoison);
		}
		else if (action == ACTION_LIST_E.BANNO_MEDICINE)
		{
			this.m_cureStatus = (PartySelectDisplayPattern.CureAbnormalStatus.Poison | PartySelectDisplayPattern.CureAbnormalStatus.DeadryPoison);
			this.m_cureStatus |= PartySelectDisplayPattern.CureAbnormalStatus.Paralysis;
		}
		else
		{
			// Any other action cures nothing, and m_cureStatus is left as it was for the caller to
			// set.
			if (action != ACTION_LIST_E.CHO_BANNO_MEDICINE)
			{
				return false;
			}
			this.m_cureStatus = (PartySelectDisplayPattern.CureAbnormalStatus.Poison | PartySelectDisplayPattern.CureAbnormalStatus.DeadryPoison);
			this.m_cureStatus |= (PartySelectDisplayPattern.CureAbnormalStatus.Paralysis | PartySelectDisplayPattern.CureAbnormalStatus.Sleep);
			this.m_cureStatus |= PartySelectDisplayPattern.CureAbnormalStatus.Confusion;
		}
		return true;
	}

	/// <summary>
	/// A negative unitId leaves both labels untouched. Both labels are cleared first, so the
	/// Baikiruto early return leaves pointLabel blank.
	/// </summary>
	public void SetLabel(ACTION_LIST_E action, int partyIndex, int unitId, UILabel hpLabel, UILabel pointLabel, IPartySelect iPartySelect)
	{
		if (unitId < 0)
		{
			return;
		}
		hpLabel.text = string.Empty;
		pointLabel.text = string.Empty;
		this.SwitchMsgID(partyIndex, unitId, action);
		// The row message is 62125 plus unitId, e.g. unit 2 uses 62127, and the type name is
		// tagged into it.
		int num = 62125 + unitId;
		iPartySelect.SetLabelTextPartySelect(hpLabel, num);
		string commonMsgBody = MessageManager.GetCommonMsgBody(this.m_msgTypeNameId, true);
		iPartySelect.SetTagStringPartySelect(hpLabel, unitId, commonMsgBody, true);
		if (this.m_displayPattern == PartySelectDisplayPattern.DisplayPattern.Baikiruto)
		{
			return;
		}
		// Tag 0 gets the current value and tag 1 the max, both taken from SwitchMsgID.
		iPartySelect.SetLabelTextPartySelect(pointLabel, this.m_msgValueId);
		iPartySelect.SetTagValuePartySelect(pointLabel, 0, this.m_msgValueNow, true);
		iPartySelect.SetTagValuePartySelect(pointLabel, 1, this.m_msgValueMax, true);
	}

	/// <summary>
	/// Patterns outside the cases, such as Error, return after setting only the type name, so the
	/// value ID and numbers from an earlier call remain.
	/// </summary>
	private void SwitchMsgID(int partyIndex, int unitId, ACTION_LIST_E action)
	{
		if (unitId < 0)
		{
			return;
		}
		CUserData userData = dq_main.SaveData.UserData;
		// Example: Seed (132) gives 62132, and SEED_SPEED then adds 2 to give 62134.
		this.m_msgTypeNameId = 62000 + (int)this.m_displayPattern;
		switch (this.m_displayPattern)
		{
		case PartySelectDisplayPattern.DisplayPattern.Hp:
			this.m_msgValueId = 62143;
			GUIUtility.GetHpInfo(unitId, ref this.m_msgValueNow, ref this.m_msgValueMax);
			break;
		case PartySelectDisplayPattern.DisplayPattern.Mp:
			this.m_msgValueId = 62143;
			GUIUtility.GetMpInfo(unitId, ref this.m_msgValueNow, ref this.m_msgValueMax);
			break;
		// Seeds set only m_msgValueNow. The name offsets are power +0, stamina +1, speed +2 and IQ
		// +3.
		case PartySelectDisplayPattern.DisplayPattern.Seed:
			this.m_msgValueId = 62144;
			if (action == ACTION_LIST_E.SEED_POWER)
			{
				this.m_msgValueNow = userData.GetCharaParamOne(unitId, 0, 0, -1);
			}
			else if (action == ACTION_LIST_E.SEED_SUTAMINA)
			{
				this.m_msgValueNow = userData.GetCharaParamOne(unitId, 2, 0, -1);
				this.m_msgTypeNameId++;
			}
			else if (action == ACTION_LIST_E.SEED_SPEED)
			{
				this.m_msgValueNow = userData.GetCharaParamOne(unitId, 1, 1, -1);
				this.m_msgTypeNameId += 2;
			}
			else if (action == ACTION_LIST_E.SEED_IQ)
			{
				this.m_msgValueNow = userData.GetCharaParamOne(unitId, 3, 1, -1);
				this.m_msgTypeNameId += 3;
			}
			break;
		// The value is the sum of current points over skill kinds 0 to 4. The max is the remaining
		// point count for this party order.
		case PartySelectDisplayPattern.DisplayPattern.Skill:
			this.m_msgValueId = 62145;
			this.m_msgValueNow = 0;
			for (int i = 0; i < 5; i++)
			{
				this.m_msgValueNow += SkillUtility.GetSkillKindCurrentPoint(partyIndex, i);
			}
			this.m_msgValueMax = SkillUtility.GetRemainSkillPointByOrder(partyIndex);
			break;
		case PartySelectDisplayPattern.DisplayPattern.Baikiruto:
			// If status bit 512 is clear for the unit, the name moves to the next message (62137).
			// No value line follows.
			if (userData.CheckStatusInfo(unitId, 512L) == 0L)
			{
				this.m_msgTypeNameId++;
			}
			break;
		case PartySelectDisplayPattern.DisplayPattern.Sukara:
		{
			this.m_msgValueId = 62144;
			// This reads the unit's battle-scene info through dq_battle.btlChrMan, not save data.
			BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(unitId);
			this.m_msgValueNow = charaInfoPtrScene.sts_param.defence[1];
			break;
		}
		default:
			return;
		}
	}

	/// <summary>
	/// Asks AbnormalStatusUtility for the unit's ailment text and sprite name. On a match with a
	/// curable flag, it fills the label and sprite and plays the tween with false. With no ailment,
	/// or no match, it plays the tween with true.
	/// </summary>
	public void SetAbnormalStatusWindowInfo(int unitId, UILabel label, UITweener tween, UISprite sprite)
	{
		if (unitId < 0)
		{
			return;
		}
		string text = string.Empty;
		string text2 = string.Empty;
		bool flag = false;
		bool displayBattleInfo = AbnormalStatusUtility.GetDisplayBattleInfo(unitId, ref text, ref text2);
		if (!displayBattleInfo)
		{
			tween.Play(true);
		}
		else
		{
			// Each test pairs one ailment string with its flag. Example: after DOKU_KAIJYO
			// (Poison|DeadryPoison), paralysis text finds no flag.
			if (text == MsgUtility.GetDeadString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.Dead) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (text == MsgUtility.GetPoisonString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.Poison) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (text == MsgUtility.GetParalysisString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.Paralysis) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (text == MsgUtility.GetSleepString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.Sleep) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (text == MsgUtility.GetConfuseString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.Confusion) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (text == MsgUtility.GetPoisonHighString() && (this.m_cureStatus & PartySelectDisplayPattern.CureAbnormalStatus.DeadryPoison) != PartySelectDisplayPattern.CureAbnormalStatus.NoCure)
			{
				flag = true;
			}
			if (flag)
			{
				label.text = text;
				sprite.spriteName = text2;
				tween.Play(false);
			}
			else
			{
				tween.Play(true);
			}
		}
	}

	/// <summary>
	/// Values are offsets from 62000 for the type-name message; Mp (130) and Sukara (131) follow Hp
	/// by implicit increment.
	/// </summary>
	private enum DisplayPattern
	{
		Error,
		Hp = 129,
		Mp,
		Sukara,
		Seed = 132,
		Baikiruto = 136,
		Skill = 138
	}

	/// <summary>
	/// Combined with |. NoCure is the empty set, so "!= NoCure" after &amp; means at least one
	/// shared bit.
	/// </summary>
	[Flags]
	private enum CureAbnormalStatus
	{
		NoCure = 0,
		Dead = 1,
		Poison = 2,
		DeadryPoison = 4,
		Paralysis = 8,
		Sleep = 16,
		Confusion = 32
	}
}
