/// <summary>
/// Version Information
/// </summary>
public class CVersionInfo
{
	public string		m_Version;			// Version
	public string		m_CreatedDateTime;	// Version creation date

	/// <summary>
	/// Version information reading
	/// </summary>
	/// <param name="p">Pointer</param>
	public void Load( ref BytePtr p )
	{
		// The two strings are read with fixed widths of 8 and 20.
		m_Version = p.GetString( 8, false );
		m_CreatedDateTime = p.GetString( 20, false );
		// Because p is passed by ref, the caller's pointer keeps this 4-step move and is left
		// where the next read starts.
		p = p + 4;
	}

	/// <summary>
	/// Get version
	/// </summary>
	/// <returns>Version</returns>
	public string	GetVersion()
	{
		return m_Version;
	}

	/// <summary>
	/// Get version creation date
	/// </summary>
	/// <returns>Date character string</returns>
	public string GetCreateTime()
	{
		return m_CreatedDateTime;
	}

	public void Initialize()
	{
		m_Version           = string.Empty;
		m_CreatedDateTime	= string.Empty;
	}
}
