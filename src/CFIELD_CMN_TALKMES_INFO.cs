// The message a field command shows on the message board: the message, its number, whether a
// new message is added to the one shown, and the page feed mark.
public class CFIELD_CMN_TALKMES_INFO
{
	private CMessage	m_mes;
	private int			m_mesno;
	private bool		m_add_mes;
	private bool		m_okuri;
	private bool		m_auto_linefeed;

	public void Init(int mesno)
	{
		m_mes			= null;
		m_mesno			= mesno;
		m_add_mes		= false;
		m_okuri			= false;
		m_auto_linefeed	= false;
	}

	// the message to show (add_mes : after the one shown)
	public void UpdateMess(CMessage pMes, bool add_mes)
	{
		m_mes		= pMes;
		m_add_mes	= add_mes;
	}

	public void SetOkuriFlag(bool flag)
	{
		m_okuri = flag;
	}

	// lines of pMes are fed by the message's own commands
	public void SetAutoLinefeedWCommand(CMessage pMes)
	{
		m_mes			= pMes;
		m_auto_linefeed	= true;
	}

	public bool IsDataEnable()
	{
		return m_mes != null;
	}
}
