/// <summary>
/// Holds the record of one battle action: who acted on whom (by info ID and unit ID), how the
/// action was grouped, whether it was a counter or a reflected spell, and a typed result object.
/// InitData picks and allocates the result subclass from an action type. The typed Get*Result
/// accessors hand that object back only when its Interface chain answers to the requested type, and
/// return null otherwise. Callers fill m_BeforeInfo and m_AfterInfo with the target's stats around
/// the action and then call CheckEffective, whose cached answer IsEffectiveAction returns.
/// </summary>
public class brsCAction : CppClass
{
    /// <summary>
    /// Stays ACTION_LIST_E.NULL until SetActId_CallNum sets it together with m_act_call.
    /// </summary>
    protected ACTION_LIST_E m_act_id;
    protected int m_act_call;
    /// <summary>
    /// Actor and target IDs start at -1 in the constructor, so -1 shows that SetInfoID or SetUnitID
    /// has not run yet.
    /// </summary>
    protected int m_act_info_id;
    protected int m_tgt_info_id;
    protected int m_act_unit_id;
    protected int m_tgt_unit_id;
    /// <summary>
    /// Total and offset of the target group, always written together by SetTargetGroupNum.
    /// </summary>
    protected int m_TargetGroupNum;
    protected int m_TargetGroupOffset;
    /// <summary>
    /// Total and running count for grouped actions, always written together by SetGroupActNum.
    /// </summary>
    protected int m_GroupActNum;
    protected int m_GroupActCnt;
    /// <summary>
    /// Counter and spell-reflect flags default to false and change only through their setters.
    /// </summary>
    protected bool m_CounterFlag;
    protected bool m_SpellReflect;
    /// <summary>
    /// Cached answer of the last CheckEffective call; it stays false until that method runs.
    /// </summary>
    protected bool m_EffectiveFlag;
    /// <summary>
    /// Counter-actor IDs also start at -1 and are set one at a time by their own setters.
    /// </summary>
    protected int m_CntActorInfoID;
    protected int m_CntActorUnitID;
    /// <summary>
    /// Unlike the three snapshots below, this one is not allocated here, so it stays null until
    /// SetCntActorInfo stores a reference.
    /// </summary>
    protected brsCTargetInfo m_CntActorInfo;
    protected THREATEN m_threaten;
    protected int m_TeamTechNum;
    protected int m_TeamTechCnt;
    /// <summary>
    /// Typed outcome created by InitData. Until then it is null, every typed getter returns null
    /// and GetActType returns brsACT_NOT.
    /// </summary>
    protected brsCBase m_result;
    /// <summary>
    /// The snapshots are allocated once with the action and filled by callers. CheckEffective
    /// compares m_BeforeInfo with m_AfterInfo field by field.
    /// </summary>
    protected brsCTargetInfo m_BeforeInfo = new brsCTargetInfo();
    protected brsCTargetInfo m_AfterInfo = new brsCTargetInfo();
    protected brsCTargetInfo m_ActorInfo = new brsCTargetInfo();
    /// <summary>
    /// Item number behind the action; it is -1 until SetCauseItemNo runs.
    /// </summary>
    protected int m_cause_itemno;

    public brsCAction()
    {
        this.m_act_id = ACTION_LIST_E.NULL;
        this.m_act_call = 0;
        this.m_act_info_id = -1;
        this.m_tgt_info_id = -1;
        this.m_act_unit_id = -1;
        this.m_tgt_unit_id = -1;
        this.m_CntActorInfoID = -1;
        this.m_CntActorUnitID = -1;
        this.m_result = null;
        this.m_TargetGroupNum = 0;
        this.m_TargetGroupOffset = 0;
        this.m_GroupActNum = 0;
        this.m_GroupActCnt = 0;
        this.m_CounterFlag = false;
        this.m_SpellReflect = false;
        this.m_EffectiveFlag = false;
        this.m_threaten = THREATEN.NONE;
        this.m_TeamTechNum = 0;
        this.m_TeamTechCnt = 0;
        this.m_cause_itemno = -1;
    }

