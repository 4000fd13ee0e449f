public partial class CMonsterAI : CppClass
{
  /// <summary>
  /// Decides whether an effect and subeffect pair may land on pCharInfo, and reports through the
  /// ref outputs the status and substatus records that would apply. It returns true unless a scene
  /// restriction or an existing substatus blocks it. The outputs are written even when false is
  /// returned.
  /// </summary>
  public bool judgeEffect(
    BTL_CHARA_INFO pCharInfo,
    ACTION_EFFECT_E action_effect_id,
    ACTION_SUBEFFECT_E action_subeffect_id,
    ref ACTION_STATUS ret_action_status,
    ref ACTION_SUBSTATUS ret_action_substatus)
  {
    bool flag = true;
    ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(action_effect_id);
    ACTION_SUBEFFECT subeffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
    ACTION_STATUS actionStatus = null;
    ACTION_SUBSTATUS actionSubstatus = null;
    if (actionEffectDataPtr != null)
      actionStatus = this.getActionStatusDataPtr(actionEffectDataPtr.action_status_id);
    if (subeffectDataPtr != null)
    {
      // Kept in its own variable because the ODOROKI and AI_NO_MONOGATARI cases swap it for a
      // variant; the substatus record is looked up from this possibly swapped id after the switch.
      ACTION_SUBSTATUS_E actionSubstatusId = subeffectDataPtr.action_substatus_id;
      switch (subeffectDataPtr.action_subeffect_id)
      {
        case ACTION_SUBEFFECT_E.ODOROKI:
          if (pCharInfo != null)
          {
            // Heroes get the ODOROKI2 variant and every other unit category gets ODOROKI3; with a
            // null pCharInfo the original ODOROKI ids stay.
            if (pCharInfo.GetUnitCategory() == UNIT_CATEGORY.HERO)
            {
              action_subeffect_id = ACTION_SUBEFFECT_E.ODOROKI2;
              actionSubstatusId = ACTION_SUBSTATUS_E.ODOROKI2;
            }
            else
            {
              action_subeffect_id = ACTION_SUBEFFECT_E.ODOROKI3;
              actionSubstatusId = ACTION_SUBSTATUS_E.ODOROKI3;
            }
            subeffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
            break;
          }
          break;
        case ACTION_SUBEFFECT_E.AI_NO_MONOGATARI:
          if (pCharInfo != null)
          {
            // Scenes 0 and 3 keep AI_NO_MONOGATARI itself, scene 1 maps to WARAI, and any other
            // scene maps to UTTORI2.
            switch (pCharInfo.scene_id)
            {
              case 0:
              case 3:
                break;
              case 1:
                action_subeffect_id = ACTION_SUBEFFECT_E.WARAI;
                actionSubstatusId = ACTION_SUBSTATUS_E.WARAI;
                break;
              default:
                action_subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
                actionSubstatusId = ACTION_SUBSTATUS_E.UTTORI2;
                break;
            }
            subeffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
            break;
          }
          break;
      }
      actionSubstatus = this.getActionSubStatusDataPtr(actionSubstatusId);
    }
    // A subeffect only counts when it belongs to the same effect. A mismatch, or a missing record
    // on either side, drops both the subeffect and its substatus, so the later checks see null.
    if (actionEffectDataPtr != null && subeffectDataPtr != null)
    {
      if (actionEffectDataPtr.action_effect_id != subeffectDataPtr.action_effect_id)
      {
        subeffectDataPtr = null;
        actionSubstatus = null;
      }
    }
    else
    {
      subeffectDataPtr = null;
      actionSubstatus = null;
    }
    // The substatus must also be of the substatus type the status declares; otherwise only the
    // status is reported.
    if (actionStatus != null && actionSubstatus != null)
    {
      if (actionStatus.action_substatustype_id != actionSubstatus.action_substatustype_id)
        actionSubstatus = null;
    }
    else
      actionSubstatus = null;
    ret_action_status = actionStatus;
    ret_action_substatus = actionSubstatus;
    // subeffect_type bit 1 forbids use in scene 0 and bit 2 forbids use in any other scene, so
    // with both bits set the subeffect is blocked everywhere.
    if (pCharInfo != null && subeffectDataPtr != null)
    {
      if (((int) subeffectDataPtr.subeffect_type & 1) != 0 && pCharInfo.scene_id == 0)
        flag = false;
      if (((int) subeffectDataPtr.subeffect_type & 2) != 0 && pCharInfo.scene_id != 0)
        flag = false;
    }
    if (pCharInfo != null && actionSubstatus != null)
    {
      // Reads what the target already holds in the same substatus-type slot. A higher-priority
      // existing substatus blocks the new one. At equal priority only re-applying the same
      // substatus is blocked, so a different one may replace it. Example: existing priority 3
      // against new 2 blocks; existing 2 against new 2 with a different id passes.
      ACTION_SUBSTATUS_E action_substatus_id = pCharInfo.ai_params.substatus[(int) actionSubstatus.action_substatustype_id];
      if (action_substatus_id > ACTION_SUBSTATUS_E.NULL)
      {
        ACTION_SUBSTATUS subStatusDataPtr = this.getActionSubStatusDataPtr(action_substatus_id);
        if ((int) subStatusDataPtr.priority > (int) actionSubstatus.priority)
          flag = false;
        else if ((uint) subStatusDataPtr.priority == (uint) actionSubstatus.priority && actionSubstatus.action_substatus_id == action_substatus_id)
          flag = false;
      }
    }
    return flag;
  }

  /// <summary>
  /// Resolves the action's effect and subeffect ids and defers to the overload above. When the
  /// action or either record is missing it returns true and leaves the ref outputs untouched.
  /// </summary>
  public bool judgeEffect(
    BTL_CHARA_INFO pCharInfo,
    ACTION_LIST_E action_id,
    ref ACTION_STATUS ret_action_status,
    ref ACTION_SUBSTATUS ret_action_substatus)
  {
    ACTION_DATA actionDataPtr = this.getActionDataPtr(action_id);
    if (actionDataPtr != null)
    {
      ACTION_EFFECT effectDataPtr = this.getActionEffectDataPtr(actionDataPtr.effectType);
      ACTION_SUBEFFECT subeffectDataPtr = this.getActionSubEffectDataPtr(actionDataPtr.subEffectType);
      if (effectDataPtr != null && subeffectDataPtr != null)
        return this.judgeEffect(pCharInfo, effectDataPtr.action_effect_id, subeffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus);
    }
    return true;
  }

  /// <summary>
  /// A status counts as applicable when the target's state, masked with the table entry's mask,
  /// equals the entry's condition. Example: mask 0b110 with condition 0b010 passes state 0b011 and
  /// fails 0b111.
  /// </summary>
  public bool judgeStatusOn(BTL_CHARA_INFO pCharInfo, int iStatus)
  {
    SET_STATUS_FLAGS setStatusFlags = dq_monster_ai.g_aStatusFlags[iStatus];
    long state = pCharInfo.GetState();
    return (setStatusFlags.mask & state) == setStatusFlags.condition;
  }

  /// <summary>
  /// Requires both records, a passing judgeEffect, and judgeStatusOn for the status the effect
  /// names. Because of short-circuiting, the ref outputs are only written once both records exist.
  /// </summary>
  public bool statIsPossibleChg(
    BTL_CHARA_INFO pCharInfo,
    ACTION_EFFECT_E action_effect_id,
    ACTION_SUBEFFECT_E action_subeffect_id,
    ref ACTION_STATUS ret_action_status,
    ref ACTION_SUBSTATUS ret_action_substatus)
  {
    ACTION_EFFECT effectDataPtr = this.getActionEffectDataPtr(action_effect_id);
    ACTION_SUBEFFECT subeffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
    return effectDataPtr != null && subeffectDataPtr != null && this.judgeEffect(pCharInfo, effectDataPtr.action_effect_id, subeffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus) && this.judgeStatusOn(pCharInfo, (int) effectDataPtr.action_status_id);
  }

  /// <summary>
  /// judgeStatusOn decides first. An action id of NULL, or one without data, skips the effect check
  /// and allows the change; only a failing judgeEffect turns it back to false.
  /// </summary>
  public bool statIsPossibleChg(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    ACTION_LIST_E actionID,
    ref ACTION_STATUS ret_action_status,
    ref ACTION_SUBSTATUS ret_action_substatus)
  {
    bool flag = false;
    if (this.judgeStatusOn(pCharInfo, iStatus))
    {
      flag = true;
      if (actionID > ACTION_LIST_E.NULL)
      {
        ACTION_DATA actionDataPtr = this.getActionDataPtr(actionID);
        if (actionDataPtr != null)
        {
          ACTION_EFFECT effectDataPtr = this.getActionEffectDataPtr(actionDataPtr.effectType);
          ACTION_SUBEFFECT subeffectDataPtr = this.getActionSubEffectDataPtr(actionDataPtr.subEffectType);
          if (effectDataPtr != null && subeffectDataPtr != null && !this.judgeEffect(pCharInfo, effectDataPtr.action_effect_id, subeffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus))
            flag = false;
        }
      }
    }
    return flag;
  }

  /// <summary>
  /// Rolls a duration and computes the new flag word. Unless is_test, it writes flags, timer,
  /// substatus and cause, then runs the stat side effects. In test mode it only reports the
  /// would-be flags and substatus through the ref outputs. Returns false only for a null target.
  /// </summary>
  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    ACTION_LIST_E actionID,
    BTL_CHARA_INFO actionChara,
    STATUS_EFFECT_TYPE status_effect_type,
    ACTION_STATUS action_status,
    ACTION_SUBSTATUS action_substatus,
    bool is_test,
    ref long result_status,
    ref ACTION_SUBSTATUS_E result_substatus)
  {
    if (pCharInfo == null)
      return false;
    int num1 = 0;
    int num2 = 0;
    if (action_status == null)
      action_status = this.getActionStatusDataPtr((ACTION_STATUS_E) iStatus);
    if (action_status != null && action_status.action_status_id > ACTION_STATUS_E.NULL)
    {
      num1 = action_status.turn_count_min;
      num2 = action_status.turn_count_max;
    }
    // When both records are present, the substatus's turn range overrides the status's range.
    if (action_substatus != null && action_substatus.action_substatus_id > ACTION_SUBSTATUS_E.NULL)
    {
      num1 = action_substatus.turn_count_min;
      num2 = action_substatus.turn_count_max;
    }
    // The duration is min plus an inclusive roll over the span. Example: min 2 and max 5 give span
    // 3, and rand() % 4 adds 0 to 3, so 2 to 5 turns. A max below min clamps the span to 0 and
    // yields exactly min.
    int num3 = num1;
    int num4 = num2 - num1;
    if (num4 < 0)
      num4 = 0;
    if (num4 > 0)
      num3 += Conversion.rand() % (num4 + 1);
    // When the target is also the actor and the duration is positive, one extra turn is added.
    // Under REFLECT, statuses 3, 4 and 18 get no extra turn; other effect types get none at all.
    if (num3 > 0 && pCharInfo == actionChara)
    {
      switch (status_effect_type)
      {
        case STATUS_EFFECT_TYPE.NORMAL:
          ++num3;
          break;
        case STATUS_EFFECT_TYPE.REFLECT:
          if (iStatus != 3 && iStatus != 4 && iStatus != 18)
          {
            ++num3;
            break;
          }
          break;
      }
    }
    BTL_AI_PARAM aiParams = pCharInfo.ai_params;
    SET_STATUS_FLAGS setStatusFlags = dq_monster_ai.g_aStatusFlags[iStatus];
    long statusFlag1 = aiParams.status_flag;
    // The new flags first clear the entry's off bits and then set its on bits, so a bit listed in
    // both ends up set.
    long statusFlag2 = statusFlag1 & ~setStatusFlags.off;
    long num5 = statusFlag2 | setStatusFlags.on;
    if (!is_test)
    {
      aiParams.status_flag = num5;
      // The timer is stored negative and counts up toward zero in statRecover; for example 3 turns
      // are stored as -3.
      aiParams.status_timer[iStatus] = -num3;
    }
    ACTION_SUBSTATUS_E substatusE = ACTION_SUBSTATUS_E.NULL;
    if (action_substatus != null && action_substatus.action_substatustype_id > ACTION_SUBSTATUSTYPE_E.NULL && action_substatus.action_substatus_id > ACTION_SUBSTATUS_E.NULL)
    {
      substatusE = action_substatus.action_substatus_id;
      if (!is_test)
        aiParams.substatus[(int) action_substatus.action_substatustype_id] = substatusE;
    }
    if (!is_test)
    {
      aiParams.cause_stat_chg[iStatus] = actionID;
      aiParams.stat_chg_by[iStatus] = actionChara;
      // Side effects follow the table entry: the tested on bit recalculates defence, and the
      // tested off bits restore defence, agility or tame level. AdjustStatusAll receives the flags
      // from before the change.
      if ((setStatusFlags.on & 137438953472L) != 0L)
        pCharInfo.CalcDefence();
      if ((setStatusFlags.off & 8388608L) != 0L)
        pCharInfo.RecoverDefense();
      if ((setStatusFlags.off & 16777216L) != 0L)
        pCharInfo.RecoverAgility();
      if ((setStatusFlags.off & 4096L) != 0L)
        pCharInfo.ResetTameLevel();
      pCharInfo.AdjustStatusAll(statusFlag1, false, false, false);
    }
    result_status = num5;
    result_substatus = substatusE;
    return true;
  }

  /// <summary>
  /// Applies the status for real without any possibility check. The core setter looks up the status
  /// record from iStatus, and the results are discarded.
  /// </summary>
  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    ACTION_LIST_E actionID,
    BTL_CHARA_INFO actionChara,
    STATUS_EFFECT_TYPE status_effect_type)
  {
    long result_status = 0L;
    ACTION_SUBSTATUS_E result_substatus = ACTION_SUBSTATUS_E.NULL;
    return this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, status_effect_type, (ACTION_STATUS) null, (ACTION_SUBSTATUS) null, false, ref result_status, ref result_substatus);
  }

  /// <summary>
  /// The status index comes from the record statIsPossibleChg reports. Nothing is applied unless
  /// that check passes and a status record exists.
  /// </summary>
  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    ACTION_LIST_E actionID,
    ACTION_EFFECT_E action_effect_id,
    ACTION_SUBEFFECT_E action_subeffect_id,
    BTL_CHARA_INFO actionChara,
    STATUS_EFFECT_TYPE status_effect_type,
    bool is_test,
    ref long result_status,
    ref ACTION_SUBSTATUS_E result_substatus)
  {
    bool flag = false;
    ACTION_STATUS ret_action_status = null;
    ACTION_SUBSTATUS ret_action_substatus = null;
    if (this.statIsPossibleChg(pCharInfo, action_effect_id, action_subeffect_id, ref ret_action_status, ref ret_action_substatus) && ret_action_status != null)
      flag = this.statTurnOn(pCharInfo, (int) ret_action_status.action_status_id, actionID, actionChara, status_effect_type, ret_action_status, ret_action_substatus, is_test, ref result_status, ref result_substatus);
    return flag;
  }

  /// <summary>
  /// Applies for real with the NORMAL effect type and discards the results.
  /// </summary>
  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    ACTION_LIST_E actionID,
    ACTION_EFFECT_E action_effect_id,
    ACTION_SUBEFFECT_E action_subeffect_id,
    BTL_CHARA_INFO actionChara)
  {
    long result_status = 0L;
    ACTION_SUBSTATUS_E result_substatus = ACTION_SUBSTATUS_E.NULL;
    return this.statTurnOn(pCharInfo, actionID, action_effect_id, action_subeffect_id, actionChara, STATUS_EFFECT_TYPE.NORMAL, false, ref result_status, ref result_substatus);
  }

  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    ACTION_LIST_E actionID,
    ACTION_EFFECT_E action_effect_id,
    ACTION_SUBEFFECT_E action_subeffect_id,
    BTL_CHARA_INFO actionChara,
    STATUS_EFFECT_TYPE status_effect)
  {
    long result_status = 0L;
    ACTION_SUBSTATUS_E result_substatus = ACTION_SUBSTATUS_E.NULL;
    return this.statTurnOn(pCharInfo, actionID, action_effect_id, action_subeffect_id, actionChara, status_effect, false, ref result_status, ref result_substatus);
  }

  /// <summary>
  /// Guarded by statIsPossibleChg. The records it reports may still be null when no action is
  /// given, in which case the core setter falls back to the iStatus record.
  /// </summary>
  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    ACTION_LIST_E actionID,
    BTL_CHARA_INFO actionChara,
    STATUS_EFFECT_TYPE status_effect_type,
    bool is_test,
    ref long result_status,
    ref ACTION_SUBSTATUS_E result_substatus)
  {
    bool flag = false;
    ACTION_STATUS ret_action_status = null;
    ACTION_SUBSTATUS ret_action_substatus = null;
    if (this.statIsPossibleChg(pCharInfo, iStatus, actionID, ref ret_action_status, ref ret_action_substatus))
      flag = this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, status_effect_type, ret_action_status, ret_action_substatus, is_test, ref result_status, ref result_substatus);
    return flag;
  }

  public bool statTurnOn(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    ACTION_LIST_E actionID,
    BTL_CHARA_INFO actionChara)
  {
    long result_status = 0L;
    ACTION_SUBSTATUS_E result_substatus = ACTION_SUBSTATUS_E.NULL;
    return this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, STATUS_EFFECT_TYPE.NORMAL, false, ref result_status, ref result_substatus);
  }

  /// <summary>
  /// Clears only the entry's on bits, and only when any of them is set; the linked substatus slot
  /// is cleared with them. Returns true when the flags or substatus would change, so with is_test a
  /// caller can preview the result without writing.
  /// </summary>
  public bool statTurnOff(
    BTL_CHARA_INFO pCharInfo,
    int iStatus,
    bool is_test,
    ref long result_status,
    ref ACTION_SUBSTATUS_E result_substatus)
  {
    BTL_AI_PARAM aiParams = pCharInfo.ai_params;
    SET_STATUS_FLAGS setStatusFlags = dq_monster_ai.g_aStatusFlags[iStatus];
    long statusFlag = aiParams.status_flag;
    long num1 = statusFlag;
    ACTION_SUBSTATUS_E substatusE2 = ACTION_SUBSTATUS_E.NULL;
    ACTION_SUBSTATUS_E substatusE1 = ACTION_SUBSTATUS_E.NULL;
    // A type of 0 means the status has no substatus slot, so the substatus result stays NULL and
    // no slot is touched.
    int num2 = this.convStatusToSubStatusType(iStatus);
    if (num2 > 0)
    {
      substatusE2 = aiParams.substatus[num2];
      substatusE1 = substatusE2;
    }
    long on = setStatusFlags.on;
    if ((num1 & on) != 0L)
    {
      num1 &= ~on;
      if (num2 > 0)
        substatusE1 = ACTION_SUBSTATUS_E.NULL;
      if (!is_test)
      {
        aiParams.status_flag = num1;
        if ((on & 8388608L) != 0L)
          pCharInfo.RecoverDefense();
        if ((on & 16777216L) != 0L)
          pCharInfo.RecoverAgility();
        if ((on & 4096L) != 0L)
          pCharInfo.ResetTameLevel();
        // Timer, cause and source are reset so that later calls do not see stale data for this
        // status.
        aiParams.status_timer[iStatus] = 0;
        if (num2 > 0)
          aiParams.substatus[num2] = substatusE1;
        aiParams.cause_stat_chg[iStatus] = ACTION_LIST_E.NULL;
        aiParams.stat_chg_by[iStatus] = null;
        pCharInfo.AdjustStatusAll(statusFlag, false, false, false);
      }
    }
    result_status = num1;
    result_substatus = substatusE1;
    return statusFlag != num1 || substatusE2 != substatusE1;
  }

  public bool statTurnOff(BTL_CHARA_INFO pCharInfo, int iStatus)
  {
    long result_status = 0L;
    ACTION_SUBSTATUS_E result_substatus = ACTION_SUBSTATUS_E.NULL;
    return this.statTurnOff(pCharInfo, iStatus, false, ref result_status, ref result_substatus);
  }

  /// <summary>
  /// Advances one status's timer by a turn and lifts the status when its recovery rule passes.
  /// ETERNAL statuses never recover and their timer is not advanced. With another_recovered set,
  /// the call backs off once the timer has reached zero, but the increment has already happened.
  /// </summary>
  public bool statRecover(BTL_CHARA_INFO pCharInfo, int iStatus, bool another_recovered = false)
  {
    BTL_AI_PARAM aiParams = pCharInfo.ai_params;
    RECOVER_PATTERN recover_pattern = RECOVER_PATTERN.NULL;
    ACTION_STATUS statusDataPtr = this.getActionStatusDataPtr((ACTION_STATUS_E) iStatus);
    if (statusDataPtr != null)
      recover_pattern = statusDataPtr.recover_pattern_id;
    if (recover_pattern == RECOVER_PATTERN.ETERNAL)
      return false;
    int num1 = ++aiParams.status_timer[iStatus];
    if (another_recovered && num1 >= 0)
      return false;
    bool flag = false;
    // Patterns A to C roll once the timer passes zero. The first four turns past zero index a
    // per-pattern row of the recovery table, which holds separate player and monster rates; later
    // turns use 8. Recovery happens when the rate is at least AIRandI(1, 8), e.g. rate 5 recovers
    // on rolls 1 to 5. Other patterns recover as soon as the timer reaches zero.
    if (recover_pattern >= RECOVER_PATTERN.A && recover_pattern <= RECOVER_PATTERN.C)
    {
      if (num1 > 0)
      {
        int num2 = 8;
        int index = num1 - 1;
        if (index < 4)
        {
          BATTLE_TABLE.RECOVER_STAT_RATE recoverStatRate = this.getBattleTablePtr().aRecoverStatRate[(int) (recover_pattern - 1), index];
          num2 = pCharInfo.IsSide() != GROUP_ABSID.HERO ? recoverStatRate.monster : recoverStatRate.player;
        }
        if (num2 >= dq_monster_ai.AIRandI(1, 8))
          flag = true;
      }
    }
    else if (num1 >= 0)
      flag = true;
    if (flag)
      this.statTurnOff(pCharInfo, iStatus);
    return flag;
  }

  /// <summary>
  /// Turn-start recovery for the current actor. At most one of statuses 3, 4 and 18 is rolled, in
  /// that order, and 18 only when bit 524288 is clear. Returns the bits that were set before and
  /// are clear now: before 0b1010 and after 0b0010 give 0b1000.
  /// </summary>
  public long checkStatusRecovery_forTurnStart()
  {
    if (this.m_pCurrent == null || this.m_pCurrent.pCharInfo == null)
      return 0;
    long currentStatus = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
    BTL_AI_PARAM aiParams = this.m_pCurrent.pCharInfo.ai_params;
    long statusFlag1 = aiParams.status_flag;
    // RUNAWAY_NG skips recovery entirely and reports nothing.
    if (aiParams.end_status == BTL_END_STAT.RUNAWAY_NG)
      return 0;
    bool another_recovered = false;
    if ((currentStatus & 8L) != 0L)
      another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 3);
    else if ((currentStatus & 16L) != 0L)
      another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 4);
    else if ((currentStatus & 524288L) == 0L && (currentStatus & 262144L) != 0L)
      another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 18);
    // statTurnOff already calls AdjustStatusAll on a recovery, so it is only called here when
    // nothing recovered.
    if (!another_recovered)
      this.m_pCurrent.pCharInfo.AdjustStatusAll(statusFlag1, false, false, false);
    long statusFlag2 = aiParams.status_flag;
    long num = statusFlag1 ^ statusFlag2;
    return statusFlag1 & num;
  }

  /// <summary>
  /// Turn-end recovery. Every ai_prm_pair_tbl entry whose bs bit is set rolls its status index si,
  /// in table order, passing along whether an earlier entry recovered. The whole check is skipped
  /// when bit 524288 is set.
  /// </summary>
  public long checkStatusRecovery_forTurnEnd()
  {
    if (this.m_pCurrent == null || this.m_pCurrent.pCharInfo == null)
      return 0;
    long currentStatus = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
    BTL_AI_PARAM aiParams = this.m_pCurrent.pCharInfo.ai_params;
    long statusFlag1 = aiParams.status_flag;
    if ((currentStatus & 524288L) != 0L)
      return 0;
    bool another_recovered = false;
    for (int index = 0; index < CMonsterAI.ai_prm_pair_tbl.Length; ++index)
    {
      if ((currentStatus & CMonsterAI.ai_prm_pair_tbl[index].bs) != 0L)
        another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, CMonsterAI.ai_prm_pair_tbl[index].si, another_recovered);
    }
    long statusFlag2 = aiParams.status_flag;
    long num = statusFlag1 ^ statusFlag2;
    return statusFlag1 & num;
  }

  /// <summary>
  /// Status 19 is rolled first, and status 8 only when 19 did not recover. Returns the cleared bits
  /// like the other checks.
  /// </summary>
  public long checkStatusRecovery_forTurnEnd2()
  {
    if (this.m_pCurrent == null || this.m_pCurrent.pCharInfo == null)
      return 0;
    long currentStatus = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
    BTL_AI_PARAM aiParams = this.m_pCurrent.pCharInfo.ai_params;
    long statusFlag1 = aiParams.status_flag;
    bool another_recovered = false;
    if ((currentStatus & 524288L) != 0L)
      another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 19);
    if (!another_recovered && (currentStatus & 256L) != 0L)
      another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 8, another_recovered);
    long statusFlag2 = aiParams.status_flag;
    long num = statusFlag1 ^ statusFlag2;
    return statusFlag1 & num;
  }

  /// <summary>
  /// Round-end cleanup. A status held for a round-long action is lifted first. Then the round flags
  /// are reset, and statuses 13, 32 and 34 are always turned off whether or not they were on.
  /// </summary>
  public long checkStatusRecovery_forRoundEnd2()
  {
    if (this.m_pCurrent == null || this.m_pCurrent.pCharInfo == null)
      return 0;
    BTL_AI_PARAM aiParams = this.m_pCurrent.pCharInfo.ai_params;
    long statusFlag1 = aiParams.status_flag;
    if (this.m_pCurrent.pCharInfo.ai_params.while_round_action)
    {
      ACTION_LIST_E actionId = this.m_pCurrent.pCharInfo.ai_params.action_id;
      ACTION_DATA actionDataPtr = this.getActionDataPtr(actionId);
      if (actionDataPtr != null)
      {
        ACTION_EFFECT_E actionEffectE = actionDataPtr.effectType;
        // GUARD_ATTACK is mapped to the GUARD effect so that the GUARD status is the one lifted.
        if (actionId == ACTION_LIST_E.GUARD_ATTACK)
          actionEffectE = ACTION_EFFECT_E.GUARD;
        ACTION_EFFECT effectDataPtr = this.getActionEffectDataPtr(actionEffectE);
        if (effectDataPtr != null)
        {
          this.statTurnOff(this.m_pCurrent.pCharInfo, (int) effectDataPtr.action_status_id);
          // tameBit bit 1 marks actions whose tame level is cleared along with the status.
          if ((actionDataPtr.tameBit & 1) != 0 && this.m_pCurrent.pCharInfo.GetTameLevel() > 0)
            this.m_pCurrent.pCharInfo.ResetTameLevel();
        }
      }
    }
    this.m_pCurrent.pCharInfo.ai_params.while_round_action = false;
    this.m_pCurrent.pCharInfo.ai_params.while_round_action_status = 0;
    this.statTurnOff(this.m_pCurrent.pCharInfo, 13);
    this.statTurnOff(this.m_pCurrent.pCharInfo, 32);
    this.statTurnOff(this.m_pCurrent.pCharInfo, 34);
    long statusFlag2 = aiParams.status_flag;
    long num = statusFlag1 ^ statusFlag2;
    return statusFlag1 & num;
  }

  public void purge_round_info() => this.m_firstAtk = FIRST_ATTACK.NG;

  /// <summary>
  /// Turns off statuses 4 and 18 and returns the bits that went from set to clear. When the result
  /// includes 262160, which is 16 | 262144 (the same bits the turn-start check tests for these
  /// statuses), roundFlags gets 256 and AdjustStatusAll runs again with the original flags.
  /// </summary>
  public long sleepRecovery(BTL_CHARA_INFO pCharInfo)
  {
    if (pCharInfo == null)
      return 0;
    BTL_AI_PARAM aiParams = pCharInfo.ai_params;
    long statusFlag1 = aiParams.status_flag;
    this.statTurnOff(pCharInfo, 4);
    this.statTurnOff(pCharInfo, 18);
    long statusFlag2 = aiParams.status_flag;
    long num = statusFlag1 ^ statusFlag2;
    long result = statusFlag1 & num;
    if ((result & 262160L) != 0L)
    {
      aiParams.roundFlags |= 256;
      pCharInfo.AdjustStatusAll(statusFlag1, false, false, false);
    }
    return result;
  }

  /// <summary>
  /// Returns 0 when the status has no data, and callers treat 0 as having no substatus slot.
  /// </summary>
  public int convStatusToSubStatusType(int iStatus)
  {
    int substatusType = 0;
    ACTION_STATUS statusDataPtr = this.getActionStatusDataPtr((ACTION_STATUS_E) iStatus);
    if (statusDataPtr != null)
      substatusType = (int) statusDataPtr.action_substatustype_id;
    return substatusType;
  }

  /// <summary>
  /// Linear search of the name table; returns null when the id is not listed.
  /// </summary>
  public string GetStatusName(ACTION_STATUS_E status_id)
  {
    foreach (ACTION_STATUS_NAME actionStatusName in dq_monster_ai.action_status_name)
    {
      if (actionStatusName.status_id == status_id)
        return actionStatusName.name;
    }
    return null;
  }

  /// <summary>
  /// Walks the name table from last to first, so marks come out in reverse table order. Every entry
  /// whose status bits intersect the argument contributes its mark.
  /// </summary>
  public string GetStatusMarkAll(long status)
  {
    string str = string.Empty;
    int length = dq_monster_ai.action_status_name.Length;
    for (int index = 0; index < length; ++index)
    {
      ACTION_STATUS_NAME actionStatusName = dq_monster_ai.action_status_name[length - (index + 1)];
      if ((actionStatusName.status & status) != 0L)
        str += actionStatusName.mark;
    }
    return str;
  }

  /// <summary>
  /// After each non-empty mark, a negative timer appends its remaining turns as a character counted
  /// from '0', e.g. -3 gives '3'. A zero or positive timer appends the recovery pattern letter (A,
  /// B, C, e for ETERNAL, nothing for NULL). A positive timer then adds '+' and the turns past
  /// zero.
  /// </summary>
  public string GetStatusMarkAll(long status, int[] status_timer)
  {
    string str = string.Empty;
    int length = dq_monster_ai.action_status_name.Length;
    for (int index = 0; index < length; ++index)
    {
      ACTION_STATUS_NAME actionStatusName = dq_monster_ai.action_status_name[length - (index + 1)];
      if ((actionStatusName.status & status) != 0L && !string.IsNullOrEmpty(actionStatusName.mark))
      {
        str += actionStatusName.mark;
        int num = status_timer[(int) actionStatusName.status_id];
        if (num < 0)
        {
          str += (char) (48 + Conversion.abs(num));
        }
        else
        {
          ACTION_STATUS statusDataPtr = this.getActionStatusDataPtr(actionStatusName.status_id);
          switch (statusDataPtr.recover_pattern_id)
          {
            case RECOVER_PATTERN.NULL:
              break;
            case RECOVER_PATTERN.A:
              str += 'A';
              break;
            case RECOVER_PATTERN.B:
              str += 'B';
              break;
            case RECOVER_PATTERN.C:
              str += 'C';
              break;
            case RECOVER_PATTERN.ETERNAL:
              str += 'e';
              break;
            default:
              // Unlisted patterns print as the character 64 plus the pattern value, followed by
              // '?'; a value of 6 gives "F?".
              str = str + (object) (char) (64 + (byte) statusDataPtr.recover_pattern_id) + (object) '?';
              break;
          }
          if (num > 0)
          {
            str += '+';
            str = str + (object) (char) (48 + num);
          }
        }
      }
    }
    return str;
  }

  public string GetSubstatusName(ACTION_STATUS_E status_id, ACTION_SUBSTATUS_E substatus_id)
  {
    // The substatus type comes from the battle's shared monsterAI instance. Both the type and the
    // substatus id must match a name entry; returns null if none does.
    ACTION_SUBSTATUSTYPE_E substatustypeE = (ACTION_SUBSTATUSTYPE_E) dq_battle.monsterAI.convStatusToSubStatusType((int) status_id);
    foreach (ACTION_SUBSTATUS_NAME actionSubstatusName in dq_monster_ai.action_substatus_name)
    {
      if (actionSubstatusName.substatustype_id == substatustypeE && actionSubstatusName.substatus_id == substatus_id)
        return actionSubstatusName.name;
    }
    return null;
  }

  public ACTION_CHAR_LIST getList() => this.m_head;

  public FIRST_ATTACK result1stAtk() => this.m_firstAtk;

  /// <summary>
  /// Returns the item id dropped by unit_id, or 0. drop_item_config 1 picks between both slots, 2
  /// forces slot 1 and 3 forces slot 0. Any other value rolls each slot in order, and the first
  /// success wins.
  /// </summary>
  public int JudgeDropItem(int unit_id, int adjust_rate = 100, int drop_item_config = 0)
  {
    // Clamping to 1 keeps the later division defined.
    if (adjust_rate <= 0)
      adjust_rate = 1;
    BATTLE_TABLE monsterActionTable = this.m_pMonsterParam.GetMonsterActionTable();
    BTL_MONSTER_PARAM monsterDataPtr = this.getMonsterDataPtr(unit_id);
    if (monsterActionTable && monsterDataPtr)
    {
      switch (drop_item_config)
      {
        case 1:
          int num1 = monsterDataPtr.aItem[1];
          int num2 = monsterDataPtr.aItem[0];
          // With both slots set the choice is an even coin toss; with only one set, that one is
          // returned.
          if (num1 > 0 && num2 > 0)
            return Conversion.rand() % 2 == 0 ? num1 : num2;
          if (num1 > 0)
            return num1;
          if (num2 > 0)
            return num2;
          break;
        case 2:
          return monsterDataPtr.aItem[1];
        case 3:
          return monsterDataPtr.aItem[0];
        default:
          for (int index1 = 0; index1 < 2; ++index1)
          {
            int num3 = monsterDataPtr.aItem[index1];
            if (num3 > 0)
            {
              int index2 = monsterDataPtr.aItemProbability[index1];
              // The slot's probability class indexes the table rate, read as a 1-in-N chance, and
              // only rates 1 to 4095 roll. adjust_rate scales it as a percentage: rate 256 gives 1
              // in 256 at 100 and 1 in 128 at 200, floored at 1 in 1.
              int num4 = monsterActionTable.aItemRate[index2];
              if (num4 > 0 && num4 < 4096)
              {
                int num5 = num4 * 100 / adjust_rate;
                if (num5 == 0)
                  num5 = 1;
                if (Conversion.rand() % num5 == 0)
                  return num3;
              }
            }
          }
          break;
      }
    }
    return 0;
  }

  /// <summary>
  /// Scans all 32 slots and keeps the last match; returns -1 when absent.
  /// </summary>
  public int GetCharListIndex(BTL_CHARA_INFO pCharInfo)
  {
    int charListIndex = -1;
    for (int index = 0; index < 32; ++index)
    {
      if (pCharInfo == this.m_aCharList[index].pCharInfo)
        charListIndex = index;
    }
    return charListIndex;
  }

  /// <summary>
  /// The same scan, returning the node instead; null when absent.
  /// </summary>
  public ACTION_CHAR_LIST GetCharListNode(BTL_CHARA_INFO pCharInfo)
  {
    ACTION_CHAR_LIST charListNode = null;
    for (int index = 0; index < 32; ++index)
    {
      ACTION_CHAR_LIST mActionCharList = this.m_aCharList[index];
      if (pCharInfo == mActionCharList.pCharInfo)
        charListNode = mActionCharList;
    }
    return charListNode;
  }

  public BTL_CHARA_INFO getCurrentActionChara()
  {
    return !this.m_pCurrent ? null : this.m_pCurrent.pCharInfo;
  }

  /// <summary>
  /// m_head is the rewind point of the next-linked turn order list.
  /// </summary>
  public void rewindActionChara() => this.m_pCurrent = this.m_head;

  /// <summary>
  /// Advances along next links. At the end of the list m_pCurrent becomes null, and later calls
  /// keep returning null.
  /// </summary>
  public BTL_CHARA_INFO nextActionChara()
  {
    if (!this.m_pCurrent)
      return null;
    this.m_pCurrent = this.m_pCurrent.next;
    return this.getCurrentActionChara();
  }

  /// <summary>
  /// Finds the first queued character of side, starting after m_head; a node with no character also
  /// stops the walk. It then steps back one node so the following nextActionCharaQueue lands on
  /// that character. Example: for queue A (enemy), B (hero), rewinding for hero stops on B and
  /// leaves m_pCurrent on A. If the walk runs off the end, m_pCurrent stays null.
  /// </summary>
  public void rewindActionCharaQueue(GROUP_ABSID side)
  {
    for (this.m_pCurrent = this.m_head.nextQueue; this.m_pCurrent != null && this.m_pCurrent.pCharInfo != null && !(this.m_pCurrent.pCharInfo.IsSide() == side); this.m_pCurrent = this.m_pCurrent.nextQueue)
      ;
    if (this.m_pCurrent == null)
      return;
    this.m_pCurrent = this.m_pCurrent.prevQueue;
  }

  /// <summary>
  /// Moves to the next queued character of side; a node with no character ends the walk and null is
  /// returned.
  /// </summary>
  public BTL_CHARA_INFO nextActionCharaQueue(GROUP_ABSID side)
  {
    if (this.m_pCurrent == null)
      return null;
    for (this.m_pCurrent = this.m_pCurrent.nextQueue; this.m_pCurrent != null && this.m_pCurrent.pCharInfo != null && !(this.m_pCurrent.pCharInfo.IsSide() == side); this.m_pCurrent = this.m_pCurrent.nextQueue)
      ;
    return this.getCurrentActionChara();
  }

  /// <summary>
  /// Returns the order_seq-th qualifying character of side in queue order, or the first one when
  /// order_seq is below 1. A qualifier needs HP above 0 when is_alive is set and must pass
  /// CanAction when can_action is set. Example: order_seq 2 skips the first qualifier (counter 1 to
  /// 2) and returns the second. A node with no character ends the search; returns null when none
  /// match.
  /// </summary>
  public BTL_CHARA_INFO getTopChara(
    GROUP_ABSID side,
    bool is_alive = true,
    bool can_action = true,
    bool confuse_can_action = false,
    int order_seq = -1)
  {
    BTL_CHARA_INFO topChara = null;
    int num = 1;
    for (ACTION_CHAR_LIST actionCharList = this.m_head.nextQueue; actionCharList != null; actionCharList = actionCharList.nextQueue)
    {
      BTL_CHARA_INFO pCharInfo = actionCharList.pCharInfo;
      if (pCharInfo != null)
      {
        if (pCharInfo.IsSide() == side)
        {
          bool flag = true;
          if (is_alive && pCharInfo.GetHp() <= 0)
            flag = false;
          if (can_action && !pCharInfo.CanAction(confuse_can_action, true))
            flag = false;
          if (flag)
          {
            if (order_seq >= 1 && order_seq != num)
              flag = false;
            if (flag)
            {
              topChara = pCharInfo;
              break;
            }
            ++num;
          }
        }
      }
      else
        break;
    }
    return topChara;
  }

  /// <summary>
  /// Re-enables group action action_no (0 to 5) for the character's group, but only when the
  /// monster data's aGroup entry for that action is nonzero.
  /// </summary>
  public void recoverGroupControl(BTL_CHARA_INFO pCharInfo, int action_no)
  {
    if (pCharInfo == null || pCharInfo.ai_params.p_monster_data == null || action_no < 0 || action_no >= 6)
      return;
    GROUP_ID groupId = pCharInfo.group_id;
    if (pCharInfo.ai_params.p_monster_data.aGroup[action_no] == 0)
      return;
    this.m_aGroup[(int) groupId, action_no] = true;
  }
}
