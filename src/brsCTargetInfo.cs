/// <summary>
/// Snapshot of one combatant's battle state: HP and MP with current and original maxima, a status
/// value, stat points with their original values, a tame value, a death flag, action counts and two
/// sub-statuses. brsCAction keeps one snapshot from before an action and one from after it. It
/// compares them with the overloaded ==, which checks values rather than references.
/// </summary>
public class brsCTargetInfo : CppClass
{
    // Index of a sub-status slot.
    public enum SUBST_INDEX
    {
        STATUS_BIT_EX_2,
    }

    protected int m_HP;
    protected int m_MaxHPOrg;
    protected int m_MaxHP;
    protected int m_MP;
    protected int m_MaxMPOrg;
    protected int m_MaxMP;
    protected long m_Status;
    protected int m_DefPts;
    protected int m_AgiPtsOrg;
    protected int m_AgiPts;
    protected int m_WisPtsOrg;
    protected int m_WisPts;
    protected int m_StrPtsOrg;
    protected int m_StrPts;
    protected int m_StaPtsOrg;
    protected int m_StaPts;
    protected int m_Tame;
    protected bool m_IsDead;
    protected int m_ActionCnt;
    protected int m_ActionCntMax;
    /// <summary>
    /// Two slots, indexed through dq_battle.monsterAI.convStatusToSubStatusType. A status ID that
    /// maps outside 0 or 1 throws IndexOutOfRangeException.
    /// </summary>
    protected ACTION_SUBSTATUS_E[] m_SubStatus;

    /// <summary>
    /// The *Org fields are not set here, so they keep C#'s default of 0 until their setters run.
    /// </summary>
    public brsCTargetInfo()
    {
        this.m_SubStatus = new ACTION_SUBSTATUS_E[2];
        this.m_HP = 0;
        this.m_MaxHP = 0;
        this.m_Status = 0L;
        this.m_IsDead = false;
        this.m_MP = 0;
        this.m_MaxMP = 0;
        this.m_Tame = 0;
        this.m_DefPts = 0;
        this.m_AgiPts = 0;
        this.m_StrPts = 0;
        this.m_StaPts = 0;
        this.m_WisPts = 0;
        this.m_ActionCntMax = 0;
        this.m_ActionCnt = 0;
    }

    public int GetHP()
    {
        return this.m_HP;
    }

    public int GetMaxHP()
    {
        return this.m_MaxHP;
    }

    public int GetMaxHPOrg()
    {
        return this.m_MaxHPOrg;
    }

    public int GetMP()
    {
        return this.m_MP;
    }

    public int GetMaxMP()
    {
        return this.m_MaxMP;
    }

    public int GetMaxMPOrg()
    {
        return this.m_MaxMPOrg;
    }

    public long GetStatus()
    {
        return this.m_Status;
    }

    public ACTION_SUBSTATUS_E GetSubStatus(int st_id)
    {
        return this.m_SubStatus[dq_battle.monsterAI.convStatusToSubStatusType(st_id)];
    }

    public int GetTame()
    {
        return this.m_Tame;
    }

    public int GetDefensePts()
    {
        return this.m_DefPts;
    }

    public int GetAgiPtsOrg()
    {
        return this.m_AgiPtsOrg;
    }

    public int GetAgilityPts()
    {
        return this.m_AgiPts;
    }

    public int GetStrPtsOrg()
    {
        return this.m_StrPtsOrg;
    }

    public int GetStrPts()
    {
        return this.m_StrPts;
    }

    public int GetStaPtsOrg()
    {
        return this.m_StaPtsOrg;
    }

    public int GetStaPts()
    {
        return this.m_StaPts;
    }

    public int GetWisPtsOrg()
    {
        return this.m_WisPtsOrg;
    }

    public int GetWisPts()
    {
        return this.m_WisPts;
    }

    public bool IsDead()
    {
        return this.m_IsDead;
    }

    public int GetActionCntMax()
    {
        return this.m_ActionCntMax;
    }

    public int GetActionCnt()
    {
        return this.m_ActionCnt;
    }

