/*
 * Battle checks that decide whether a spell takes effect, whether a weapon makes an attack miss
 * and whether a defender sidesteps, plus the rate helpers they rely on. g_isEffectiveSpell starts
 * from the spell-defence effectiveness and multiplies it by matching item corrections, the
 * attacker's tame power rate, a halving for a defender at the tame cap and calcTameDefenceRate,
 * then makes one random roll. Spell-defence values are packed four to a byte as two-bit fields,
 * read by getSpelldef and written by setSpelldef. g_getLineGraph turns a stat into a rate by
 * linear interpolation over an ascending point table.
 */
using UnityEngine;

/// dq_calc
public static class dq_calc_damage
{
    /// 最大ダメージ
    public const float _maxDamage = 9999f; ///< 最大ダメージ

    /// <summary>
    /// Returns the element count. g_isSuccessStepOut uses it to pass the table length to
    /// g_getLineGraph. A null array throws NullReferenceException.
    /// </summary>
    public static int NELEMS<T>(T[] array) {
        return array.Length;
    }

    /* 特殊なダメージ補正処理 *//**@note dq_calc_damege．cppから引用
 *
 * @brief	魔法の効果を与えられるかを調べる。
 *
 * @return	有効な魔法かどうか
 */
    public static bool g_isEffectiveSpell( BTL_CHARA_INFO pAttack,BTL_CHARA_INFO	pDefence)
    {
        // The magic sort selects the spell-defence column and the item-correction bit. The magic
        // type is passed with the defence value to get_spell_effective.
        MAGIC_SORT spell_sort = pAttack.ai_params.p_action_data.magicSort;
        MAGIC_TYPE spell_type = pAttack.ai_params.p_action_data.magicType;
    
    	//専用処理
        if(spell_sort==MAGIC_SORT.NULL) {	//効果なしなら補正かける必要なし
            if(pAttack.ai_params.action_id==ACTION_LIST_E.ZAORAL) {
                if(dq_monster_ai.AIRandI(1,0)==0)	return true;
                else								return false;
            }
            
            if(pAttack.ai_params.action_id==ACTION_LIST_E.AYA_MIZUSIBUKI
            && pDefence.unit_id==1000)	return false;
            
            return true;
        }
        
    	//呪文防御力を取り出す。
        int spell_defence = pDefence.GetSpellDefence((SPELL_DEFENCE)spell_sort);
        
        // While the defender's current status has bit 20 set, B_DIGITAL spells are treated as
        // A_DIGITAL and NULL-type spells as C_DIGITAL before the lookup. Other types stay
        // unchanged.
        if((dq_monster_ai._g_getCurrentStatus(pDefence) & ((long)1<<20)) != 0)
        {
            if(spell_type==MAGIC_TYPE.B_DIGITAL)			spell_type=MAGIC_TYPE.A_DIGITAL;
            else if(spell_type==MAGIC_TYPE.NULL)	spell_type=MAGIC_TYPE.C_DIGITAL;
        }
        
    	//呪文防御力を元に有効度を取り出す。
        float	spell_Effective = btl_chrinfo.get_spell_effective( spell_type,spell_defence );
        
    	//装備品の有効度変更をかける。
    	for(EQUIP_ITEM equipSlot=EQUIP_ITEM.EQUIP_ITEM_WEAPON; equipSlot<EQUIP_ITEM.EQUIP_ITEM_MAX; equipSlot++)
    	{
    		// Slots with a negative item number are skipped. Every item whose bit for this magic
    		// sort is set and whose correction type is RATEMUL multiplies the rate, so two such
    		// items at 0.5 leave a quarter.
    		int weaponId = pDefence.GetEquipItemNo( equipSlot );
    		if( weaponId < 0 )	continue;
            // A fresh info object is made for each slot, so one item's values do not carry over to
            // the next.
            ITEM_DMGHOSEI_INFO tmpItemHoseiInfo = new ITEM_DMGHOSEI_INFO();
            btlitemdata.getItemDamageHosei(weaponId,tmpItemHoseiInfo);
    		if( (tmpItemHoseiInfo.bit & (1<<(int)spell_sort))!=0 && tmpItemHoseiInfo.type==defbtlitem_param.WEPITEM_HOSEITYPE_.WEPITEM_HOSEITYPE_RATEMUL)
    		{
    			spell_Effective*=tmpItemHoseiInfo.value_f;
    		}
    	}
        
    	//ためで呪文の命中率を上げる。
        int tameLevel = dq_monster_ai._g_getTameLevel(pAttack);
        GROUP_ABSID	absId = pAttack.IsSide();
        float	tameRate = get_TamePowerRate( absId	, tameLevel);
        spell_Effective*= tameRate;
        
        // The cap applies after the tame boost but before the defender's reductions. For example,
        // 80 × 1.5 = 120 becomes 100; a defender at the tame cap halves it to 50, and a 0.7
        // tame-defence rate leaves 35.
        if(spell_Effective>100)
        	spell_Effective = 100f;
        
    	//集中してるとききにくい
    	tameLevel = dq_monster_ai._g_getTameLevel(pDefence);
    	if(tameLevel>=dq_action_data.ACT_TAME_LEVEL_MAX) spell_Effective*=0.5f;
        
        spell_Effective*=calcTameDefenceRate(pAttack,pDefence);
        
    	//効果があるかどうか判定
        float per = 1.0f/32768f*(Conversion.rand()+0.5f);
        if(per*100>spell_Effective)
            return false;
        return true;
    }

/*----------------------------------------------------------------------------*/
/**
 * @brief			武器固有のミス率をセットして、ミスするかを検定する
 *
 * @param			pAttack			攻撃行動を行うBTL_CHARACTER_INFOのポインタ
 *
 * @return			ミスするかどうか
 */
/*----------------------------------------------------------------------------*/
    public static bool g_isMissItem(BTL_CHARA_INFO pAttack)
    {
        // Only actions with EFFECT_WEAPON_A in effect_flags roll. Each equipped item gets its own
        // draw against its miss rate, and the first draw at or below that rate makes the attack
        // miss.
        if( (pAttack.ai_params.p_action_data.effect_flags&dq_action_data.EFFECT_WEAPON_A)!=0 )
        {
            for(EQUIP_ITEM equipSlot = EQUIP_ITEM.EQUIP_ITEM_WEAPON; equipSlot<EQUIP_ITEM.EQUIP_ITEM_MAX; equipSlot++)
            {
                int weaponId = pAttack.GetEquipItemNo( equipSlot );
                if( weaponId < 0 ) continue;
                float weaponMissRate = btlitemdata.getItemMissRate( weaponId );
                if(dq_monster_ai.AIRandF(0.001f,1f) <= weaponMissRate)		return true;
            }
        }
        return false;
    }

/*----------------------------------------------------------------------------*/
/**
 * @brief			足払いの処理
 *
 * @param			pAttack			攻撃行動を行うBTL_CHARACTER_INFOのポインタ
 *
 * @return			回避に成功したか？
 */
/*----------------------------------------------------------------------------*/
    public static bool g_isSuccessStepOut(BTL_CHARA_INFO pAttack, BTL_CHARA_INFO pDefence, BATTLE_TABLE pBattleTable)
    {
        if((pAttack.ai_params.p_action_data.effect_flags&dq_action_data.EFFECT_ACTION_MIKAWASHI)==0)
            return false;

    	//回避不可能
        if(!pDefence.CanAction(/*ignore_dedicated_ai*/true,/*only_maxhp_check*/true))
            return false;
            
        // Human-group defenders try each equipped item's dodge rate first, then one agility-based
        // roll. Other groups use the per-monster rate table instead.
        if(pDefence.group_id==GROUP_ID.GROUP_ID_HUMAN)
    	{
            for(EQUIP_ITEM equipSlot = EQUIP_ITEM.EQUIP_ITEM_WEAPON; equipSlot<EQUIP_ITEM.EQUIP_ITEM_MAX; equipSlot++)
            {
                int weaponId = pDefence.GetEquipItemNo( equipSlot );
                if( weaponId < 0 ) continue;
                float rate =  btlitemdata.getItemMikawashiRate( weaponId );
                if(dq_monster_ai.AIRandF(0.001f,1f) <= rate)
                    return true;
            }
                
    		// Agility is mapped through aStepOutLineGraph and compared with a draw between 0.001
    		// and 256, so the graph's rates are on a 256 scale.
    		float Effective = g_getLineGraph( pBattleTable.aStepOutLineGraph, NELEMS(pBattleTable.aStepOutLineGraph), dq_monster_ai._g_getCurrentAgility(pDefence) );
            if(dq_monster_ai.AIRandF(0.001f,256f) <= Effective)
                return true;
            
            return false;
    	}
    	else
    	{
    		// The monster's mikawashi value indexes aStepOutRate. A rate of zero or less means the
    		// monster never dodges.
    		int rate = pBattleTable.aStepOutRate[pDefence.ai_params.p_monster_data.mikawashi];
    		if( rate <= 0 )
            	return false;

            if( dq_monster_ai.AIRandI(rate-1,0)==0 )
            	return true;
            
            return false;
    	}
    }

/*----------------------------------------------------------------------------*/
/**
 * @brief			ためによる防御側の補正率を求める。
 *
 * @param			pAttack			攻撃側
 * @param			pDefence		防御側
 *
 * @return			補正率
 */
/*----------------------------------------------------------------------------*/
    public static float calcTameDefenceRate( BTL_CHARA_INFO pAttack ,BTL_CHARA_INFO pDefence)
    {
        if(pAttack==null || pDefence==null)
    		return 1;

        float	tameRate = 1;
    	// The reduction applies only when the defender has monster data, the attacker has tame
    	// level 0 and the attacker is on the enemy side. In every other case the rate stays 1.
    	if(pDefence.ai_params.p_monster_data!=null && dq_monster_ai._g_getTameLevel(pAttack)==0 && pAttack.IsSide()==GROUP_ABSID.SIDE_ENEMY)
    	{
            float[] tameRateTable = new float[]{1,0.7f,0.4f,0.1f};
    		// aTensionDefence must be 0 to 3 to index this table. For example, 2 gives 0.4, which
    		// cuts the spell effectiveness in g_isEffectiveSpell to 40 percent.
    		tameRate = tameRateTable[pDefence.ai_params.p_monster_data.aTensionDefence];
    	}
    	return tameRate;
    }
/*----------------------------------------------------------------------------*/
/**
 * @brief			ためによる威力倍率を求める。
 *
 * @param			side		陣営
 * @param			tameNum		ためレベル
 *
 * @return			倍率
 */
/*----------------------------------------------------------------------------*/
    public static float get_TamePowerRate( GROUP_ABSID	side	, int tameNum )
    {
    	return btl_chrinfo.get_tame_power_rate(side	, tameNum);
    }


/*----------------------------------------------------------------------------*/
/**
 * @brief			複数対象攻撃のダメージ減衰率を求める。
 *
 * @param			target_no		対象の番号
 *
 * @return			減衰率
 */
/*----------------------------------------------------------------------------*/
    public static float get_MutiBActionDamageRate( int target_no )
    {
        // The first target takes full damage and later ones take less; target 2 takes 0.7. Target
        // numbers of 5 and above return 0.2, the same as the last entry.
        float[] muti_rate = new float[]{ 1f,0.8f,0.7f,0.5f,0.3f,0.2f };
        // ダメージ減衰表
        if(target_no<5)	return muti_rate[target_no];
        return 0.2f;
    }







/*----------------------------------------------------------------------------*/
/**
 * @brief			マホトーンとかに使う。
 *
 * @param			pInfo		キャラ情報
 * @param			index		呪文防御の種類
 *
 * @return			呪文防御値
 */
/*----------------------------------------------------------------------------*/
    public static int get_SpellDefence( BTL_CHARA_INFO		pInfo ,SPELL_DEFENCE	index )
    {
    	// A null character gives 0. An index outside the SPELL_DEFENCE range asserts in debug
    	// builds and falls back to P100.
    	if(pInfo==null)		return 0;
    	if(index<0 || index>=SPELL_DEFENCE.MAX) { Debug.Assert(false); index = SPELL_DEFENCE.P100;}

        // Unit IDs below 1000 read the monster's own packed table and return 0 if there is none.
        // IDs from 1000 up read row unit_id - 1000 of the first action table, so unit 1003 reads
        // row 3.
        if(pInfo.unit_id < 1000)
        {
    		BTL_MONSTER_PARAM pmdata = dq_battle.monsterAI.getMonsterDataPtr( pInfo.unit_id );
    		if( pmdata != null )
    		{
    			return dq_calc_damage.getSpelldef( pmdata.aSpellDefence,(int)index );
    		}
    		return 0;
        }
    	byte[]	tableArray_ptr	= dq_battle.monsterAI.getActionTablePtr()[0].aSpellDefence[pInfo.unit_id - 1000];
    	return dq_calc_damage.getSpelldef(tableArray_ptr,(int)index);
    }

