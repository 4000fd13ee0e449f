/// <summary>
/// Holds a table of action effect message texts and finds one by BTLMES_ID. Initialize resets the
/// version and empties the table. GetMessageText scans the first message_text_num entries in order
/// and returns the first one whose message_id matches. It returns null when none matches, and
/// always returns null after Initialize, because the count is then zero.
/// </summary>
public class CActionEffMessageTextList
{
	public int					message_text_num;					//!< メッセージ文字列数
	public ACTION_MESSAGE_TEXT[]	message_text_list;					//!< メッセージ文字列データ
	public CVersionInfo			version_info = new CVersionInfo();	//!<バージョン

	//-------------------------------------------------------------------
    /*!
     * @brief	インスタンス初期化
     * @param	none
     * @retval	none
     */
	//-------------------------------------------------------------------
	public void	Initialize()
	{
        version_info.Initialize();
		message_text_num = 0;
		message_text_list = null;
	}

	//-------------------------------------------------------------------
    /*!
     * @brief		アクションエフェクトのメッセージ文字列情報取得
	 * @param[in]	message_id	メッセージＩＤ
     * @retval		アクションエフェクトのメッセージ文字列情報
     */
	//-------------------------------------------------------------------
	public ACTION_MESSAGE_TEXT	GetMessageText( BTLMES_ID message_id )
	{
		int i;

		// message_text_num must not exceed the length of message_text_list, or the loop indexes
		// past the array.
		for( i = 0; i < message_text_num; i++ )
		{
			ACTION_MESSAGE_TEXT message_text = message_text_list[ i ];
			if( message_text.message_id == message_id )
			{
				return message_text;
			}
		}
		
		return null;
	}
}
