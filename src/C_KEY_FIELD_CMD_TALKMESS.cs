//----------------------------------------------------------------------------------
//	キー：フィールド、コマンド、コマンドメッセージ表示
//----------------------------------------------------------------------------------
public class C_KEY_FIELD_CMD_TALKMESS
{
	//----------------------------------------------------------------------------------
	//	メンバ変数
	//----------------------------------------------------------------------------------
	public CFIELD_CMN_TALKMES_INFO m_mesinfo = new CFIELD_CMN_TALKMES_INFO();

	//メッセージ終了後、次のキーをセットする
	public	string	m_next_key;			//(->file)次のキー
	/// <summary>
	/// Set together with m_next_key by SetNextKey; Init clears it to false.
	/// </summary>
	public	bool	m_reset;			//(->file)リセット

	//	メッセージーボードクリア関数定義
	public	delegate	int	TALKMES_RETKEY( CMenuPartsGroupManager pPman );

	/// <summary>
	/// Init sets this to null, so a caller has to check it before invoking the delegate.
	/// </summary>
	public	TALKMES_RETKEY	m_reset_func;	//(->none)戻りメッセージ関数


	//----------------------------------------------------------------------------------
	//	初期化
	//----------------------------------------------------------------------------------
	public C_KEY_FIELD_CMD_TALKMESS()
	{
		// The constructor reuses Init, so a new instance and a reset instance start in the same
		// state.
		Init();
	}

	//メッセージを更新する
	public void		UpdateMess( CMessage pMes, bool add_mes = false )
	{
		// add_mes defaults to false; both arguments go unchanged to m_mesinfo.
		m_mesinfo.UpdateMess( pMes, add_mes );
	}
	public void		SetOkuriFlag( bool flag )
	{
		m_mesinfo.SetOkuriFlag( flag );
	}
	public void		SetAutoLinefeedWCommand( CMessage pMes )
	{
		m_mesinfo.SetAutoLinefeedWCommand( pMes );
	}
	public void		SetNextKey( string k, bool r )
	{
		// A null k is stored as an empty string, so after this call m_next_key is never null.
		m_next_key = string.Empty;
		if( k != null ) m_next_key = k;
		m_reset    = r;
	}

	public bool		IsDataEnable()
	{
		return m_mesinfo.IsDataEnable();
	}

	public void Init()
	{
		// Clears the message info first, then the next-key settings and the reset delegate.
		m_mesinfo.Init( -9999 );
		m_next_key		   = string.Empty;
		m_reset			   = false;
		m_reset_func	   = null;
	}
};
