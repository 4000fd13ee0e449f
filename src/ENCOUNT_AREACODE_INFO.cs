/// <summary>
/// Area code entry read from binary as code, num and offset in that order, moving the caller's
/// pointer past them.
/// </summary>
public class ENCOUNT_AREACODE_INFO
{
    public ushort code;
    public ushort num;
    public uint offset;

	public ENCOUNT_AREACODE_INFO()
    {
	}

    public void Load(ref BytePtr data)
    {
        code = data.GetUInt16();
        num = data.GetUInt16();
        offset = data.GetUInt32();
    }
};
