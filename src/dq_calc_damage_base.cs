/*
 * Plain data records used by the battle damage code, plus the weapon item file loader and a debug
 * text buffer. The weapon file loads a count, reserved words and a version block, then that many
 * WEAPON_LIST_INFO records from the same advancing byte pointer. Each WEAPON_LIST_INFO unpacks
 * named fields from four stored 32-bit words through BitField's get and set helpers, so the bit
 * offsets in its properties are the stored layout.
 */
using System;

/// <summary>
/// Filled by btlitemdata.getItemDamageHosei. g_isEffectiveSpell tests bit against 1 &lt;&lt; magic
/// sort and, when type is RATEMUL, multiplies the effectiveness by value_f.
/// </summary>
public class ITEM_DMGHOSEI_INFO : CppClass
{
	public defbtlitem_param.WEPITEM_HOSEITYPE_ type;
	public int                value_i;
	public float              value_f;
	public uint 			  bit;
}

public struct ACTION_STATUS_NAME
{
	public ACTION_STATUS_E status_id;
	/// <summary>
	/// A 64-bit status mask paired with its display name and mark. The constructor defaults make an
	/// entry with a NULL ID, a zero mask and null strings.
	/// </summary>
	public long status;
	public string name;
	public string mark;
	public ACTION_STATUS_NAME(ACTION_STATUS_E asi=ACTION_STATUS_E.NULL , long bts=0, string nme=null, string mrk=null)
	{
		this.status_id = asi;
		this.status=bts;
		this.name=nme;
		this.mark=mrk;
	}
};

public struct ACTION_SUBSTATUS_NAME
{
	public ACTION_SUBSTATUSTYPE_E substatustype_id;
	public ACTION_SUBSTATUS_E substatus_id;
	public string name;
	public ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E sst=ACTION_SUBSTATUSTYPE_E.NULL, ACTION_SUBSTATUS_E sse=ACTION_SUBSTATUS_E.NULL, string nme=null)
	{
		this.substatustype_id = sst;
		this.substatus_id=sse;
		this.name=nme;
	}
}

/*********************ビットデータ**********************/
public struct SET_STATUS_FLAGS
{
	public long on;
	public long off;
	public long mask;
	public long condition;
	
	/// <summary>
	/// on, off, mask and condition take the four arguments in that order, and each defaults to 0
	/// when left out.
	/// </summary>
	public SET_STATUS_FLAGS(long p0=0,long p1=0,long p2=0,long p3=0)
	{
		on = p0;
		off = p1;
		mask = p2;
		condition = p3;
	}
}

/**
 * @brief	武器アイテムデータクラス
 */
/*********************ビットデータ**********************/
public class WEAPON_ITEM_FILEBIN : CppClass
{
    /// <summary>
    /// Read first; it sets how many weapon records the list is built for.
    /// </summary>
    public int	num;
    public CVersionInfo	Version;
    public ClassList<WEAPON_LIST_INFO> data = null;
    /// <summary>
    /// Receives the three 32-bit words stored between num and the version block.
    /// </summary>
    public int[] dmy = new int[3];
    
    public WEAPON_ITEM_FILEBIN() {
        
    }

    public void Load(ref BytePtr rawData) {
        // The read order of count, reserved words, version and records is the file layout.
        // Reordering it would misread every record.
        this.num = rawData.GetInt32();
        rawData.GetInt32Array(this.dmy);
        this.Version = new CVersionInfo();
        this.Version.Load(ref rawData);
        // The list is built from num, and the loop loads each of its elements in turn from the
        // same pointer, so records are read back to back.
        this.data = new ClassList<WEAPON_LIST_INFO>( this.num,true );
        for(int i=0; i<this.data.Count; i++)
            this.data[i].Load(ref rawData);
    }
}


