/// <summary>
/// Result that carries an amount twice: an origin value and a result value that may later differ
/// from it.
/// </summary>
public class brsCValue : brsCBase
{
    protected int m_Value;
    protected int m_ValueResult;

    public brsCValue()
    {
        this.m_Value = 0;
        this.m_ValueResult = 0;
    }

    public int GetValue()
    {
        return this.m_Value;
    }

    public int GetOrignValue()
    {
        return this.m_Value;
    }

    public int GetResultValue()
    {
        return this.m_ValueResult;
    }

    /// <summary>
    /// Call this before SetResultValue. SetOriginValue(50) then SetResultValue(30) leaves GetValue
    /// at 50 and GetResultValue at 30.
    /// </summary>
    public void SetOriginValue(int v)
    {
        this.m_ValueResult = this.m_Value = v;
    }

    public void SetResultValue(int v)
    {
        this.m_ValueResult = v;
    }

    public override brsACTION_TYPE GetType()
    {
        return brsACTION_TYPE.brsACT_VALUE;
    }

    public override bool Interface(brsACTION_TYPE type)
    {
        return type == brsACTION_TYPE.brsACT_VALUE || base.Interface(type);
    }
}