    public static int getSpelldef( byte[] table, int sort )
    {
    	// Four two-bit values share each byte, with the lowest sort in the high bits. Sort 5 lands
    	// in byte 1 at shift (3 - 1) × 2 = 4, so the result is (table[1] >> 4) & 3, a value from 0
    	// to 3.
    	int arrNo = sort>>2;
    	int bitNo = (3 - (sort & 3)) * 2;
    	int ret =  (table[arrNo] >> bitNo) & 3;
    	return ret;
    }
    public static void setSpelldef( byte[] table, int sort,int value )
    {
    	// Uses the same byte and shift as getSpelldef. The mask clears only the two target bits
    	// before the new value is ORed in, so the other three values in the byte are kept; for
    	// sort 5 the mask keeps every bit except 4 and 5.
    	int arrNo = sort>>2;
    	int bitNo = (3 - (sort & 3)) * 2;

    	int orgDat = getSpelldef(table,sort);
    	orgDat <<= bitNo;
    	
    	int mask = 0;
    	mask |= ~(3 << (bitNo & 31));
    	
    	int orgArrDat = table[arrNo] & mask;
    	
    	table[arrNo] = (byte)(orgArrDat | ( value << bitNo ) );
    }



///______________________________________________________
//
///  配列操作ユーティリティ集
///______________________________________________________
///
//@brief  線型補完数値処理　（高速版scanvalでもあるのです）
public static float  g_getLineGraph( BATTLE_TABLE.LINE_GRAPH[] pTable, int maxPoint, int param )
{
	float	Effective = 0;
	int i;
	// The loop stops at the first point whose param exceeds the input. Below the first point the
	// first rate is used, and at or beyond the last point the last rate. Otherwise the value is
	// interpolated: with points (10, 20) and (30, 60), input 20 stops at i = 1, giving per = 0.5
	// and a result of 40.
	for(i=0; i<maxPoint; i++)
	{
		if( param<pTable[i].param ) break;
    }
	if( i==0 )
	{
    	Effective = pTable[0].rate;
	}
	else if( i==maxPoint )
	{
    	Effective = pTable[maxPoint-1].rate;
	}
	else
	{
    	float per = (float)(param-pTable[i-1].param) / (float)(pTable[i].param-pTable[i-1].param);
    	Effective = per*(pTable[i].rate - pTable[i-1].rate) + pTable[i-1].rate;
    }
	return Effective;
}
}
