
/// <summary>
/// Loads the battle monster table from a binary file and answers lookups on it. Load reads a
/// header, then seeks to the header's record and action-table offsets and fills fixed-layout
/// BTL_MONSTER_PARAM and BATTLE_TABLE arrays, after which names are blanked and refilled by
/// dq_battle.LoadMonsterName. The header, record array and action table are shared state set only
/// by Load, so queries need a successful Load first. Most lookups are linear scans over monster_num
/// records keyed by unique_id, monsterId or book_id. BTL_MONSTER_PARAM mirrors one record, and its
/// Load reads the fields in file order.
/// </summary>
public class CMonsterParam : CppClass
{
	/// <summary>
	/// Stays null until a file loads; GetMonsterParam and GetMonsterParamByMonsterId test it to
	/// return null instead of scanning.
	/// </summary>
	private BTL_MONSTER_PARAM_HEADER		m_pMonsterParamHeader;
	private BTL_MONSTER_PARAM[]				m_pMonsterParam;
	/// <summary>
	/// Filled from the header's table_offset with table_num entries; GetMonsterActionTable hands
	/// out only the first one.
	/// </summary>
	private BATTLE_TABLE[]					m_pMonsterActionTable;		//アクションテーブル

	public CMonsterParam()
	{
		Init ();
	}

	public void Init()
	{
	}