    public int GetActorInfoID()
    {
        return this.m_act_info_id;
    }

    public int GetActorUnitID()
    {
        return this.m_act_unit_id;
    }

    public int GetTargetInfoID()
    {
        return this.m_tgt_info_id;
    }

    public int GetTargetUnitID()
    {
        return this.m_tgt_unit_id;
    }

    public ACTION_LIST_E GetActionID()
    {
        return this.m_act_id;
    }

    public int GetActionCallCnt()
    {
        return this.m_act_call;
    }

    public int GetTargetGroupNum()
    {
        return this.m_TargetGroupNum;
    }

    public int GetTargetGroupOffset()
    {
        return this.m_TargetGroupOffset;
    }

    public int GetGroupActNum()
    {
        return this.m_GroupActNum;
    }

    public int GetGroupActCnt()
    {
        return this.m_GroupActCnt;
    }

    /// <summary>
    /// Returns whatever SetOdokasuReaction stored, which is THREATEN.NONE by default.
    /// </summary>
    public THREATEN GetOdokasuReaction()
    {
        return this.m_threaten;
    }

    public int GetTeamTechNum()
    {
        return this.m_TeamTechNum;
    }

    public int GetTeamTechCnt()
    {
        return this.m_TeamTechCnt;
    }

    /// <summary>
    /// The result is tested through CppClass's conversion to bool; with no result the answer is
    /// brsACT_NOT. Otherwise the result's overridden GetType gives its most derived type, so a
    /// damage result reports brsACT_DAMAGE rather than a base type.
    /// </summary>
    public brsACTION_TYPE GetActType()
    {
        if (!(this.m_result))
        {
            return brsACTION_TYPE.brsACT_NOT;
        }
        return this.m_result.GetType();
    }

