///////////////////////////////////////////////////////////////////////////////
//		defbtlaction_param.h
//		モンスターAI用アクションパラメータ参照ヘッダ
///////////////////////////////////////////////////////////////////////////////
public static class dq_action_data
{
    /*WORK パラメータ*/
    public const int ACT_SPELL_DEFENCE_C	= 4;				///<呪文防御パラメータのオート昇格に使う定数
    /// <summary>
    /// AI tame level cap. g_isEffectiveSpell halves a spell's effectiveness when the defender's
    /// tame level is at or above this value, so 4 and any higher level count the same there.
    /// </summary>
    public const int ACT_TAME_LEVEL_MAX		= 4;				///<AI上の最大ためレベル
    /// <summary>
    /// This is a separate, far higher cap for automatic tame. It is kept apart from
    /// ACT_TAME_LEVEL_MAX, so code that compares against one cap is unaffected by the other.
    /// </summary>
    public const int ACT_TAME_LEVEL_MAX_2	= 32766;	///<AI上のオートためでの最大ためレベル
    /// <summary>
    /// The ACTION_TAMEBIT values are bits 0 and 1 of one enemy DB field. They combine with bitwise
    /// OR and are tested one at a time with AND.
    /// </summary>
    public const int ACTION_TAMEBIT_TENSIONOFF	= (1 << 0);	///<敵DB0 : ためレベルを維持する
    public const int ACTION_TAMEBIT_DMGCALC		= (1 << 1);	///<敵DB0 : 最終ダメージにダメージ補正をかける。

/*----------------------------------------
	ヘッダアクション DB EFFECT_WORK情報
  ----------------------------------------*/
    public const uint EFFECT_ACTION_KNOCK		= 1u;			///<ノック
    /// <summary>
    /// EFFECT_ACTION (bits 0 to 15), EFFECT_PARAM (16 to 18), EFFECT_WEAPON (19 to 27) and
    /// EFFECT_FLAGS (28 and 29) share one 32-bit mask with no overlap, so any mix fits in one uint.
    /// The damage code tests members of it against an action's effect_flags. KNOCK is 1 and MAHOTON
    /// is 2, which are the same as 1 &lt;&lt; 0 and 1 &lt;&lt; 1.
    /// </summary>
    public const uint EFFECT_ACTION_MAHOTON		= 2u;			///<マホトーン
    public const uint EFFECT_ACTION_ODORIFUUJI	= (1 << 2);	///<踊り封じ
    public const uint EFFECT_ACTION_FUBAHA		= (1 << 3);	///<ふぶぱ
    public const uint EFFECT_ACTION_MANUSA		= (1 << 4);	///<まぬさ
    public const uint EFFECT_ACTION_GUARD		= (1 << 5);	///<かばう
    /// <summary>
    /// g_isSuccessStepOut only rolls a dodge when the attacking action's effect_flags carry this
    /// bit. Without it the dodge check returns false before the defender is looked at.
    /// </summary>
    public const uint EFFECT_ACTION_MIKAWASHI	= (1 << 6);	///<みかわし
    public const uint EFFECT_ACTION_DUMMY_1		= (1 << 7);	///<ダミー
    public const uint EFFECT_ACTION_BIKILT		= (1 << 8);	///<ビギルト
    public const uint EFFECT_ACTION_CRITICAL_HIT		= (1 << 9);		///<クリティカルヒット
    public const uint EFFECT_ACTION_CONCENTRATED_ATTACK	= (1 << 10);	///<心をつくしたこうげき
    public const uint EFFECT_ACTION_FIRE_SHIELD			= (1 << 11);	///<火炎のシールド
    public const uint EFFECT_ACTION_MAHOKANTA			= (1 << 12);	///<魔法完全反射
    public const uint EFFECT_ACTION_CONFUSION			= (1 << 13);	///<こんらんのあなをつくる
    public const uint EFFECT_ACTION_TOKUSYU				= (1 << 14);	///<特殊アクション
    public const uint EFFECT_ACTION_ICE_SHIELD			= (1 << 15);	///<氷結のシールド

/*----------------------------------------
	ヘッダアクション DB EFFECT_PARAM情報
  ----------------------------------------*/
    public const uint EFFECT_PARAM_WISDOM		= (1 << 16);	///<賢さ強化
    public const uint EFFECT_PARAM_LUCK			= (1 << 17);	///<会心率強化
    public const uint EFFECT_PARAM_CHARISMA		= (1 << 18);	///<カリスマ強化

/*----------------------------------------
	ヘッダアクション DB WEAPON情報
  ----------------------------------------*/
    public const uint EFFECT_WEAPON_A		= (1 << 19);	///<剣装備
    /// <summary>
    /// Weapon bits run from 19 to 27, one per weapon kind. The first of them, EFFECT_WEAPON_A, is
    /// the one g_isMissItem tests on the action's effect_flags before rolling each equipped item's
    /// miss rate.
    /// </summary>
    public const uint EFFECT_WEAPON_B		= (1 << 20);	///<斧装備
    public const uint EFFECT_WEAPON_C		= (1 << 21);	///<槍装備
    public const uint EFFECT_WEAPON_D		= (1 << 22);	///<爪装備
    public const uint EFFECT_WEAPON_E		= (1 << 23);	///<鞭装備
    public const uint EFFECT_WEAPON_F		= (1 << 24);	///<杖装備
    public const uint EFFECT_WEAPON_G		= (1 << 25);	///<扇装備
    public const uint EFFECT_WEAPON_H		= (1 << 26);	///<棒装備
    public const uint EFFECT_WEAPON_I		= (1 << 27);	///<ヌンチャク装備

/*----------------------------------------
	ヘッダアクション DB FLAGS情報
  ----------------------------------------*/
    public const uint EFFECT_FLAGS_DMG_DIFFUSE		= (1 << 28);		///<ダメージ拡散
    public const uint EFFECT_FLAGS_ALL_OF_ROUND		= (1 << 29);		///<周りからのダメージをすべて受ける
    /// <summary>
    /// int.MaxValue sets bits 0 through 30, so it overlaps every flag above. Testing a mask against
    /// it matches any set flag from bit 0 to bit 29.
    /// </summary>
    public const uint EFFECT_FLAGS_FORCE_INT		= int.MaxValue;	///<intサイズ確保

/*----------------------------------------
		ヘッダアクション DB MISC_WORK情報
      ----------------------------------------*/
    public const uint MISC_AI                 = (1 << 0);    ///<敵専用アクション
    /// <summary>
    /// MISC values reuse bit numbers 0 to 5, which EFFECT_ACTION values already take. They belong
    /// in their own field and cannot be mixed into effect_flags without colliding. The MISC_WORK
    /// bits 0 and 1 and the MISC_BIT bits 2 to 5 do not overlap each other.
    /// </summary>
    public const uint MISC_DROP_ITEM          = (1 << 1);    ///<ドロップアイテムあり
/*----------------------------------------
	ヘッダアクション DB MISC_BIT情報
  ----------------------------------------*/
    public const uint MISC_TRIPLE_ACTION      = (1 << 2);///<3行動表示を優先する
    public const uint MISC_EFFECTIVE_DEAD     = (1 << 3);///<死んでいても有効

