/// <summary>
/// Keeps a second table of action message texts with the same layout and lookup as the effect list.
/// Initialize clears the count, the array and the version. GetMessageText walks entries 0 to
/// message_text_num − 1 and returns the first one with an equal message_id. It returns null for no
/// match or an empty table.
/// </summary>
public class CActionExtMessageTextList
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
		int i = 0;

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