    /// <summary>
    /// Every typed getter follows this pattern: it returns the result only when one exists and its
    /// Interface answers true for the requested type. Interface also accepts base types, so
    /// brsCDamage answers to brsACT_VALUE as well. Any mismatch gives null, so callers must check
    /// the return value.
    /// </summary>
    public brsCDamage GetDamageResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_DAMAGE)) ? null : this.m_result as brsCDamage;
    }

    public brsCHeal GetHealResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_HEAL)) ? null : this.m_result as brsCHeal;
    }

    public brsCMpDamage GetMpDamageResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_MP_DMG)) ? null : this.m_result as brsCMpDamage;
    }

    public brsCMpHeal GetMpHealResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_MP_HEAL)) ? null : this.m_result as brsCMpHeal;
    }

    public brsCTame GetTameResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_TAME)) ? null : this.m_result as brsCTame;
    }

    public brsCStatusOnOff GetStatusOnOffResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_ST_ONOFF)) ? null : this.m_result as brsCStatusOnOff;
    }

    public brsCDeath GetDeathResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_DEATH)) ? null : this.m_result as brsCDeath;
    }

    public brsCRevival GetRevivalResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_REVIVAL)) ? null : this.m_result as brsCRevival;
    }

    public brsCCallFamily GetCallFamilyResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_CALL_FAMILY)) ? null : this.m_result as brsCCallFamily;
    }

    public brsCCallFriend GetCallFriendResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_CALL_FRIEND)) ? null : this.m_result as brsCCallFriend;
    }

    public brsCMetamorphose GetMetamorphoseResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_METAMORPHOSE)) ? null : this.m_result as brsCMetamorphose;
    }

    public brsCFailed GetFailedResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_FAILED)) ? null : this.m_result as brsCFailed;
    }

    public brsCNoAction GetNoActionResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_NOACTION)) ? null : this.m_result as brsCNoAction;
    }

    public brsCNG GetNGResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_NG)) ? null : this.m_result as brsCNG;
    }

    public brsCEscape GetEscapeResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_ESCAPE)) ? null : this.m_result as brsCEscape;
    }

    public brsCSteal GetStealResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_STEAL)) ? null : this.m_result as brsCSteal;
    }

    public brsCParamUp GetParamUpResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_PARAM_UP)) ? null : this.m_result as brsCParamUp;
    }

    public brsCEtc GetEtcResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_ETC)) ? null : this.m_result as brsCEtc;
    }

    public bool GetCounterFlag()
    {
        return this.m_CounterFlag;
    }

    public int GetCntActorInfoID()
    {
        return this.m_CntActorInfoID;
    }

    public int GetCntActorUnitID()
    {
        return this.m_CntActorUnitID;
    }

    public bool GetSpellReflect()
    {
        return this.m_SpellReflect;
    }

    /// <summary>
    /// Returns the stored snapshot itself, not a copy. Writing through it changes this action's
    /// record and the outcome of a later CheckEffective.
    /// </summary>
    public brsCTargetInfo GetBeforeInfo()
    {
        return this.m_BeforeInfo;
    }

    public brsCTargetInfo GetAfterInfo()
    {
        return this.m_AfterInfo;
    }

    public brsCTargetInfo GetActorInfo()
    {
        return this.m_ActorInfo;
    }

    public brsCTargetInfo GetCntActorInfo()
    {
        return this.m_CntActorInfo;
    }

    /// <summary>
    /// Returns the cached flag instead of comparing again, so it reflects the snapshots as they
    /// were at the last CheckEffective call.
    /// </summary>
    public bool IsEffectiveAction()
    {
        return this.m_EffectiveFlag;
    }

    public int GetCauseItemNo()
    {
        return this.m_cause_itemno;
    }

    public void SetActId_CallNum(ACTION_LIST_E act_id, int call)
    {
        this.m_act_id = act_id;
        this.m_act_call = call;
    }

    public void SetInfoID(int act_info_id, int tgt_info_id)
    {
        this.m_act_info_id = act_info_id;
        this.m_tgt_info_id = tgt_info_id;
    }

    public void SetUnitID(int act_u_id, int tgt_u_id)
    {
        this.m_act_unit_id = act_u_id;
        this.m_tgt_unit_id = tgt_u_id;
    }

    public void SetTargetGroupNum(int total, int offset)
    {
        this.m_TargetGroupNum = total;
        this.m_TargetGroupOffset = offset;
    }

    public void SetGroupActNum(int total, int cnt)
    {
        this.m_GroupActNum = total;
        this.m_GroupActCnt = cnt;
    }

    public void SetCounterFlag(bool f)
    {
        this.m_CounterFlag = f;
    }

    public void SetSpellRelect(bool f)
    {
        this.m_SpellReflect = f;
    }

    public void SetCntActorInfoID(int i)
    {
        this.m_CntActorInfoID = i;
    }

    public void SetCntActorUnitID(int i)
    {
        this.m_CntActorUnitID = i;
    }

    /// <summary>
    /// Stores the reference it is given, so later changes to that object show through
    /// GetCntActorInfo.
    /// </summary>
    public void SetCntActorInfo(brsCTargetInfo info)
    {
        this.m_CntActorInfo = info;
    }

    /// <summary>
    /// Works like the other typed getters. InitData has no brsACT_STATUS case, so a result created
    /// through InitData never satisfies this check.
    /// </summary>
    public brsCStatus GetStatusResult()
    {
        return (!(this.m_result) || !this.m_result.Interface(brsACTION_TYPE.brsACT_STATUS)) ? null : this.m_result as brsCStatus;
    }

    public void SetOdokasuReaction(THREATEN o)
    {
        this.m_threaten = o;
    }

    /// <summary>
    /// The argument order is cnt then num, the reverse of the field order and of SetGroupActNum's
    /// total-then-count, so check call sites when editing either one.
    /// </summary>
    public void SetTeamTechInfo(int cnt, int num)
    {
        this.m_TeamTechNum = num;
        this.m_TeamTechCnt = cnt;
    }

    /// <summary>
    /// Replaces m_result with a new object of the matching subclass, allocated through
    /// mg_memory.mg_new on the given stack. Any earlier result is no longer held by this action. A
    /// type with no case, such as brsACT_STATUS or brsACT_VALUE, leaves m_result unchanged.
    /// </summary>
    public void InitData(brsACTION_TYPE type, mgCStack stack)
    {
        switch (type)
        {
            case brsACTION_TYPE.brsACT_DAMAGE:
                this.m_result = mg_memory.mg_new<brsCDamage>(stack);
                break;
            case brsACTION_TYPE.brsACT_ST_ONOFF:
                this.m_result = mg_memory.mg_new<brsCStatusOnOff>(stack);
                break;
            case brsACTION_TYPE.brsACT_ETC:
                this.m_result = mg_memory.mg_new<brsCEtc>(stack);
                break;
            case brsACTION_TYPE.brsACT_DEATH:
                this.m_result = mg_memory.mg_new<brsCDeath>(stack);
                break;
            case brsACTION_TYPE.brsACT_FAILED:
                this.m_result = mg_memory.mg_new<brsCFailed>(stack);
                break;
            case brsACTION_TYPE.brsACT_HEAL:
                this.m_result = mg_memory.mg_new<brsCHeal>(stack);
                break;
            case brsACTION_TYPE.brsACT_MP_DMG:
                this.m_result = mg_memory.mg_new<brsCMpDamage>(stack);
                break;
            case brsACTION_TYPE.brsACT_MP_HEAL:
                this.m_result = mg_memory.mg_new<brsCMpHeal>(stack);
                break;
            case brsACTION_TYPE.brsACT_TAME:
                this.m_result = mg_memory.mg_new<brsCTame>(stack);
                break;
            case brsACTION_TYPE.brsACT_REVIVAL:
                this.m_result = mg_memory.mg_new<brsCRevival>(stack);
                break;
            case brsACTION_TYPE.brsACT_CALL_FAMILY:
                this.m_result = mg_memory.mg_new<brsCCallFamily>(stack);
                break;
            case brsACTION_TYPE.brsACT_CALL_FRIEND:
                this.m_result = mg_memory.mg_new<brsCCallFriend>(stack);
                break;
            case brsACTION_TYPE.brsACT_METAMORPHOSE:
                this.m_result = mg_memory.mg_new<brsCMetamorphose>(stack);
                break;
            case brsACTION_TYPE.brsACT_NOACTION:
                this.m_result = mg_memory.mg_new<brsCNoAction>(stack);
                break;
            case brsACTION_TYPE.brsACT_NG:
                this.m_result = mg_memory.mg_new<brsCNG>(stack);
                break;
            case brsACTION_TYPE.brsACT_ESCAPE:
                this.m_result = mg_memory.mg_new<brsCEscape>(stack);
                break;
            case brsACTION_TYPE.brsACT_STEAL:
                this.m_result = mg_memory.mg_new<brsCSteal>(stack);
                break;
            case brsACTION_TYPE.brsACT_PARAM_UP:
                this.m_result = mg_memory.mg_new<brsCParamUp>(stack);
                break;
        }
    }

    /// <summary>
    /// Uses brsCTargetInfo's overloaded operator, which compares values rather than references.
    /// Call it only after both snapshots are filled: for example, HP 40 before and 25 after gives
    /// true. Action counts and sub-statuses are not compared, so a change only there gives false.
    /// </summary>
    public bool CheckEffective()
    {
        this.m_EffectiveFlag = this.m_BeforeInfo != this.m_AfterInfo;
        return this.m_EffectiveFlag;
    }

    public void SetCauseItemNo(int no)
    {
        this.m_cause_itemno = no;
    }
}
