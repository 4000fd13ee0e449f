/*
 * The monster-family list page: entries, and the get/set class that copies them into page slots
 * and draws each row as a family name with a monster icon. The family is mons_dic.GetMonsterType
 * of the entry's item_no, and it selects the message ID. A row of type 13 stays blank and disabled
 * until IsKillDolmagesV2 finds a kill count above zero in the save entry for the
 * GetMonsterZukanInfo(409) record.
 */
using UnityEngine;

public class RecordOfBattleLineageListData : ListDataOne
{
	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleLineageListData()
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
	static public RecordOfBattleLineageListData Create()
	{
		RecordOfBattleLineageListData newInst = new RecordOfBattleLineageListData();

		newInst.Init();

		return newInst;
	}
}

//----------------------------------------------------------------------------
/*!
	@brief	系統リストのGetSetクラス
*/
//----------------------------------------------------------------------------
public class RecordOfBattleGetSetLineageListPage : AbstractGetSetListPage
{
	//!	系統のメッセージID
	public const int	MSG_ID_LINEAGE_HEAD	= 820;
	
	//!	系統のデータバッファ
	private RecordOfBattleLineageListData[]	pItemBuf;

	//------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleGetSetLineageListPage()
	{
		
	}

	//------------------------------------------------------------------------
	/*!
		@brief	アイテムデータのセット
		@param	[in]	orgBuf	オリジナルデータのセット先
	*/
	//------------------------------------------------------------------------
	public void SetItemData( RecordOfBattleLineageListData[] orgBuf)
	{
		// Keeps the caller's array reference, not a copy.
		pItemBuf = orgBuf;
	}

	//------------------------------------------------------------------------
	/*!
		@brief	バッグアイテムデータの取得
		@param	[in]	index	バッグアイテムのindex
	*/
	//------------------------------------------------------------------------
	public RecordOfBattleLineageListData GetBagItemData( int index)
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
		
		RecordOfBattleLineageListData dat = orginalDat as RecordOfBattleLineageListData;
		if ( dat != null)
		{
			RecordOfBattleLineageListData dataone = getDat(getDatIndex) as RecordOfBattleLineageListData;
			Debug.Assert(dataone != null);
			
			// As on the habitat page, optValue takes item_no and optIndex takes the UI position.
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
		// Returns false only for a null listItemTag; otherwise it always draws or clears the row
		// and returns true.
		bool ret = false;

		//見やすいように
		if ( listItemTag == null ) return ret;
		
		//セットするデータの取得
		RecordOfBattleLineageListData data = null;
		if ( dat != null )
		{
			data = dat.GetData(dataIndex) as RecordOfBattleLineageListData;
		}

		if ( data != null )
		{
			setArea.listItemsOpt[dataIndex] 	= data.item_no;
			setArea.listItemsIndex[dataIndex] 	= data.optIndex;
		}
		
		// With no page or entry, item_no stays 0, and such a slot is cleared and disabled below.
		int item_no = 0;
		if ( data != null )
		{
			item_no = data.item_no;
		}

		UILabel		cost_text	= listItemTag.textList[0];
		UISprite	cost_sprite	= listItemTag.spriteList[0];
		
		//セット
		setArea.tapDecideAction	= AreaItemTAPACTIVE.TWICE;		//(ダブルタップ)

		// A row with an entry is shown by default; type 13 can also hide it.
		bool	bIsDisp = ( data != null ) && ( data.optIndex != -1 );
		// 竜神王
		if ( mons_dic.GetMonsterType( item_no ) == 13 )
		{
			if ( !IsKillDolmagesV2() )
			{
				bIsDisp = false;
			}
		}
		if ( bIsDisp )
		{
			cost_text.text			= string.Empty;
			// The family type is added to 61000 and MSG_ID_LINEAGE_HEAD. For example, type 3 gives
			// message ID 61000 + 820 + 3 = 61823.
			int msg_id				= 61000 + MSG_ID_LINEAGE_HEAD + mons_dic.GetMonsterType( item_no );
			string string_msg		= MessageManager.GetCommonMsgBody( msg_id , true );
			cost_text.text			= string_msg;

			cost_sprite.spriteName	= "_iconMonster";
			cost_sprite.enabled		= true;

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

	// 竜神王を倒したか
	private bool IsKillDolmagesV2()
	{
		// Returns false when GetMonsterZukanInfo(409) gives null. Otherwise it returns true only
		// when the save entry at that record's list_id passes the CppClass test and has kill_num
		// above 0.
		bool	ret = false;
		MONC_DIC_LISTINFO	zukan = mons_dic_data.GetMonsterZukanInfo( 409 );
		if ( zukan != null )
		{
			// list_id is cast to int for the index and must lie within m_monster_data.
			SAVE_MONSTER_DATA	savemonsdat = dq_main.SaveData.BattleData.m_monster_data[zukan.list_id];
			if ( ( savemonsdat ) && ( savemonsdat.kill_num > 0 ) )
			{
				ret = true;
			}
		}
		return ret;
	}
}
