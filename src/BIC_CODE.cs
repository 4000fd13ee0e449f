// One code word of a battle item command (BIC_COMMAND): read from the command data and copied with it.
public struct BIC_CODE
{
	public static readonly BIC_CODE Null = new BIC_CODE();

	public int		code;

	public void Copy(BIC_CODE src)
	{
		code = src.code;
	}

	public void Load(ref BytePtr rawData)
	{
		code = rawData.GetInt32();
	}
}
