/*
 * The habitat list page: data entries, and the get/set class that copies them into page slots and
 * draws each slot as a habitat name with a map icon. SetListDataOne stores item_no also as
 * optValue, and the UI index as optIndex. SetUIRadioButtonFromListDataOne converts item_no through
 * CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl to build the message ID.
 * GetMapIconName picks the icon from the unconverted number.
 */
using UnityEngine;

public class RecordOfBattleHabitatListData : ListDataOne
{
	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleHabitatListData()
	{
		
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	初期化処理
	*/
	//------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
	}

	//------------------------------------------------------------------------
	/*!
		@brief	デバッグ情報のダンプ
	*/
	//------------------------------------------------------------------------
	public override void DebugDump()
	{
	}

	//------------------------------------------------------------------------
	/*!
		@brief	生成
	*/
	//------------------------------------------------------------------------
	static public RecordOfBattleHabitatListData Create()
	{
		RecordOfBattleHabitatListData newInst = new RecordOfBattleHabitatListData();

		newInst.Init();

		return newInst;
	}
}

//----------------------------------------------------------------------------
/*!
	@brief	棲息地リストのGetSetクラス
*/
//----------------------------------------------------------------------------
public class RecordOfBattleGetSetHabitatListPage : AbstractGetSetListPage
{
	//!	棲息地のメッセージID
	public const int	MSG_ID_HABITAT_HEAD	= 770;
	
	//!	棲息地のデータバッファ
	private RecordOfBattleHabitatListData[]	pItemBuf;

	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleGetSetHabitatListPage()
	{
		
	}

	//------------------------------------------------------------------------
	/*!
		@brief	アイテムデータのセット
		@param	[in]	orgBuf	オリジナルデータのセット先
	*/
	//------------------------------------------------------------------------
	public void SetItemData( RecordOfBattleHabitatListData[] orgBuf)
	{
		// Keeps the caller's array reference, not a copy; the getters below index it without a
		// bounds check.
		pItemBuf = orgBuf;
	}

	//------------------------------------------------------------------------
	/*!
		@brief	バッグアイテムデータの取得
		@param	[in]	index	バッグアイテムのindex
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleHabitatListData GetBagItemData( int index)
	{
		return pItemBuf[index];
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	パーティアイテムデータの取得
		@param	[in]	index	パーティアイテムのindex
	*/
	//------------------------------------------------------------------------
	public object GetPersonItemData( int index)
	{
		return pItemBuf[index];
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	データのコピー
		@param	[out]	orginalDat	コピー先
		@param	[in]	getDat		コピー元取得関数
		@param	[in]	getDatIndex	コピー元のindex
		@param	[in]	currentIndex	セットするUI側のindex
		@retval	true		成功
		@retval	false		失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetListDataOne(ListDataOne orginalDat , GetSourceData getDat , int getDatIndex , int currentIndex)
	{
		bool ret = false;
		
		RecordOfBattleHabitatListData dat = orginalDat as RecordOfBattleHabitatListData;
		if ( dat != null)
		{
			RecordOfBattleHabitatListData dataone = getDat(getDatIndex) as RecordOfBattleHabitatListData;
			Debug.Assert(dataone != null);
			
			// Unlike the monster page, optValue is set to item_no here rather than copied from the
			// source's optValue.
			dat.item_no		= dataone.item_no;
			dat.itemType	= dataone.item_no;
			dat.optValue	= dataone.item_no;
			dat.optIndex	= currentIndex;
			ret = true;
		}

		return ret;
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	データのクリア
		@param	[out]	orginalDat	クリア先
		@retval	true		成功
		@retval	false		失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetListDataNone(ListDataOne orginalDat )
	{
		// Empties the slot by re-running Init and always reports success.
		orginalDat.Init();
		return true;
	}
	
	//------------------------------------------------------------------------
	/*!
		@brief	データをボタンにセット
		@param  [in]	setArea				セットするエリアクラス
		@param	[in]	listItemTag			セットするタグ
		@param	[in]	dat					リストのデータ
		@param	[in]  	dataIndex			リストのindex
		@retval	true	成功
		@retval	false	失敗
	*/
	//------------------------------------------------------------------------
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea , ListItemTag listItemTag , ListPageOne dat , int dataIndex )
	{
		// Returns false only for a null listItemTag; otherwise the row is drawn or cleared and
		// true is returned.
		bool ret = false;

		//見やすいように
		if ( listItemTag == null ) return ret;
		
		//セットするデータの取得
		RecordOfBattleHabitatListData data = null;
		if ( dat != null )
		{
			data = dat.GetData(dataIndex) as RecordOfBattleHabitatListData;
		}

		if ( data != null )
		{
			// Written only for real entries, so empty slots keep their old selection values.
			setArea.listItemsOpt[dataIndex] 	= data.item_no;
			setArea.listItemsIndex[dataIndex] 	= data.optIndex;
		}
		
		int item_no = 0;
		if ( data != null )
		{
			item_no = data.item_no;
		}

		UILabel		cost_text	= listItemTag.textList[0];
		UISprite	cost_sprite	= listItemTag.spriteList[0];
		
		//セット
		setArea.tapDecideAction	= AreaItemTAPACTIVE.TWICE;		//(ダブルタップ)

		// index番号で判断
		if ( ( data != null ) && ( data.optIndex != -1))
		{
			// プログラムと操作番号は並びが違うので変換
			cost_text.text		= string.Empty;
			// item_no indexes the conversion table directly, so it must lie within the table's
			// length. The looked-up number is added to 61000 and MSG_ID_HABITAT_HEAD. For example,
			// a table value of 5 gives message ID 61000 + 770 + 5 = 61775, whose body becomes the
			// label text.
			int ps2_num			= CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[item_no];
			cost_text.messageId	= 61000 + MSG_ID_HABITAT_HEAD + ps2_num;
			cost_text.text		= MessageManager.GetCommonMsgBody( cost_text.messageId , true );
			// The icon choice uses item_no before conversion.
			cost_sprite.spriteName	= GetMapIconName( item_no );
			cost_sprite.enabled	= true;

			setArea.ListItemEnable( dataIndex , true);
		}
		else
		{
			// 参照テキストクリア
			cost_text.text	= string.Empty;

			cost_sprite.enabled	= false;

			setArea.ListItemEnable( dataIndex , false);
		}

		ret = true;
		return ret;
	}

	// ローカル
	private string GetMapIconName( int areaNo )
	{
		bool	check = false;
		// Areas 0 through 15 and area 18 get "_iconCastle". Every other value, including
		// negatives, gets "_iconCave". For example, 15 and 18 give castle, while 16, 17 and 19
		// give cave.
		if ( ( ( areaNo >= 0 ) && ( areaNo <= 15 ) ) || ( areaNo == 18 ) ) check = true;

		string ret = check ? "_iconCastle" : "_iconCave";

		return ret;
	}
}