public class WEAPON_LIST_INFO : BitField
{
    // 配列
    const int SPELL_DEFFECE_NUM = 4;   // WEAPON_LIST_INFO.p4直下の配列数
    /// <summary>
    /// Four stored words. The properties below unpack fixed bit ranges with GetBitValue(word,
    /// offset, width) and write them back with SetBitValue, leaving the other bits of the word as
    /// they are.
    /// </summary>
    private ulong[] 	param = new ulong[SPELL_DEFFECE_NUM];///<-+ パラメータ内容
    public int[] chg_spell_defence = new int[SPELL_DEFFECE_NUM];

// メンバ更新用メソッド{[

/*-----------------------------BIT_PARAM_0---------------------------*/
// ダメージ補正
	public int hosei_type{
		// Word 0 holds hosei_type in bits 0 to 2 (values 0 to 7) and hosei_val in bits 3 to 11 (0
		// to 511). Small 2-bit and 1-bit fields follow up to bit 21, with padding through bit 31.
		get{return GetBitValue( param[0],  0,  3);}
		set{        param[0]=SetBitValue(param[0],  0,  3,value);}
	}
	public int hosei_val{
		get{return GetBitValue( param[0],  3,  9);}
		set{        param[0]=SetBitValue(param[0],  3,  9,value);}
	}

// ダメージ反射
	public int dm_return{
		get{return GetBitValue( param[0], 12,  2);}
		set{        param[0]=SetBitValue(param[0], 12,  2,value);}
	}
	
// ラウンド終了時HP増減
	public int round_fin_hp_add{
		get{return GetBitValue( param[0], 14,  1);}
		set{        param[0]=SetBitValue(param[0], 14,  1,value);}
	}

// 完全魔法カウンター
	public int mahokanta{
		get{return GetBitValue( param[0], 15,  1);}
		set{        param[0]=SetBitValue(param[0], 15,  1,value);}
	}

// みかわし率補正
	public int mikawashi{
		get{return GetBitValue( param[0], 16,  2);}
		set{        param[0]=SetBitValue(param[0], 16,  2,value);}
	}

// 魔法陣
	public int mahokite{
		get{return GetBitValue( param[0], 18,  2);}
		set{        param[0]=SetBitValue(param[0], 18,  2,value);}
	}

// 蜃気楼
	public int mitoreru{
		get{return GetBitValue( param[0], 20,  2);}
		set{        param[0]=SetBitValue(param[0], 20,  2,value);}
	}

// パディング
	public int bit_padding1{
		get{return GetBitValue( param[0], 22, 10);}
		set{        param[0]=SetBitValue(param[0], 22, 10,value);}
	}



/*-----------------------------BIT_PARAM_1---------------------------*/
// ダメージ補正（属性）
	public int damage_bit{
		// damage_bit takes the low 25 bits of word 1, so it holds values up to 33,554,431. Padding
		// fills bits 25 to 31.
		get{return GetBitValue( param[1],  0, 25);}
		set{        param[1]=SetBitValue(param[1],  0, 25,value);}
	}

// パディング
	public int bit_padding2{
		get{return GetBitValue( param[1], 25,  7);}
		set{        param[1]=SetBitValue(param[1], 25,  7,value);}
	}

/*-----------------------------BIT_PARAM_2---------------------------*/
// 避けて反撃
	public int miss{
		// Word 2 packs single-bit switches and small 2-bit or 3-bit levels from bit 0 to bit 22.
		// For example, fukusuukai sits in bits 11 and 12 and ranges from 0 to 3.
		get{return GetBitValue( param[2],  0,  1);}
		set{        param[2]=SetBitValue(param[2],  0,  1,value);}
	}
// 無知の吐息（ためフィールド変更）
	public int muchi{
		get{return GetBitValue( param[2],  1,  3);}
		set{        param[2]=SetBitValue(param[2],  1,  3,value);}
	}

// ダメージ量
	public int dm_ryou{
		get{return GetBitValue( param[2],  4,  3);}
		set{        param[2]=SetBitValue(param[2],  4,  3,value);}
	}
// ダメージ固定
	public int dm_fix{
		get{return GetBitValue( param[2],  7,  2);}
		set{        param[2]=SetBitValue(param[2],  7,  2,value);}
	}
// 即死
	public int sokushi{
		get{return GetBitValue( param[2],  9,  2);}
		set{        param[2]=SetBitValue(param[2],  9,  2,value);}
	}
// 複数回攻撃
	public int fukusuukai{
		get{return GetBitValue( param[2], 11,  2);}
		set{        param[2]=SetBitValue(param[2], 11,  2,value);}
	}
// HP回復
	public int hp_kaifuku{
		get{return GetBitValue( param[2], 13,  2);}
		set{        param[2]=SetBitValue(param[2], 13,  2,value);}
	}
// MP回復
	public int mp_kaifuku{
		get{return GetBitValue( param[2], 15,  2);}
		set{        param[2]=SetBitValue(param[2], 15,  2,value);}
	}
// 会心確率変更
	public int kaishin_up{
		get{return GetBitValue( param[2], 17,  1);}
		set{        param[2]=SetBitValue(param[2], 17,  1,value);}
	}
// こだま
	public int yamabiko{
		get{return GetBitValue( param[2], 18,  1);}
		set{        param[2]=SetBitValue(param[2], 18,  1,value);}
	}
// 命中率にMPが影響
	public int mp_use{
		get{return GetBitValue( param[2], 19,  1);}
		set{        param[2]=SetBitValue(param[2], 19,  1,value);}
	}
// おまけ
	public int omake{
		get{return GetBitValue( param[2], 20,  2);}
		set{        param[2]=SetBitValue(param[2], 20,  2,value);}
	}
	public int saseru{
		get{return GetBitValue( param[2], 22,  1);}
		set{        param[2]=SetBitValue(param[2], 22,  1,value);}
	}


// パディング
	public int bit_padding3{
		get{return GetBitValue( param[2], 23,  9);}
		set{        param[2]=SetBitValue(param[2], 23,  9,value);}
	}

/*-----------------------------BIT_PARAM_3---------------------------*/
// ターンスキップ率
	public int skipturn_rate{
		// Word 3 holds two 8-bit values of 0 to 255 each: skipturn_rate in bits 0 to 7 and
		// skipturn_effect in bits 8 to 15.
		get{return GetBitValue( param[3],  0,  8);}
		set{        param[3]=SetBitValue(param[3],  0,  8,value);}
	}
// ターンスキップ効果
	public int skipturn_effect{
		get{return GetBitValue( param[3],  8,  8);}
		set{        param[3]=SetBitValue(param[3],  8,  8,value);}
	}

// パディング
	public int bit_padding4{
		get{return GetBitValue( param[3], 16, 16);}
		set{        param[3]=SetBitValue(param[3], 16, 16,value);}
	}


/*-----------------------------------------------------------*/
// メンバ更新用メソッド}]
    public void Load(ref BytePtr rawData) {
        for (int i = 0; i < param.Length; i++) {
            // Each word is read as a signed 32-bit integer and cast to ulong. A word with bit 31
            // set also gets its upper 32 bits set, which lie outside every field range above. Four
            // chg_spell_defence integers follow, making 32 bytes per record.
            this.param[i] = (ulong)rawData.GetInt32();
        }
        rawData.GetInt32Array(chg_spell_defence);
    }

}


