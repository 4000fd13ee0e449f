/// <summary>
/// Damage outcome of an action: it extends the value result with flags for kaishin, sleep recovery,
/// reflected damage and reserved damage, plus a cleared-status value. It reports brsACT_DAMAGE as
/// its type. Its Interface accepts brsACT_DAMAGE or anything the brsCValue chain accepts, which is
/// how brsCAction.GetDamageResult recognises it.
/// </summary>
public class brsCDamage : brsCValue
{
    protected bool m_kaishin;
    protected bool m_recover_sleep;
    protected bool m_reflect;
    protected bool m_ReserveDmg;
    /// <summary>
    /// Stored and returned exactly as given; it defaults to 0.
    /// </summary>
    protected long m_clr_status;

    public brsCDamage()
    {
        this.m_clr_status = 0L;
        this.m_recover_sleep = false;
        this.m_kaishin = false;
        this.m_reflect = false;
        this.m_ReserveDmg = false;
    }

    public bool GetKaishinFlag()
    {
        return this.m_kaishin;
    }

    public bool IsRecoverSleep()
    {
        return this.m_recover_sleep;
    }

    public bool IsDmgReflect()
    {
        return this.m_reflect;
    }

    public bool IsReserveDmg()
    {
        return this.m_ReserveDmg;
    }

    public long GetClrStatus()
    {
        return this.m_clr_status;
    }

    public void SetKaishinFlag(bool f)
    {
        this.m_kaishin = f;
    }

    public void SetRecoverSleep(bool f)
    {
        this.m_recover_sleep = f;
    }

    public void SetClrStatus(long s)
    {
        this.m_clr_status = s;
    }

    public void SetDmgReflect(bool f)
    {
        this.m_reflect = f;
    }

    public void SetReserveDmg(bool f)
    {
        this.m_ReserveDmg = f;
    }

    public override brsACTION_TYPE GetType()
    {
        return brsACTION_TYPE.brsACT_DAMAGE;
    }

    public override bool Interface(brsACTION_TYPE type)
    {
        return type == brsACTION_TYPE.brsACT_DAMAGE || base.Interface(type);
    }
}