    /// <summary>
    /// Bits 4 and 5 are independent: an action may carry either encounter-message bit, both or
    /// neither.
    /// </summary>
    public const uint MISC_MESSAGE_FOR_ALL_TARGET = (1 << 4);///<全員にエンカウントメッセージを送るアクション
    public const uint MISC_MESSAGE_FOR_ALL_ACTOR  = (1 << 5);///<エンカウントメッセージを送れるアクション

/*----------------------------------------
	ヘッダアクション DB MISC_BIT情報
  ----------------------------------------*/
    public const uint MISC_FLAGS_FORCE_INT  = int.MaxValue;///<intサイズ確保
};

/*
 * @brief アクションDBヘッダー構造体
 */
public struct ACTION_DATA_HEADER
{
    /// <summary>
    /// Byte length of the file identifier that Load reads into szFileType right after the version
    /// block.
    /// </summary>
    public const int FILE_TYPE_LEN = 16;
    /// <summary>
    /// Trailing bytes that Load skips after the last offset, so rawData ends past the whole header.
    /// </summary>
    public const int PUDDING_LEN = 8;
    
    /// <summary>
    /// Read first. Its size is whatever CVersionInfo.Load consumes, so every later field's position
    /// depends on it.
    /// </summary>
    public CVersionInfo VersionInfo;///<ブロック共通ヘッダ
    public string szFileType;///<ファイル識別子
    public int action_num;///<アクション総数
    public int action_offset;///<アクションパラメータテーブル参照オフセット
    public int table_num;			///< アクションテーブル数
    public int table_offset; ///<アクションテーブルオフセット
    public int damage_num; ///<ダメージパラメータ数
    public int damage_offset; ///<ダメージパラメータオフセット
    public int effect_num; ///<エフェクト数
    public int effect_offset; ///<エフェクトオフセット
    public int subeffect_num; ///<サブエフェクト数
    public int subeffect_offset; ///<サブエフェクトオフセット
    public int status_num; ///<ステータス数
    public int status_offset; ///<ステータスオフセット
    public int substatus_num; ///<サブステータス数
    public int substatus_offset; ///<サブステータスオフセット

