/// <summary>
/// One AI action entry, read field by field from binary data.
/// </summary>
public class CPlayerAIAction : CppClass
{
    public short ID;
    public sbyte action_type;
    public sbyte second_check;
    public sbyte UseMP;
    public sbyte demerit;
    public short AllowScore;

    public CPlayerAIAction()
    {
    }

    /// <summary>
    /// Reads eight bytes in this order: a 16-bit ID, four signed bytes, then a 16-bit AllowScore,
    /// moving rawData past them.
    /// </summary>
    public void Load(ref BytePtr rawData)
    {
        this.ID = rawData.GetInt16();
        this.action_type = rawData.GetSByte();
        this.second_check = rawData.GetSByte();
        this.UseMP = rawData.GetSByte();
        this.demerit = rawData.GetSByte();
        this.AllowScore = rawData.GetInt16();
    }
}
