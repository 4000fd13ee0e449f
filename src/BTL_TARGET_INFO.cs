// 外部公開型のためフィールド、メソッドを英語表記とする

////*-----------------------------------------------------------------------------------------*
//*	ターゲット情報
//*-----------------------------------------------------------------------------------------*
public class BTL_TARGET_INFO : CppClass
{
    //*	本体
    protected BTL_CHARA_INFO	m_pCharaInfo;
	//*-------------------------------------------------------------------------------------*
	//*	constructor
	//*-------------------------------------------------------------------------------------*
	public BTL_TARGET_INFO()
	{
		// The wrapper starts unbound. Until SetCharaInfo supplies a character, IsValidData is
		// false, so every accessor below returns its neutral fallback (0, -1, false, NONE, NULL or
		// UNKNOWN) instead of touching the character.
		m_pCharaInfo = null;
	}
    //*===================================================================
    //*	各種パラメータ取得
    //*===================================================================
    public int GetMaxHPOrg()
    {
        // Each stat getter follows one pattern: guard on the bound character, then forward to the
        // matching dq_monster_ai accessor. An unbound target therefore reads as 0 for every stat,
        // including max HP.
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getMaxHPOrg( this.m_pCharaInfo ) );
    }

    public int GetMaxMPOrg()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getMaxMPOrg( this.m_pCharaInfo ) );
    }

    public int GetNowLevel()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getLevel( this.m_pCharaInfo ) );
    }

    public int GetNowAttackPts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentPower( this.m_pCharaInfo ) );
    }

    public int GetNowDefensePts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentDefence( this.m_pCharaInfo ) );
    }

    public int GetStrengthPtsOrg()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getStrengthOrg( this.m_pCharaInfo ) );
    }

    public int GetNowStrengthPts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentStrength( this.m_pCharaInfo ) );
    }

    public int GetStaminaPtsOrg()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
         return( dq_monster_ai._g_getStaminaOrg( this.m_pCharaInfo ) );
    }

    public int GetNowStaminaPts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentStamina( this.m_pCharaInfo ) );
    }

    public int GetWisdomPtsOrg()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getWisdomOrg( this.m_pCharaInfo ) );
    }

    public int GetNowWisdomPts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentWisdom( this.m_pCharaInfo ) );
    }

    public int GetAgilityPtsOrg()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getAgilityOrg( this.m_pCharaInfo ) );
    }

    public int GetNowAgilityPts()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( dq_monster_ai._g_getCurrentAgility( this.m_pCharaInfo ) );
    }

    /// <summary>
    /// Forwards the requested spell kind unchanged to the character's own resistance lookup.
    /// Returns 0 when unbound.
    /// </summary>
    public int GetSpellDefense( SPELL_DEFENCE spell_kind )
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetSpellDefence( spell_kind ) );
    }

    public int GetTameLevel()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetTameLevel() );
    }

    public int GetEffectiveTameLevel()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetEffectiveTameLevel() );
    }

    /// <summary>
    /// This overload passes a candidate tame value through, so callers can ask what the effective
    /// level would be without changing the stored tame level.
    /// </summary>
    public int GetEffectiveTameLevel( int new_tame )
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetEffectiveTameLevel( new_tame ) );
    }

    public TENSION_LEVEL GetTensionLevel()
    {
        // NONE is the fallback for an unbound target, matching the 0 returned by GetTensionVolume
        // in the same case.
        if( ! this.IsValidData() ){ return( TENSION_LEVEL.NONE ); }
        return( this.m_pCharaInfo.GetTensionLevel() );
    }

    public TENSION_LEVEL GetTensionLevel( int tame_new )
    {
        if( ! this.IsValidData() ){ return( TENSION_LEVEL.NONE ); }
        // Forwards tame_new with a fixed second argument of -1. The no-argument overload above
        // calls the character's parameterless version instead.
        return( this.m_pCharaInfo.GetTensionLevel( tame_new, -1 ) );
    }

    public int GetTensionVolume()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetTensionVolume() );
    }

    public int GetTensionVolume( int new_tame )
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetTensionVolume( new_tame ) );
    }

    public int GetTameMax()
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetTameLevelLimit() );
    }

    //*	ガード時のアクションIDを取得
    public ACTION_LIST_E GetGuardActID()
    {
        if( ! this.IsValidData() ){ return( ACTION_LIST_E.NULL ); }
        // Reads the action id straight from the character's AI parameters rather than deriving it.
        // NULL is returned only when nothing is bound.
        return this.m_pCharaInfo.ai_params.action_id;
    }

    //*===================================================================
    //*	ステータスチェック
    //*===================================================================
    public bool CheckStatus( long status_bit )
    {
        if( ! this.IsValidData() ){ return( false ); }
        // True if any bit of status_bit is present in the current status, not all of them. For
        // example, a mask of 0x3 against a status of 0x2 yields true.
        if( ( dq_monster_ai._g_getCurrentStatus( this.m_pCharaInfo ) & status_bit ) != 0 )
        { 
            return( true );
        }
        return( false );
    }
    public bool IsDead()
    {
        // The guard comes first so that an unbound target is reported as not dead, even though
        // GetHP would return 0 for it.
        if( ! this.IsValidData() ){ return( false ); }
        int max = 0; // HPの最大値
        // Any HP below 1 counts as dead, so both 0 and negative values qualify. The max out value
        // is filled but ignored.
        if( this.GetHP( ref max ) < 1 )
        {
            return( true );
        }
        
        return( false );
    }

    //*===================================================================
    //*	装備を渡す
    //*===================================================================
    public int GetEquipItemNo( EQUIP_ITEM id )
    {
        // -1 signals no character here, unlike the 0 fallback used by most getters.
        if( ! this.IsValidData() ){ return( -1 ); }
        return( this.m_pCharaInfo.GetEquipItemNo( id ) );
    }

    // >>> Archive ： 使用されたアイテムを取得
    public int GetUseItemNo( ref int who, ref int pos )
    {
        // When unbound, who and pos are left as the caller passed them and -1 is returned.
        // Otherwise all three values come from sts_param.
        if( ! this.IsValidData() ){ return -1; }
        who = m_pCharaInfo.sts_param.use_item_who;
        pos = m_pCharaInfo.sts_param.use_item_pos;
        return m_pCharaInfo.sts_param.use_item_no;
    }

    //*===================================================================
    //*	ステータスゲット
    //*===================================================================
    public bool IsPlayerSide()
    {
        if( ! this.IsValidData() ){ return( false ); }
        // Compares the absolute side, not the group. A character can be on the PLAYER side without
        // being in the HEROES group that IsPlayer tests.
        return( this.m_pCharaInfo.IsSide() == GROUP_ABSID.PLAYER );
    }
    // >>> Archive ： パーティに存在するキャラか？
    public bool IsPlayer()
    {
        if (!this.IsValidData()) return false;
        return m_pCharaInfo.group_id == GROUP_ID.HEROES;
    }
    public bool IsMonsterSide()
    {
        // Defined purely as the negation of IsPlayerSide, so an unbound target counts as monster
        // side.
        return( ! this.IsPlayerSide() );
    }

    public bool IsStandby()
    {
        if( ! this.IsValidData() ){ return( false ); }
        return this.m_pCharaInfo.IsStandby();
    }

    public GROUP_ABSID IsSide()
    {
        // UNKNOWN is returned only for an unbound target. Otherwise the character's side is
        // returned as is.
        if( ! this.IsValidData() ){ return( GROUP_ABSID.UNKNOWN ); }
        return this.m_pCharaInfo.IsSide();
    }

    //*-------------------------------------------------------------------------------------*
    //*	データセット
    //*-------------------------------------------------------------------------------------*
    public int AddHp( int dmg, ref int add_rslt )
    {
        // add_rslt is cleared before the guard so the caller always gets a defined value, even
        // when nothing is bound.
        add_rslt	= 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        return this.m_pCharaInfo.AddHp( dmg, ref add_rslt );
    }

    public int AddMp( int dmg, ref int add_rslt )
    {
        // Same contract as AddHp: add_rslt is zeroed first and then filled by the character's
        // AddMp.
        add_rslt	= 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        return this.m_pCharaInfo.AddMp( dmg, ref add_rslt );
    }

    //*-------------------------------------------------------------------------------------*
    //*	なつき度
    //*-------------------------------------------------------------------------------------*
    public int AddTame( int add, ref int add_rslt )
    {
        add_rslt = 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        // The delta is measured by sampling the level before and after the add, so clamping inside
        // AddTameLevel shows up in add_rslt. For example, before 3 and after 5 gives add_rslt 2
        // and a return value of 5.
        int before = this.GetTameLevel(); 
        m_pCharaInfo.AddTameLevel( add, true, true );
        int after = this.GetTameLevel();
        add_rslt = after - before;
        return after;
    }

    // なつき失敗
    public int AddTameFailed( int add )
    {
        if( !this.IsValidData() ) return 0;
        // Differs from AddTame only in passing false as the second flag. It returns the resulting
        // level but reports no delta.
        m_pCharaInfo.AddTameLevel( add, false, true );
        return GetTameLevel();
    }

    public void ResetTameLevel()
    {
        if( ! this.IsValidData() ){ return; }
        m_pCharaInfo.ResetTameLevel();
    }

    //*-------------------------------------------------------------------------------------*
    //*	ステータス設定
    //*-------------------------------------------------------------------------------------*
    public void StatusOn( long status )
    {
        if( ! this.IsValidData() ){ return; }
        // StatusOn, StatusOff and SetStatus differ only in the control mode passed to SetState: OR
        // here, AND_INV and SET below.
        m_pCharaInfo.SetState( status, AI_STATUS_CTRL.AI_STATUS_CTRL_OR );
    }

    public void StatusOff( long status )
    {
        if( ! this.IsValidData() ){ return; }
        m_pCharaInfo.SetState( status, AI_STATUS_CTRL.AI_STATUS_CTRL_AND_INV );
    }

    public void SetStatus( long status )
    {
        if( ! this.IsValidData() ){ return; }
        m_pCharaInfo.SetState( status, AI_STATUS_CTRL.AI_STATUS_CTRL_SET );
    }

    // 死亡 // >>> Archive ： 死亡・逃走後に行動したアクションは、行動終了後予約されなくする
    public void Die( ACTION_LIST_E cause_act_id, BTL_TARGET_INFO caused_by )
    {
        if( ! this.IsValidData() ){ return; }
        BTL_CHARA_INFO p_killer = null;
        // The killer is resolved from caused_by's bound character. When caused_by is missing, null
        // is passed to Die.
        if( caused_by )
        {
            p_killer = caused_by.GetCharaInfo();
        }
        m_pCharaInfo.Die( cause_act_id, p_killer, false );
    }

    // 逃走
    public void Escape( ACTION_LIST_E cause_act_id, BTL_TARGET_INFO caused_by )
    {
        if ( !this.IsValidData()) return;
        BTL_CHARA_INFO p_killer = null;
        // Same killer resolution as Die, forwarded to the character's Escape.
        if( caused_by )
        {
            p_killer = caused_by.GetCharaInfo();
        }
        m_pCharaInfo.Escape( cause_act_id, p_killer );
    }

    //*-------------------------------------------------------------------------------------*
    //*	蘇生させる
    //*-------------------------------------------------------------------------------------*
    // 蘇生時のHP設定率を指定する[20121008]
    public void Revive ( float hp_rate )
    {
        if( ! this.IsValidData() ){ return; }
        // 移動HP率の1未満の小数点以下を切り上げする
        // >>> Archive ： 蘇生した時、現状からHPを決定する
        int max = this.GetMaxHP();
        int heal = (int)( max * hp_rate );
        int out_value = 0;
        // The fractional part rounds up. With max 10 and rate 0.25, 2.5 truncates to 2 and is then
        // bumped to 3.
        if( ( max * hp_rate ) > heal ){ heal++; }
        // Exact 1.0 and 0.5 rates bypass the float product. At 0.5, max 45 gives 45/2 = 22, and
        // the odd remainder makes it 23.
        if( hp_rate == 1.0f ){ heal = max; }
        if( hp_rate == 0.5f )
        {
            heal = max / 2;
            if( max % 2 != 0 ){ heal++; }
        }
        // heal is passed to AddHp. The result count written to out_value is not used.
        m_pCharaInfo.AddHp( heal, ref out_value );
        // >>> Archive ： バトル継続
        m_pCharaInfo.SetState( 0, AI_STATUS_CTRL.AI_STATUS_CTRL_SET );
        // Status is overwritten with 0 in SET mode before the revival flag is raised, which
        // removes every status bit the character carried.
        m_pCharaInfo.revival = true;
        // >>> Archive ： ターン内で出現したキャラを行動可能にする
        dq_battle.monsterAI.insertActionCharacter( m_pCharaInfo, false, false, false );
    }

    //*-------------------------------------------------------------------------------------*
    //*	スキル セット
    //*-------------------------------------------------------------------------------------*
    // V3: BSこなつスキルはV2をナメテ、BSに直接指示を出す
    public void SetBattleFlag( int flag)
    {
        if (!this.IsValidData()) return;
        // The flag is ORed in, so bits accumulate across calls. Nothing here ever clears them.
        m_pCharaInfo.ai_params.battleFlags |= flag;
    }

    //*-------------------------------------------------------------------------------------*
    //*	なつき状態 セット
    //*-------------------------------------------------------------------------------------*
    // >>> Archive ： DS期なつき演出フラグ
    public void SetTameHit( int unit_id, int tame_level )
    {
        if( ! this.IsValidData() ){ return; }
        m_pCharaInfo.SetTameHit( unit_id, tame_level );
    }

    //*-------------------------------------------------------------------------------------*
    //*	MPを消費
    //*-------------------------------------------------------------------------------------*
    // target.useMP(使用MP); // >>> Archive ： MP獲得
    public int UseMP( int use_mp )
    {
        if( ! this.IsValidData() ){ return 0; }
        // The return value is whatever the character's UseMp reports, or 0 when unbound.
        return this.m_pCharaInfo.UseMp( use_mp );
    }

    public int GetUseMP( int use_mp )
    {
        // When unbound, the requested cost is returned unchanged rather than 0. Callers that
        // compare costs still get a usable number.
        if( !this.IsValidData() ){ return use_mp; }
        return m_pCharaInfo.GetUseMp( use_mp );
    }

    // 開心率を取得.
    public float GetSkillKaishinProb()
    {
        if( !this.IsValidData() ){ return 0.0f; }
        return m_pCharaInfo.GetKaishinRate();
    }
    // 身代わり率を取得.
    public float GetSkillMikawashiProb( BTL_TARGET_INFO actor )
    {
        if( !this.IsValidData() ){ return 0.0f; }
        // Both this target and actor must be bound. actor itself must not be null, because its
        // IsValidData is called directly.
        if( !actor.IsValidData() ){ return 0.0f; }
        return m_pCharaInfo.GetMikawashiRate( actor.m_pCharaInfo );
    }

    /**
     *  防御力を増減させます.
     *
     *  @param[in]  up_percent  増減値（パーセント）.絶対値をとって
     *! @retval     defense     BtlParam::CalcUpDownDefense 参照
     */
    public int UpDefense( int up_percent )
    {
        if( !this.IsValidData() ) return 0;
        // Up, Down and RecoverDefense each forward to the character method of the same name and
        // return its result, or 0 when unbound.
        return this.m_pCharaInfo.UpDefense( up_percent );
    }
    public int DownDefense( int down_percent )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.DownDefense( down_percent );
    }
    public int RecoverDefense()
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.RecoverDefense();
    }

    /**
     *! @brief  ターゲットが敵にパラメータ妨害をしかけた時、と思ったけど敵自身に対する「すばやさ増減」処理
     */
    public int UpAgility( int up_percent )
    {
        if( !this.IsValidData() ) return 0;
        // Agility changes mirror the defense trio above: each method forwards to the character and
        // returns 0 when unbound.
        return this.m_pCharaInfo.UpAgility( up_percent );
    }
    public int DownAgility( int down_percent )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.DownAgility( down_percent );
    }
    public int RecoverAgility()
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.RecoverAgility();
    }

    /**
     *! パラメータを増加させる
     */
    public int ParamUpStrength( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        // add is passed by ref, so the character can rewrite it with the amount actually applied.
        // The return value is the callee's result.
        return this.m_pCharaInfo.GrowUpTikara( ref add );
    }
    public int ParamUpAgility( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.GrowUpAgility( ref add );
    }
    public int ParamUpStamina( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.GrowUpStamina( ref add );
    }
    public int ParamUpWisdom( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.GrowUpWisdom( ref add );
    }
    public int ParamUpMaxHP( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        // Max HP and max MP growth pass an extra false that the four stat growths do not take.
        return this.m_pCharaInfo.GrowUpHpMax( ref add, false );
    }
    public int ParamUpMaxMP( ref int add )
    {
        if( !this.IsValidData() ) return 0;
        return this.m_pCharaInfo.GrowUpMpMax( ref add, false );
    }

    //*-------------------------------------------------------------------------------------*
    //*	アイテムをいただく
    //*-------------------------------------------------------------------------------------*
    // >>> Archive ： λ|スキル盗み、滅び|ハシャアル専用判断フラグを作る
    public bool AlreadyStealItem()
    {
        if( !this.IsValidData() ){ return false; }
        // Reads the per-character flag that StealItem sets, so callers can tell whether this
        // target has already been robbed.
        return m_pCharaInfo.ai_params.is_stole_item;
    }

    public void StealItem()
    {
        if( !this.IsValidData() ){ return; }
        // The flag is raised before the result update, so UpdateStealItem already sees the
        // character marked as stolen.
        m_pCharaInfo.ai_params.is_stole_item = true;
        // >>> Archive ： 盗んだアイテム保存|戦闘後獲得処理
        dq_battle.BtlResult.UpdateStealItem( m_pCharaInfo );
    }

	/*----------------------------------------------------------------------------------
	 * モンスター呼びました
	 *
	 * @param action_id
	 * @param call_unit_info
	 * @return
	 */
	public bool CallFamily( ACTION_LIST_E action_id, CALL_UNIT_INFO call_unit_info )
	{
        if( ! this.IsValidData() ){ return false; }
		// The called unit id comes from call_unit_info. The destination group is chosen from this
		// caller's own group plus the two deny flags.
		int id	= call_unit_info.unit_id;
		// -- 呼ばれるモンスターの GROUP_ID を決定する
		GROUP_ID call_group_id	= dq_battle.btlChrMan.GetProperGroupIDForMonster(id, this.GetGroupID(), call_unit_info.deny_to_call_to_free_group, call_unit_info.deny_to_call_to_used_group );
		// -- 残り出所可能数を集計する
		int[] num	= new int[ 6 ];
		// CountUnit fills num with one count per group id. The slot read next is indexed by
		// call_unit_info.group_id.
		dq_battle.btlChrMan.CountUnit( id, num, true, false, false, -1, false );
		// Each group holds up to 8. For example, a group already holding 6 leaves rest_num 2.
		int rest_num	= 8 - num[ (int)call_unit_info.group_id ];

		// -- 確保枠内でできることを判定
		if( rest_num < 0 ){ rest_num	= 0; }
		int think_num	= call_unit_info.num;
		if( think_num < 0 ){ think_num	= 0; }
		// The requested count is clamped into 0..rest_num. Asking for 3 with rest_num 2 stores
		// result_num 2 back into call_unit_info.
		if( think_num > rest_num ){ think_num	= rest_num; }
		call_unit_info.result_num	= think_num;

		// -- 呼びまする
		for( int i = 0; i < call_unit_info.result_num; ++i )
		{
			// -- GROUP_ID 内に空きがあるかを見る
			int free_id	= dq_battle.btlChrMan.GetFreeGroupListIDForMonster( call_group_id );
			// The loop stops at the first full group, and later call_chara entries are not
			// written.
			if( free_id < 0 ){ break; }

			// -- キャラ生成して、情報を登録する
			BTL_CHARA_INFO call_info	= dq_battle.btlChrMan.MakeCharaInfoForMonster( id, call_group_id, free_id, -1, -1 );
			// The loop also stops if creation fails, with the same effect on the remaining
			// call_chara entries.
			if( !call_info ){ break; }
			// Both flags are set on the new character before it is inserted into the action order.
			call_info.call_reserved	= true;
			call_info.interrupt	= true;
			call_unit_info.call_chara[ i ]	= call_info;

			// -- まずは、行動のゲニるかしないかをチェック
			bool genia	= false;
			bool genio	= false;
			switch( action_id )
			{
            // Only this action id turns genia on. genio stays false for every action.
            case ACTION_LIST_E.YOBI_DOUSHU_2:	  genia	= true;	  break;
			}

			// -- 行動順序テーブルに、自分の行動を挿入する
			dq_battle.monsterAI.insertActionCharacter( call_info, true, genia, genio );
		}
        // True whenever a character is bound, even if no unit was created.
        return true;
	}

	//---------------------------------------------------------------------------------	/**
	//*	仲間を呼ぶ
	//*
	//*! @param		action_id
	//*! @param		call_unit_info_list とりあえず仲間として呼べるのは8体（現状サポートは2体） 
	//*! @return		true		ok
    //*----------------------------------------------------------------------------------
	public bool CallFriend( ACTION_LIST_E action_id, CALL_UNIT_INFO[] call_unit_info_list )
	{
        if( ! this.IsValidData() ){ return false; }
        // Each entry is handled independently. Entries with a unit id of 0 or below are skipped.
        foreach( var call_unit_info in call_unit_info_list ) // <<20120803 割と使い回しのアルゴリズムなので～
        {
            // -- 呼ばれるモンスターの ID を決定する
		    int id = call_unit_info.unit_id;
		    if( id <= 0 ) { continue; }
		    // Unlike CallFamily, the requested group is the entry's own group_id rather than the
		    // caller's group.
		    GROUP_ID call_group_id = dq_battle.btlChrMan.GetProperGroupIDForMonster( id, call_unit_info.group_id, call_unit_info.deny_to_call_to_free_group, call_unit_info.deny_to_call_to_used_group );
		    // result_num is used as given. This method neither computes nor clamps it, so the
		    // caller must have set it.
		    for( int i = 0; i < call_unit_info.result_num; ++i )
		    {
			    // -- GROUP_ID 内に空きがあるかを見る
			    int free_id = dq_battle.btlChrMan.GetFreeGroupListIDForMonster( call_group_id );
			    // A full group ends this entry only. The outer loop still moves on to the next
			    // entry.
			    if( free_id < 0 ) { break; }

			    // -- キャラ生成して、情報を登録する
			    BTL_CHARA_INFO call_info = dq_battle.btlChrMan.MakeCharaInfoForMonster( id, call_group_id, free_id, -1, -1 );
			    if( !call_info ) { break; }
			    call_info.call_reserved = true;
			    call_info.interrupt = true;
			    call_unit_info.call_chara[ i ] = call_info;

			    // -- まずは、行動のゲニるかしないかをチェック
			    bool genia = false;
			    // genia and genio are both always false here, so no called friend gets the
			    // YOBI_DOUSHU_2 treatment.
			    bool genio = false;

			    // -- 行動順序テーブルに、自分の行動を挿入する
			    dq_battle.monsterAI.insertActionCharacter( call_info, true, genia, genio );
            }
        }
        // Returns true whenever bound, regardless of how many friends were created.
        return true;
	}

    //*-------------------------------------------------------------------------------------*
    //*	メタモルフォーズ
    //*-------------------------------------------------------------------------------------*
    public bool Metamorphose( int new_unit_id, ACTION_LIST_E action_id, ref brsCMetamorphose.MET_PAT metamorphose_pattern,
        ref int joined_chara_count, BTL_CHARA_INFO[] joined_chara_info, int joined_chara_max )
    {
        if( ! this.IsValidData() ){ return( false ); }
		// Walks the actions not yet taken this turn. For example, with action_count 1 and
		// action_count_max 3, i runs 2 and 3 and reads act_action_no[1] and [2].
		for( int i = m_pCharaInfo.ai_params.action_count + 1; i <= m_pCharaInfo.ai_params.action_count_max; ++i )
		{
			int action_no = m_pCharaInfo.ai_params.act_action_no[i-1];
			dq_battle.monsterAI.recoverGroupControl( m_pCharaInfo, action_no ); // 変更先の行動から行動順番が回収されているかもしれないのでそれも回収しておく
		}

		// -- 指定されたアクションのデータを見る
		ACTION_DATA action_data = dq_battle.monsterAI.getActionDataPtr( action_id );

		// -- モンスターの unit_id を書き換え
        int target_unit_id				= m_pCharaInfo.unit_id;
        // The old unit id is kept both here and in target_unit_id. SearchUnits below needs the
        // pre-change id after unit_id is rewritten.
        m_pCharaInfo.before_unit_id		= target_unit_id;
        m_pCharaInfo.metamorphose_unit_id	= new_unit_id; // 演出用
		m_pCharaInfo.refresh_monster_sub_id	= false;
        m_pCharaInfo.unit_id			= new_unit_id;
        m_pCharaInfo.sts_param.current_id	= new_unit_id;
        // The current parameter block and the AI's monster data both point to the new unit's
        // parameters from here on.
        m_pCharaInfo.sts_param.p_current_param	= dq_battle_data.btlMonsterParam.GetMonsterParam( new_unit_id );
        m_pCharaInfo.ai_params.p_monster_data	= m_pCharaInfo.sts_param.p_current_param;
        // Reset before the switch, so patterns other than AUTO join no characters.
        joined_chara_count				= 0;

		// -- 見た目を変えます
		switch( metamorphose_pattern )
		{
		// Only AUTO derives the real pattern from action_id. Because the pattern is a ref, the
		// caller sees the pattern that was chosen.
		case brsCMetamorphose.MET_PAT.AUTO:
			int main_morph_count = 0; // 参加時にメインになったキャラの数

			// -- メインになるモンスターの取得
			switch( action_id )
			{
			// -- 次行動時、 src_unit_id は unit_id と一致している類
			case ACTION_LIST_E.PARAM_HENKA_37: // パワーストック
			case ACTION_LIST_E.PARAM_HENKA_38: // 守りの心構え
			case ACTION_LIST_E.PARAM_HENKA_39: // 様子観察
			case ACTION_LIST_E.PARAM_HENKA_40: // こうげきのかまえ
			case ACTION_LIST_E.PARAM_HENKA_41: // まもりのかまえ
			case ACTION_LIST_E.PARAM_HENKA_42: // すばやさのかまえ
			case ACTION_LIST_E.PARAM_HENKA_43: // たいりょくのかまえ
			case ACTION_LIST_E.PARAM_HENKA_44: // かしこさのかまえ
			case ACTION_LIST_E.PARAM_HENKA_45: // わりざん
			case ACTION_LIST_E.PARAM_HENKA_46: // こうげきのものまね
			case ACTION_LIST_E.PARAM_HENKA_47: // まもりのものまね
			case ACTION_LIST_E.PARAM_HENKA_48: // すばやさのものまね
			case ACTION_LIST_E.PARAM_HENKA_49: // たいりょくのものまね
			case ACTION_LIST_E.PARAM_HENKA_50: // かしこさのものまね
			case ACTION_LIST_E.PARAM_HENKA_51: // 一人作戦
			case ACTION_LIST_E.PARAM_HENKA_52: // 力ためて
			case ACTION_LIST_E.PARAM_HENKA_53: // 力よわめて
			case ACTION_LIST_E.PARAM_HENKA_54: // 素早さを上げて
			case ACTION_LIST_E.PARAM_HENKA_55: // 素早さを下げて
			case ACTION_LIST_E.PARAM_HENKA_56: // 守りを固めて
			case ACTION_LIST_E.PARAM_HENKA_57: // 皮脂を厚くして
			case ACTION_LIST_E.PARAM_HENKA_58: // 才知をめぐらして
			case ACTION_LIST_E.PARAM_HENKA_59: // りこうにして
			case ACTION_LIST_E.PARAM_HENKA_60: // 技を鍛えて
			case ACTION_LIST_E.PARAM_HENKA_61: // 押体を鍛えて
			case ACTION_LIST_E.PARAM_HENKA_62: // 技を極めて
			case ACTION_LIST_E.PARAM_HENKA_63: // 押体を極めて
			case ACTION_LIST_E.PARAM_HENKA_64: // 守りを極めて
			case ACTION_LIST_E.PARAM_HENKA_65: // 素早さを極めて
			case ACTION_LIST_E.PARAM_HENKA_66: // 才知を極めて
			case ACTION_LIST_E.PARAM_HENKA_67: // 技を鍛えて
			case ACTION_LIST_E.PARAM_HENKA_68: // 押体を鍛えて
			case ACTION_LIST_E.PARAM_HENKA_69: // 守りを極めて
			case ACTION_LIST_E.PARAM_HENKA_70: // 素早さを極めて
			case ACTION_LIST_E.PARAM_HENKA_71: // 才知を極めて
			case ACTION_LIST_E.PARAM_HENKA_1: // オラオラオラ
			case ACTION_LIST_E.PARAM_HENKA_2: // カッチカッチ
			case ACTION_LIST_E.PARAM_HENKA_3: // チ〜ン
			case ACTION_LIST_E.PARAM_HENKA_4: // ズドーン
			case ACTION_LIST_E.PARAM_HENKA_5: // ピュ〜ン
			case ACTION_LIST_E.PARAM_HENKA_6: // ドロ〜…ン
			case ACTION_LIST_E.PARAM_HENKA_7: // よいしょ、よいしょ、よいしょ
			case ACTION_LIST_E.PARAM_HENKA_8: // すっと
			case ACTION_LIST_E.PARAM_HENKA_9: // つんっ
			case ACTION_LIST_E.PARAM_HENKA_10: // メラメラ
			case ACTION_LIST_E.PARAM_HENKA_11: // きらきら
			case ACTION_LIST_E.PARAM_HENKA_12: // ふわふわ
			case ACTION_LIST_E.PARAM_HENKA_13: // ごろごろ
			case ACTION_LIST_E.PARAM_HENKA_14: // ボヨヨーン
			case ACTION_LIST_E.PARAM_HENKA_15: // ボヨヨーン
			case ACTION_LIST_E.PARAM_HENKA_16: // ふぁさー
			case ACTION_LIST_E.PARAM_HENKA_17: // バサバサ
			case ACTION_LIST_E.PARAM_HENKA_18: // ぽっ
			case ACTION_LIST_E.PARAM_HENKA_19: // ぐっ
			case ACTION_LIST_E.PARAM_HENKA_20: // ぴきーん
			case ACTION_LIST_E.PARAM_HENKA_21: // ごご
			case ACTION_LIST_E.PARAM_HENKA_22: // ばさっ
			case ACTION_LIST_E.PARAM_HENKA_23: // よいしょっ
			case ACTION_LIST_E.PARAM_HENKA_24: // かぱっと
			case ACTION_LIST_E.PARAM_HENKA_35: // ギガデイン
			case ACTION_LIST_E.PARAM_HENKA_36: // マダンテ
				// This set omits CHANGE_POWER and RESET_STATUS, so stats and status are kept.
				// CONTINUE_ACTION makes the character reselect its action below.
				metamorphose_pattern = brsCMetamorphose.MET_PAT.MAIN_DETHRONEMENT | brsCMetamorphose.MET_PAT.SEQUENCE_OMISSION | brsCMetamorphose.MET_PAT.CONTINUE_ACTION;
				break;
			case ACTION_LIST_E.PARAM_HENKA_25: // ざわ・・・ ざわ・・・
			case ACTION_LIST_E.PARAM_HENKA_26: // キラキラ
			case ACTION_LIST_E.PARAM_HENKA_27: // ぴきーん
			case ACTION_LIST_E.PARAM_HENKA_28: // バリバリ
			case ACTION_LIST_E.PARAM_HENKA_29: // ピカーン
				// Recopies base parameters and resets status, but leaves the action count
				// untouched by reselection.
				metamorphose_pattern = brsCMetamorphose.MET_PAT.CHANGE_POWER | brsCMetamorphose.MET_PAT.RESET_STATUS;
				break;

			// 次行動時に、 new_unit_id に変化して gene_id[ 1 ] に一体で参加する類
			case ACTION_LIST_E.PARAM_HENKA_30: // ドラキー名人
			case ACTION_LIST_E.PARAM_HENKA_31: // おおかまどの助手
			case ACTION_LIST_E.PARAM_HENKA_32: // ライデインの生贄
				metamorphose_pattern = brsCMetamorphose.MET_PAT.REFRESH_MONSTER_SUB_ID | brsCMetamorphose.MET_PAT.CHANGE_POWER | brsCMetamorphose.MET_PAT.RESET_STATUS;
				// Up to three monsters are read from general_parameter[1..3]. Each one found is
				// written to joined_chara_info, so that array needs room for three.
				int[] gene_id = new int[ 3 ];

				// -- とりあえずモンスター ID から unit_id へ変換
				for( int i = 0; i < 3; ++i )
				{
					int gene_monster_id = action_data.general_parameter[ i + 1 ];
					int id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID( gene_monster_id );
					// Returning false here happens after unit_id and the parameter pointers were
					// already switched. A false result does not mean the character is unchanged.
					if( id <= 0 ) { return( false ); }
					BTL_CHARA_INFO chara	= dq_battle.btlChrMan.SearchUnit( id, false, false, m_pCharaInfo.scene_id, false );
					// Monsters that are not present are skipped without failing.
					// joined_chara_count only counts those found.
					if( chara )
					{
						joined_chara_info[ joined_chara_count++ ]	= chara; // 一人でいいよ
					}
				}
                m_pCharaInfo.refresh_monster_sub_id = true;
                // first_unit_id records the new unit id in every branch that refreshes the sub id.
                m_pCharaInfo.first_unit_id = new_unit_id; //になる直前のunit_id
				break;

            // 指定されたキャラが、 unit_id に変化して gene_id[ 1 ] に一体で参加する類
            case ACTION_LIST_E.PARAM_HENKA_33: // ビビのやたらすばやい攻撃
            case ACTION_LIST_E.PARAM_HENKA_34: // 悪魔の爪
                // -- メインになれそうもないのでパーティインだけ
                metamorphose_pattern = brsCMetamorphose.MET_PAT.CHANGE_POWER | brsCMetamorphose.MET_PAT.RESET_STATUS;
                break;

			// 指定された人数で引き抜いて unit_id で合体する類
			case ACTION_LIST_E.SRAIM_GATTAI:
			case ACTION_LIST_E.METASRA_GATTAI:
				metamorphose_pattern = brsCMetamorphose.MET_PAT.REFRESH_MONSTER_SUB_ID | brsCMetamorphose.MET_PAT.CHANGE_POWER | brsCMetamorphose.MET_PAT.RESET_STATUS;
				// The parameter counts this character too. A value of 4 asks for 3 partners, and
				// the count must fall within 1..joined_chara_max.
				main_morph_count = action_data.general_parameter[ 1 ] - 1;
				if( ( main_morph_count <= 0 ) || ( main_morph_count > joined_chara_max ) ) { return( false ); }
				// Searches by the original unit id, so partners are others of the form being
				// merged. The number actually found becomes joined_chara_count.
				joined_chara_count	= dq_battle.btlChrMan.SearchUnits( target_unit_id, joined_chara_info, main_morph_count, false, false, m_pCharaInfo.scene_id, false );

                m_pCharaInfo.refresh_monster_sub_id = true;
                m_pCharaInfo.first_unit_id = new_unit_id; //になる直前のunit_id
				break;

            // 指定された人数が控えの場合呼び出して unit_id で合体する類
            case ACTION_LIST_E.TEAM_GATTAI_SLIME:
            case ACTION_LIST_E.TEAM_GATTAI_DORAKI:
            case ACTION_LIST_E.TEAM_IKARI_MAJIN:
                // -- メインになれないので引き抜いてお手伝いだけ
                metamorphose_pattern    = brsCMetamorphose.MET_PAT.REFRESH_MONSTER_SUB_ID | brsCMetamorphose.MET_PAT.CHANGE_POWER | brsCMetamorphose.MET_PAT.RESET_STATUS;
                // Exactly two partners are requested from this character's own side.
                main_morph_count        = 2;
                // The count returned by ChooseSide, which may be fewer than two, bounds the
                // standby loop and the ExtinctForJoin loop.
                joined_chara_count      = dq_battle.btlChrMan.ChooseSide( m_pCharaInfo.IsSide(), joined_chara_info, main_morph_count, true, false, false, m_pCharaInfo.scene_id, false );
                // -- とりあえずスタンバイフラグを立てる (ダメージ表示ガー EvNo.996相当
                for( int i = 0; i < joined_chara_count; ++i ){ if( joined_chara_info[ i ] ){ joined_chara_info[ i ].is_standby = true; } }

                m_pCharaInfo.refresh_monster_sub_id = true;
                m_pCharaInfo.first_unit_id = new_unit_id; //になる直前のunit_id
                break;

			default:
				break;
			}
			break;
		case brsCMetamorphose.MET_PAT.ON_YOUR_OWN:
		default:
			break;
		}

		// -- 能力を変化させる
		if( ( metamorphose_pattern & brsCMetamorphose.MET_PAT.CHANGE_POWER ) != 0 )
		{
			// The effects apply in a fixed order: copy base parameters, reset status, then recover
			// HP and MP.
			m_pCharaInfo.CopyBasicParametersForMonster( true, true, true );
		}
		if( ( metamorphose_pattern & brsCMetamorphose.MET_PAT.RESET_STATUS ) != 0 )
		{
			m_pCharaInfo.ResetStatus( true );
		}
		// None of the AUTO cases set RECOVER_HPMP, so full recovery happens only when the caller
		// passes it.
		if( ( metamorphose_pattern & brsCMetamorphose.MET_PAT.RECOVER_HPMP ) != 0 )
		{
			int temp = 0;
			m_pCharaInfo.RecoverHpFull( ref temp );
			m_pCharaInfo.RecoverMpFull( ref temp );
		}

		// -- 行動を設定しなおす
		if( ( metamorphose_pattern & brsCMetamorphose.MET_PAT.CONTINUE_ACTION ) != 0 )
		{
			// -- 行動候補を入れ直して、行動クラスを選択し直す
			dq_battle.monsterAI.resetActionRotateCounter( m_pCharaInfo );
			// The rotate counter is reset on both paths. Only this path asks the AI to choose a
			// new action.
			dq_battle.monsterAI.reselectAction( m_pCharaInfo, true );
		}
		else
		{
			// -- 行動順とお手伝いのタイミングを今のままにする
			dq_battle.monsterAI.resetActionRotateCounter( m_pCharaInfo );
			// Setting action_count to its max empties the range action_count+1..action_count_max
			// that the loop at the top walks.
			m_pCharaInfo.ai_params.action_count	= m_pCharaInfo.ai_params.action_count_max;
		}

		// -- 行動を１回追加する
		if( ( metamorphose_pattern & brsCMetamorphose.MET_PAT.ONCE_MORE_ACTION ) != 0 )
		{
			// Like RECOVER_HPMP, this flag is never set by AUTO and comes only from the caller.
			dq_battle.monsterAI.onceMoreAction();
		}

		// -- パーティインしたキャラには、SCENE_ID_NEW_MAKE を渡しておかないと消滅の対象にならず出現しつづけることになる
		for( int i = 0; i < joined_chara_count; ++i )
		{
			// Every non-null joined character is removed through ExtinctForJoin after the
			// transformation completes.
			if( joined_chara_info[ i ] ){ joined_chara_info[ i ].ExtinctForJoin(); }
		}
        // Reaching here means success. The early false returns happen only inside the AUTO branch.
        return true;
	}
    //*===================================================================
    //*	各種パラメータセット
    //*===================================================================
    //*-------------------------------------------------------------------------------------*
    //*	ゲンキ
    //*-------------------------------------------------------------------------------------*
    public int GetHP( ref int max_hp )
    {
        // max_hp is written only when bound. Otherwise it keeps the caller's value while 0 is
        // returned.
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetHp( ref max_hp ) );
    }
    //*-------------------------------------------------------------------------------------*
    //*	ゲンキ
    //*-------------------------------------------------------------------------------------*
    public int GetHP()
    {
        // A throwaway max lets callers that only need current HP skip the out parameter.
        int max = 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetHp( ref max ) );
    }

    public int GetMaxHP()
    {
        int max = 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        // GetHp is called only for its out value. The returned current HP is discarded.
        this.m_pCharaInfo.GetHp( ref max );
        return max;
    }

    //*-------------------------------------------------------------------------------------*
    //*	まりょく
    //*-------------------------------------------------------------------------------------*
    public int GetMP( ref int max_mp )
    {
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetMp( ref max_mp ) );
    }
    //*-------------------------------------------------------------------------------------*
    //*	まりょく
    //*-------------------------------------------------------------------------------------*
    public int GetMP()
    {
        int max = 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetMp( ref max ) );
    }

    public int GetMaxMP()
    {
        int max = 0;
        if( ! this.IsValidData() ){ return( 0 ); }
        // Mirrors GetMaxHP: only the out value of GetMp is kept.
        this.m_pCharaInfo.GetMp( ref max );
        return max;
    }

	/// MPチェック
	public bool CheckUseMP(int use_mp)
	{
        if( ! this.IsValidData() ){ return( false ); }
		// An unbound target reports that it cannot pay, unlike GetUseMP, which echoes the cost.
		return this.m_pCharaInfo.CheckUseMP( use_mp );
	}

    //*-------------------------------------------------------------------------------------*
    //*	ステータス
    //*-------------------------------------------------------------------------------------*
    public long GetStatus()
    {
        // 0 means no status bits at all, which is also what an unbound target returns.
        if( ! this.IsValidData() ){ return( 0 ); }
        return( this.m_pCharaInfo.GetState() );
    }

    public ACTION_SUBSTATUS_E GetSubStatus( int status_id )
    {
        if( ! this.IsValidData() ){ return ACTION_SUBSTATUS_E.NULL; }
		return this.m_pCharaInfo.GetSubState(status_id);
    }

    public bool CheckRace( SERIES_FLAGS race )
    {
        // There is no bound-character guard here. An unbound target passes -1 as the unit id to
        // the parameter lookup.
        int unit_id	= this.GetUnitID();
        BTL_MONSTER_PARAM mon_param	= btl_act.bactGetMonsterParam( unit_id );
        if( !mon_param ) return false;

        // Any shared bit counts. A series of 0b0110 checked against a race of 0b0010 returns true.
        return ((mon_param.series & (uint)race) != 0);
    }

    public int GetTameDefense()
    {
        int unit_id	= this.GetUnitID();
        // The lookup uses the current unit_id, so after Metamorphose this reflects the new form's
        // parameters.
        BTL_MONSTER_PARAM mon_param	= btl_act.bactGetMonsterParam( unit_id );
        if( !mon_param ) return 0;

        return( mon_param.aTensionDefence );
    }

    // ---------------------------------------------------------------
    // V3: おどかす
    public THREATEN GetOdokasuReaction()
    {
        if( !this.IsValidData() )   return THREATEN.NONE;
        // Player-side characters never react to a threat, whatever their AI parameters hold.
        if( this.IsPlayerSide() )   return THREATEN.NONE;
        
        // 表示上は魔法防御、物理防御でだしているが
        // 裏ではMAX3の値を使っているため
        // この情報は普通の画面まで取ってこない
        return m_pCharaInfo.ai_params.threaten;
    }

    // ---------------------------------------------------------------
    // V3: 長射程持ちチェック
    public bool IsExtendedRangeOfAttack()
    {
        if( !this.IsValidData() ) return false;
        
        // Passes true to the character's check. The result is returned unchanged as a bool.
        if( this.m_pCharaInfo.IsExtendedRangeOfAttack(true) )
        {
        return true;
        }
        
        return false;
    }

    // ---------------------------------------------------------------
    // V3: 行動回数
    public int GetActionCntMax()
    {
        if( !this.IsValidData() )   return 0;
        // The limit read here is the same action_count_max that Metamorphose walks toward when it
        // reschedules.
        return m_pCharaInfo.ai_params.action_count_max;
    }

    public int GetActionCnt()
    {
        if( !this.IsValidData() )   return 0;
        // action_count is the counter that Metamorphose rewrites on its non-continuing path.
        return m_pCharaInfo.ai_params.action_count;
    }

    // ---------------------------------------------------------------
    // V3: 行動不能
    public bool CantMoveStatus()
    {
        if( !this.IsValidData() ) return false;
        
        // 行動不能ビット
        if( this.CheckStatus( 0x2008001CL ) )
        {
            return true;
        }
        
        return false;
    }

    // ---------------------------------------------------------------
    // V3: なつき度UPできるか
    public bool TameOkStatus()
    {
        if( !this.IsValidData() ) return false;
        
        // For a bound target this is exactly the inverse of CantMoveStatus. An unbound target is
        // false for both.
        if( this.CantMoveStatus() )
        {
            return false;
        }
        
        return true;
    }

    //*-------------------------------------------------------------------------------------*
    //*	ID
    //*-------------------------------------------------------------------------------------*
    /// @brief 情報IDを取得します.
    public int GetInfoID()
    {
        if( ! this.IsValidData() ){ return( -1 ); }
        // The info id is the character's scene_id, and -1 means unbound.
        return( this.m_pCharaInfo.scene_id );
    }

    /// @brief ユニットIDを取得します.
    public int GetUnitID()
    {
        if( ! this.IsValidData() ){ return( -1 ); }
        return( this.m_pCharaInfo.unit_id );
    }

    /// @brief グループIDを取得します.
    public GROUP_ID GetGroupID()
    {
        if( ! this.IsValidData() ){ return( GROUP_ID.NONE ); }
        return( this.m_pCharaInfo.group_id );
    }

    /// @brief グループ内インデックスを取得します.
    public int GetGroupListID()
    {
        if( ! this.IsValidData() ){ return( -1 ); }
        return( this.m_pCharaInfo.group_list_id );
    }

    /// @brief 本体を設定する.
    public void SetCharaInfo( BTL_CHARA_INFO info )
    {
        // Passing null unbinds the wrapper and puts every accessor back on its fallbacks.
        m_pCharaInfo	= info;
    }

    /// @brief 本体を取得する.
    public BTL_CHARA_INFO GetCharaInfo()
    {
        // May return null. Die and Escape rely on this when resolving the killer.
        return m_pCharaInfo;
    }
	//-------------------------------------------------------------------------------------*
	//	private関数.
	//-------------------------------------------------------------------------------------*
    /// @brief データが本物かどうかを判定する.
    /// @retval true    本物.
    /// @retval false   偽物.
    protected bool IsValidData()
    {
        // Binding is the only validity test, so any non-null character counts as valid.
        return( m_pCharaInfo != null );
    }
	public static bool operator == ( BTL_TARGET_INFO t1, BTL_TARGET_INFO t2 )
	{
		// The same wrapper, or two null references, compare equal before anything is dereferenced.
		if( ReferenceEquals( t1, t2 ) ){ return true; }
		if( ReferenceEquals( t1, null ) || ReferenceEquals( t2, null ) ){ return false; }
		// Wrappers are equal when they hold the same character object, and two unbound wrappers
		// are equal too. The object casts make this a plain reference comparison.
		return (object)t1.m_pCharaInfo == (object)t2.m_pCharaInfo;
	}

	public static bool operator != ( BTL_TARGET_INFO t1, BTL_TARGET_INFO t2 )
	{
		// Defined as the negation of ==, so it follows the same rules for null and unbound
		// wrappers.
		return !(t1 == t2);
	}
}
