/// <summary>
/// Holds either a palette byte table or a CLUT exchange callback; IsUsed checks the table first, so
/// it reports the table when both are set, and Initialize clears both.
/// </summary>
public class CMENU_PALLET_INFO
{
    public BytePtr m_pallet_table;
    public mgCTextureManager.CLUT_EXCHG m_pallet_func;

	public CMENU_PALLET_INFO()
    {
		this.Initialize();
	}

	public ePALLET_INFO_RET IsUsed()
	{
		if (this.m_pallet_table) 
		{
			return ePALLET_INFO_RET.PALLET_INFO_DATA;
		}
		if (this.m_pallet_func != null) 
		{
			return ePALLET_INFO_RET.PALLET_INFO_FUNC;
		}
		return ePALLET_INFO_RET.PALLET_INFO_NONE;
	}

	public void Initialize()
	{
		this.m_pallet_table = BytePtr.Null;
		this.m_pallet_func = null;
	}
}