public class ITEM_SKIPTURN_INFO
{
	public float			rate;
	public int				action_subeffect_id;
}
public class CALL_UNIT_INFO : CppClass
{
	public int						unit_id;
	public GROUP_ID					group_id;
	public int						num;
	public bool						deny_to_call_to_free_group;
	public bool						deny_to_call_to_used_group;
	public int						result_num;
	public BTL_CHARA_INFO[]			call_chara;

	/// <summary>
	/// result_num and call_chara are optional and default to 0 and null when left out.
	/// </summary>
	public CALL_UNIT_INFO(int u_id, GROUP_ID g_id, int n, bool dfg, bool dug, int rst = 0, BTL_CHARA_INFO[] ccl = null)
	{
		unit_id						= u_id;
		group_id					= g_id;
		num							= n;
		deny_to_call_to_free_group	= dfg;
		deny_to_call_to_used_group	= dug;
		result_num					= rst;
		call_chara					= ccl;
	}
};

/**
 * @brief デバック用文字列ストッククラス
 */
public class BattleDebugString
{
	String mOutStr;

	public BattleDebugString()
	{
		this.mOutStr = String.Empty;
	}

	public void Add(string str)
	{
		// Each Add appends to one growing string. Print logs it all at once without clearing, so
		// Clear must be called to start a new batch.
		this.mOutStr+= str;
	}

	public void Print()
	{
		BattleDebug.Log(this.mOutStr);
	}

	public void Clear()
	{
		this.mOutStr = String.Empty;
	}
};