    /// Load
    public void Load(ref BytePtr rawData) {
        // rawData is passed by ref and advanced by each read, so the caller's pointer ends just
        // past the header. The read order below is the file layout, and reordering it shifts every
        // later field.
        VersionInfo = new CVersionInfo();
        VersionInfo.Load(ref rawData);

        szFileType = rawData.GetString(FILE_TYPE_LEN, false);

        // Seven count/offset pairs follow as 32-bit integers, 56 bytes in all. Together with the
        // 16-byte identifier and the 8 padding bytes, the header takes 80 bytes beyond the version
        // block.
        action_num = rawData.GetInt32();
        action_offset = rawData.GetInt32();

        table_num = rawData.GetInt32();
        table_offset = rawData.GetInt32();

        damage_num = rawData.GetInt32();
        damage_offset = rawData.GetInt32();
        effect_num = rawData.GetInt32();
        effect_offset = rawData.GetInt32();
        subeffect_num = rawData.GetInt32();
        subeffect_offset = rawData.GetInt32();
        status_num = rawData.GetInt32();
        status_offset = rawData.GetInt32();
        substatus_num = rawData.GetInt32();
        substatus_offset = rawData.GetInt32();
        rawData += PUDDING_LEN;
    }
}

/**@struct	EFFECT_BIN
 * @brief	アクションヘッダに参照されるエフェクト情報
 */
public class ACTION_EFFECT : CppClass
{
    public ACTION_EFFECT_E	action_effect_id;			///<エフェクトID
    public ACTION_STATUS_E	action_status_id;			///<ステータスID

    /// コンストラクタ
    public ACTION_EFFECT() {}

    /// Load
    public void Load(ref BytePtr rawData) {
        // Each ID is stored in one byte and cast to its enum. The two skipped bytes make the
        // record four bytes long, so the next record starts right after.
        this.action_effect_id	= (ACTION_EFFECT_E)rawData.GetUInt8();
        this.action_status_id	= (ACTION_STATUS_E)rawData.GetUInt8();
        rawData += 2;
    }
}

/**@struct	sub_effect_param_work_t
 * @brief	アクションヘッダに参照されるサブエフェクト情報
 */
public class ACTION_SUBEFFECT : CppClass
{
    public ACTION_SUBEFFECT_E action_subeffect_id; ///<サブエフェクトID
    public ACTION_EFFECT_E	action_effect_id;		///<エフェクトID
    public SUBEFFECT_TYPE	subeffect_type;		///<サブエフェクト種類
    public ACTION_SUBSTATUS_E	action_substatus_id;	///<サブステータスID