    /// <summary>
    /// Current and maximum are always set together and stored exactly as given, with no clamping of
    /// hp to max_hp.
    /// </summary>
    public void SetHP(int hp, int max_hp)
    {
        this.m_HP = hp;
        this.m_MaxHP = max_hp;
    }

    public void SetMaxHPOrg(int max_hp_org)
    {
        this.m_MaxHPOrg = max_hp_org;
    }

    public void SetMP(int mp, int max_mp)
    {
        this.m_MP = mp;
        this.m_MaxMP = max_mp;
    }

    public void SetMaxMPOrg(int max_mp_org)
    {
        this.m_MaxMPOrg = max_mp_org;
    }

    public void SetTame(int t)
    {
        this.m_Tame = t;
    }

    public void SetStatus(long st)
    {
        this.m_Status = st;
    }

    public void SetSubStatus(int st_id, ACTION_SUBSTATUS_E sub_st)
    {
        this.m_SubStatus[dq_battle.monsterAI.convStatusToSubStatusType(st_id)] = sub_st;
    }

    /// <summary>
    /// A one-way switch: nothing in this class clears m_IsDead once it is set.
    /// </summary>
    public void Dead()
    {
        this.m_IsDead = true;
    }

    public void SetDefPts(int def)
    {
        this.m_DefPts = def;
    }

    public void SetAgiPtsOrg(int agi_org)
    {
        this.m_AgiPtsOrg = agi_org;
    }

    public void SetAgiPts(int agi)
    {
        this.m_AgiPts = agi;
    }

    public void SetStrPtsOrg(int str_org)
    {
        this.m_StrPtsOrg = str_org;
    }

    public void SetStrPts(int s)
    {
        this.m_StrPts = s;
    }

    public void SetStaPtsOrg(int sta_org)
    {
        this.m_StaPtsOrg = sta_org;
    }

    public void SetStaPts(int s)
    {
        this.m_StaPts = s;
    }

    public void SetWisPtsOrg(int wis_org)
    {
        this.m_WisPtsOrg = wis_org;
    }

    public void SetWisPts(int w)
    {
        this.m_WisPts = w;
    }

    public void SetActionCnt(int cnt, int max)
    {
        this.m_ActionCnt = cnt;
        this.m_ActionCntMax = max;
    }

    /// <summary>
    /// Equal only when all eighteen compared fields match: HP, MP, their maxima and originals,
    /// tame, status, defense, the agility, strength, stamina and wisdom points with their
    /// originals, and the dead flag. m_ActionCnt, m_ActionCntMax and m_SubStatus are ignored. Both
    /// operands must be non-null because their fields are read directly. Example: equal HP of 30
    /// but status changed from 0 to 4 gives false.
    /// </summary>
    public static bool operator ==(brsCTargetInfo t1, brsCTargetInfo t2)
    {
        return (t1.m_HP != t2.m_HP || t1.m_MaxHPOrg != t2.m_MaxHPOrg || (t1.m_MaxHP != t2.m_MaxHP || t1.m_MP != t2.m_MP) || (t1.m_MaxMPOrg != t2.m_MaxMPOrg || t1.m_MaxMP != t2.m_MaxMP || (t1.m_Tame != t2.m_Tame || t1.m_Status != t2.m_Status) || (t1.m_DefPts != t2.m_DefPts || t1.m_AgiPtsOrg != t2.m_AgiPtsOrg || (t1.m_AgiPts != t2.m_AgiPts || t1.m_IsDead != t2.m_IsDead))) || (t1.m_StrPtsOrg != t2.m_StrPtsOrg || t1.m_StrPts != t2.m_StrPts || (t1.m_StaPtsOrg != t2.m_StaPtsOrg || t1.m_StaPts != t2.m_StaPts) || t1.m_WisPtsOrg != t2.m_WisPtsOrg)) ? false : t1.m_WisPts == t2.m_WisPts;
    }

    /// <summary>
    /// Defined as the negation of ==, so it ignores the same fields and has the same non-null
    /// requirement.
    /// </summary>
    public static bool operator !=(brsCTargetInfo t1, brsCTargetInfo t2)
    {
        return !(t1 == t2);
    }
}