	public void Load(BytePtr read_buff)
	{
		int ret = 0;

		// On a failed load nothing is assigned, so all three fields stay null; ret receives the
		// loaded size.
		if( @file.LoadFileLocal("btl_monster_param_10.bin", ref read_buff, out ret) ) {
			// The loaded size must stay below 98304 bytes, or the assertion fires with this
			// message.
			Debug.AssertMsg( 98304 > ret, "\n\n\n\nMONSTER_PARAM.bin SIZEOVER!!!!\n\n\n\n" );

			BytePtr file_buffer = read_buff;

			// Remembers where the file starts, because the header offsets below are relative to it
			// and not to the current read position.
			int		buffer_head = file_buffer.pos;

			//まず頭出し
			m_pMonsterParamHeader = new BTL_MONSTER_PARAM_HEADER();
			m_pMonsterParamHeader.Load(ref file_buffer );

			// Seeks rather than reads on, so any bytes between the header and the records are
			// skipped. For example, with the file at position 0 and monster_param_offset 64,
			// reading starts at byte 64.
			file_buffer.pos = buffer_head + m_pMonsterParamHeader.monster_param_offset;
			//モンスターパラメータのfill
			m_pMonsterParam = mg_memory.NEW_TABLE< BTL_MONSTER_PARAM >( null, m_pMonsterParamHeader.monster_num );
			// Each Load advances file_buffer by one fixed-size record, so records must lie back to
			// back from the offset.
			for( int i = 0; i < m_pMonsterParam.Length; ++i ) {
				m_pMonsterParam[i].Load( ref file_buffer );
			}

			file_buffer.pos = buffer_head + m_pMonsterParamHeader.table_offset;
			//モンスターアクションテーブルのfill
			m_pMonsterActionTable = mg_memory.NEW_TABLE<BATTLE_TABLE>( null, m_pMonsterParamHeader.table_num );
			for( int i = 0; i < m_pMonsterActionTable.Length; ++i ) {
				m_pMonsterActionTable[i].Load( ref file_buffer );
			}

            // タイ語の製品移行時に名称データのポインタがズレてしまうので、
            // ここで初期化してから名称を読み込みます。
            for (int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
            {
                m_pMonsterParam[i].name = string.Empty;
            }

			// The call reads the current file_buffer position, which is now just past the action
			// table.
			dq_battle.LoadMonsterName( file_buffer, true, false, null );

            for (int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
            {
                // Any record whose name the call left empty gets a visible placeholder, so later
                // code never sees an empty name.
                if (m_pMonsterParam[i].name == string.Empty)
                {
                    m_pMonsterParam[i].name = "(Deleted)";
                }
            }
		}
	
		return ;
	}
	
	//ユニークIDからモンスターのパラメータを取得する
	public BTL_MONSTER_PARAM GetMonsterParam(int unique_id)
	{
		if( m_pMonsterParamHeader == null ) {
			return null;
		}
		
		for(int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
		{
			if(unique_id == m_pMonsterParam[i].unique_id)
				return m_pMonsterParam[i];
		}

        // Misses are logged only for IDs below 1000; larger IDs return null silently.
        if (unique_id < 1000)
        {
            BattleDebug.Log("モンスターパラメータの取得に失敗しました。ID : " + unique_id + "\n");
        }
		return null;
	}

    //モンスターIDからモンスターのパラメータを取得する
    public BTL_MONSTER_PARAM GetMonsterParamByMonsterId(int monster_id)
    {
        if (m_pMonsterParamHeader == null)
        {
            return null;
        }
        
        // Returns the first record in file order whose monsterId matches; later duplicates are
        // never reached.
        for (int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
        {
            if (monster_id == m_pMonsterParam[i].monsterId)
                return m_pMonsterParam[i];
        }
        
        return null;
    }

    // 指定された配列ID のモンスター
    public BTL_MONSTER_PARAM GetArrayData(int index)
    {
        // The bounds come from the header count, so index 0 up to monster_num - 1 is valid and
        // anything else gives null.
        if ((index < 0) || (index >= m_pMonsterParamHeader.monster_num))
        {
            return null;
        }

        return m_pMonsterParam[index];
    }
	
	//モンスターアクションテーブルのポインタを取得する
	public BATTLE_TABLE GetMonsterActionTable()
	{
		return m_pMonsterActionTable[0];
	}
	
	//ドラ辞書で何％になったかを見るために、総モンスター数を取得する
	public int GetMonsterNum()
	{
		return m_pMonsterParamHeader.monster_num;
	}
	//ドラ辞書の情報を取得する
	public BTL_MONSTER_PARAM GetMonsterParamForBook( int book_id )
	{
		// Picks, among all records sharing book_id, the one with the smallest unique_id. For
		// example, book_id 5 on records with unique_id 12 then 7 returns the record with 7; no
		// match returns null.
		BTL_MONSTER_PARAM result = null;

		for( int i = 0; i < m_pMonsterParamHeader.monster_num; ++i ) {
			BTL_MONSTER_PARAM param = m_pMonsterParam [ i ];

			if( param.book_id == book_id ) {
				if( !result ) {
					result = param;
				}
				else {
					if( result.unique_id > param.unique_id ) {
						result = param;
					}
				}
			}
		}
		return result;
	}
	
	//MonsterIDをUnitIDに変換する
	public int MonsterIDtoUnitID(int monster_id)
	{
		for(int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
		{
			if(monster_id == m_pMonsterParam[i].monsterId)
			{ 
				return m_pMonsterParam[i].unique_id;
			}
		}
		// -1 signals no record with that monsterId.
		return -1;
	}

	//UnitIDをBookIDに変換
	public int UnitIDtoBookID(int unit_id)
	{
		for(int i = 0; i < m_pMonsterParamHeader.monster_num; ++i)
		{
			if(unit_id == m_pMonsterParam[i].unique_id)
			{
				return m_pMonsterParam[i].book_id;
			}
		}
		// 0 is returned when no record has that unique_id, so callers cannot tell a miss from a
		// real book_id of 0.
		return 0;
	}

	public int UnitIDtoMonsterID(int unit_id)
	{
		// Unlike the other converters, this one checks the array itself and scans its actual
		// Length.
		if( m_pMonsterParam == null ) {
			return -1;
		}

		for( int i = 0; i < m_pMonsterParam.Length; i++ ) {
			BTL_MONSTER_PARAM param = m_pMonsterParam[ i ];

			if( param.unique_id == unit_id ) {
				return param.monsterId;
			}
		}
		return -1;
	}

    /// <summary>
    /// 付与したい耐性が、指定されたモンスターに付与されているか確認する
    /// </summary>
    /// <param name="unit_id">チェックするモンスターのユニットID</param>
    /// <param name="action_id">チェックするモンスターの付与したい耐性ID</param>
    /// <returns>付与有無</returns>
    public bool checkMonsterHasAction(int unit_id, int action_id)
    {
        // Looks the monster up through the shared battle-data instance, not through this object's
        // own table.
        BTL_MONSTER_PARAM param = dq_battle_data.btlMonsterParam.GetMonsterParam(unit_id);
        if (!param)
        {
            return false;
        }
        
        // Scans all six slots of aAction; a match in any slot counts.
        for (int i = 0; i < 6; i++)
        {
            if (param.aAction[i] == action_id)
            {
                return true;
            }
        }

        // 一致する耐性がなかった場合は、
        // 指定耐性の付与がないことがわかる
        return false;
    }

	public CVersionInfo GetVersionInfo() {
		return m_pMonsterParamHeader.VersionInfo;
	}
}

/*--------------------------------------------------------------*/
/*	モンスター情報												*/
/*--------------------------------------------------------------*/

public class BTL_MONSTER_PARAM : CppClass {

	/// <summary>
	/// Byte width of the fixed name field read at the start of each record.
	/// </summary>
	public const int NAME_STR_LEN = 32;

	public string name;                 //!< モンスター名パス
	public ushort monsterId;            //!< モンスターID
	public byte book_series_id;         //!< シリーズID
	/// <summary>
	/// The dammy and zeroPadding arrays exist only to be filled while reading, so their lengths
	/// decide how many bytes are skipped.
	/// </summary>
	public byte[] dammy1 = new byte[1];
	public ushort series;       	    //!< 種族
	public byte level;                  //!< モンスターのレベル
	public byte[] dammy2 = new byte[1];
	public ushort book_id;              //!< ドラ辞書管理ID
	public byte[] dammy3 = new byte[2];
	public int maxHP;                   //!< HPマックス
	public int maxMP;                   //!< MPマックス
	public int agility;                 //!< すばやさ
	public int power;                   //!< 攻撃
	public int defence;                 //!< 防御
	public int exp;                     //!< 経験値
	public int gold;                    //!< ゴールド
	public ushort[] aItem = new ushort[2];                   //!< アイテムを所持していたら
	public byte[] aItemProbability = new byte[2];            //!< アイテム取得確率
	public byte absolutelyOmiyage;      //!< 必ず貰える場合かどうか
	public byte[] aSpellDefence = new byte[7];       //!< 呪文に対する行動パターン
    public byte aTensionDefence;        //!< 連続行動に対する耐性
	public byte initStatus;             //!< 最初から付いている状態異常
	public byte initStatusRate;         //!< 状態異常付着確率[1/256]
	public byte[] zeroPadding1 = new byte[7];
	public byte intelligence;           //!< 行動パターン生成に使われる知性
	public byte pattern;                //!< 行動パターン
	public ushort[] aAction = new ushort[6];              //!< 持っている耐性リスト
	/// <summary>
	/// Several fields are one byte wide, so the rates marked [1/256] range from 0 to 255.
	/// </summary>
	public byte[] aGroup = new byte[6];	                   //!< 起動。戦闘開始時に使われる(0は単体80%, 1は複数80%,0と1が20%ずつ)
	public byte[] dammy4 = new byte[1];
	public byte tripleAction;			//!< 3回行動となる確率[1/256]
	public byte concentratedAttack;		//!< 集中攻撃となる確率[1/256]
	public byte recovery;               //!< MP回復値
	public byte mikawashi;              //!< 身代わり率
	public byte frighten;               //!< ビビり率
	public ushort unique_id;            //!< ユニークID(私達が引きたい子に振るID)
	public byte[] zeroPadding2 = new byte[4];

    public BTL_MONSTER_PARAM ()
    {

	}

	/// <summary>
	/// Reads one record sequentially; changing the order, or any array length, shifts every later
	/// field.
	/// </summary>
	public void Load(ref BytePtr rawData) {
		name				= rawData.GetString( NAME_STR_LEN, false );
		monsterId			= rawData.GetUInt16();
		book_series_id		= rawData.GetByte();
		rawData.GetByteArray( dammy1 );
		series				= rawData.GetUInt16();
		level				= rawData.GetByte();
		rawData.GetByteArray( dammy2 );
		book_id				= rawData.GetUInt16();
		rawData.GetByteArray( dammy3 );
		maxHP				= rawData.GetInt32();
		maxMP				= rawData.GetInt32();
		agility				= rawData.GetInt32();
		power				= rawData.GetInt32();
		defence				= rawData.GetInt32();
		exp					= rawData.GetInt32();
		gold				= rawData.GetInt32();
		rawData.GetUInt16Array( aItem );
		rawData.GetByteArray( aItemProbability );
		absolutelyOmiyage	= rawData.GetByte();
		rawData.GetByteArray( aSpellDefence );
		aTensionDefence		= rawData.GetByte();
		initStatus			= rawData.GetByte();
		initStatusRate		= rawData.GetByte();
		rawData.GetByteArray( zeroPadding1 );
		intelligence		= rawData.GetByte();
		pattern				= rawData.GetByte();
		rawData.GetUInt16Array( aAction );
		rawData.GetByteArray( aGroup );
		tripleAction		= rawData.GetByte();
		concentratedAttack	= rawData.GetByte();
		recovery			= rawData.GetByte();
		mikawashi			= rawData.GetByte();
		frighten			= rawData.GetByte();
		// Read after frighten and before unique_id, even though the field is declared earlier; the
		// read order is what matches the file.
		rawData.GetByteArray( dammy4 );
		unique_id			= rawData.GetUInt16();
		rawData.GetByteArray( zeroPadding2 );
	}
}