    /// コンストラクタ
    public ACTION_SUBEFFECT() {}

    /// Load
    public void Load(ref BytePtr rawData) {
        // Four one-byte IDs with no padding make each ACTION_SUBEFFECT record exactly four bytes.
        // A byte with no matching enum member is kept as is, because an enum cast does not
        // validate the value.
        action_subeffect_id = (ACTION_SUBEFFECT_E)rawData.GetUInt8();
        action_effect_id	= (ACTION_EFFECT_E)rawData.GetUInt8();
        subeffect_type		= (SUBEFFECT_TYPE)rawData.GetUInt8();
        action_substatus_id	= (ACTION_SUBSTATUS_E)rawData.GetUInt8();
    }
}

/**@struct	STATUS_BIN
 * @brief	アクションヘッダに参照されるステータスDB情報
 */
public class ACTION_STATUS : CppClass
{
    public ACTION_STATUS_E		  action_status_id;		///<ステータスID
    public ACTION_SUBSTATUSTYPE_E  action_substatustype_id;///<サブステータスタイプID
    public byte turn_count_min;	///<ステータス継続ターン数最小値
    public byte turn_count_max;	///<ステータス継続ターン数最大値
    public RECOVER_PATTERN recover_pattern_id;///<回復検定パターンID
    public byte recover_timing_id;	///<回復検定タイミングID
    /// <summary>
    /// Load fills this array in place, so its length of 4 must match the four message slots in the
    /// record.
    /// </summary>
    public ushort[] msg_no = new ushort[4];			///<ステータス付与メッセージ
    
    /// コンストラクタ
    public ACTION_STATUS() {}
    
    /// Load
    public void Load(ref BytePtr rawData) {
        // Six one-byte fields come first, in this exact order. The IDs and the recover pattern are
        // cast straight from the byte.
        this.action_status_id			= (ACTION_STATUS_E)rawData.GetByte();
        this.action_substatustype_id	= (ACTION_SUBSTATUSTYPE_E)rawData.GetByte();
        this.turn_count_min				= rawData.GetByte();
        this.turn_count_max				= rawData.GetByte();
        this.recover_pattern_id			= (RECOVER_PATTERN)rawData.GetByte();
        this.recover_timing_id			= rawData.GetByte();
        
        rawData.GetUInt16Array(this.msg_no);

        // Two bytes after the four message numbers are skipped so the pointer lands on the next
        // record.
        rawData += 2;
    }
}

/**@struct	SUBSTATUS_BIN
 * @brief	アクションヘッダに参照されるサブステータスDB情報
 */
public class ACTION_SUBSTATUS : CppClass
{
    public ACTION_SUBSTATUS_E		  action_substatus_id;	///<サブステータスID
    public ACTION_SUBSTATUSTYPE_E	  action_substatustype_id;///<サブステータスタイプID
    public byte priority;		///<サブステータスタイプ内優先度
    public byte turn_count_min;	///<ステータス継続ターン数最小値
    public byte turn_count_max;	///<ステータス継続ターン数最大値
    /// <summary>
    /// Load fills this array in place, so its length of 2 must match the two message slots in the
    /// record.
    /// </summary>
    public ushort[] msg_no = new ushort[2];			///<サブステータス付与メッセージ
    
    /// コンストラクタ
    public ACTION_SUBSTATUS() {}
    
    /// Load
    public void Load(ref BytePtr rawData) {
        this.action_substatus_id		= (ACTION_SUBSTATUS_E)rawData.GetByte();
        this.action_substatustype_id	= (ACTION_SUBSTATUSTYPE_E)rawData.GetByte();
        this.priority					= rawData.GetByte();
        this.turn_count_min				= rawData.GetByte();
        this.turn_count_max				= rawData.GetByte();
        // One byte is skipped after the five single-byte fields, so the message numbers start six
        // bytes into the record.
        rawData += 1;

        rawData.GetUInt16Array(this.msg_no);

        // Two more bytes after the messages end the record.
        rawData += 2;
    }
}
