//-----------------------------------------------------------------------------
//
//  戦闘中のコンディション管理を行うクラスです。
//  また、戦闘条件の入出力インターフェース処理を行います。
//
//  使用例:
//      int reserved_vol = dq_battle_cond.btlConditionMan.ReserveConsumeCheese(102, 1);
//      dq_battle_cond.btlConditionMan.ApplyConsumeCheese();
//      dq_battle_cond.btlConditionMan.IncrementInoriNum();
//      dq_battle_cond.btlConditionMan.IncrementKenjaNum();
//
//-----------------------------------------------------------------------------
public class CBattleConditionManager
{
	//-------------------------------
	// クラス内定数
	//-------------------------------

	//消費可能なこれやぁチーズの最大数
	protected const int mc_LimitOfConsumeCheese = 2;

	//必要な祈りの数
	protected const int mc_RequiredInoriNum = 4;
	//必要な結界士の数
	protected const int mc_RequiredKenjaNum = 7;

	//-------------------------------
    // クラスメンバ変数
    //-------------------------------
	protected int m_ConsumedCheeseVol;						// これやぁチーズの消費量
	/// <summary>
	/// Action ID stored by ReserveConsumeCheese and compared by ApplyConsumeCheese against the
	/// scene-0 character's ai_params.action_id; it is set back to 0 after a successful apply and by
	/// InitializeForBeginBattle.
	/// </summary>
	protected int m_ReservedConsumeCheeseAction;			// これやぁチーズ消費予約動作ID
	/// <summary>
	/// Pending amount, written only after CanConsumeCheese has passed, so a nonzero value is at
	/// least 1 and fit under the limit when it was reserved; ApplyConsumeCheese moves it into
	/// m_ConsumedCheeseVol only while it is above 0.
	/// </summary>
	protected int m_ReservedConsumeCheeseVol;				// これやぁチーズ消費予約量

	/// <summary>
	/// Reset only by InitializeForBeginRound, so it counts per round; InitializeForBeginBattle
	/// leaves it alone.
	/// </summary>
	protected int m_InoriNum;								// 祈りの数
	/// <summary>
	/// Reset by InitializeForBeginBattle, so unlike m_InoriNum it keeps counting across the rounds
	/// of one battle.
	/// </summary>
	protected int m_KenjaNum;								// 結界士の数

	//-------------------------------
	// クラスメンバ関数
	//-------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
    public CBattleConditionManager()
	{
		// Besides the battle counters, Initialize clears the push state held in dq_battle_cond;
		// btlConditionMan is created by a static initializer placed after those fields, so they
		// already hold their initial values when this runs.
		Initialize();
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~CBattleConditionManager()
	{
	}

	//
	/// <summary>
	/// プレイヤー側のステータスをスタック（退避）します
	/// </summary>
	/// <returns></returns>
	public bool PushPlayerSideStatus()
	{
		// Scratch buffer of mc_PushedCharaInfoMax slots for ChooseSide to fill with the current
		// player-side entries; its return value says how many slots are valid.
		BTL_CHARA_INFO [] pCharaInfoArray = new BTL_CHARA_INFO[ dq_battle_cond.mc_PushedCharaInfoMax ];
		// The count goes into the shared m_PushedCharaInfoNum, which PopPlayerSideStatus later
		// uses as the number of saved entries to walk.
		dq_battle_cond.m_PushedCharaInfoNum = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.PLAYER, pCharaInfoArray, dq_battle_cond.mc_PushedCharaInfoMax, true, true, false, -1, true );
		for( int i = 0; i < dq_battle_cond.m_PushedCharaInfoNum; ++i )
		{
			// Values go into the table's own preallocated entries through Copy instead of storing
			// the chosen entries, so the snapshot stays in dq_battle_cond between push and pop.
			dq_battle_cond.m_PushedCharaInfo[i].Copy( pCharaInfoArray[i] );
		}
		dq_battle_cond.m_IsPushedCharaInfo = true;

		// Always true, because the flag is set just above; a repeated push overwrites the earlier
		// snapshot.
		return dq_battle_cond.m_IsPushedCharaInfo;
	}

	/// <summary>
	/// プレイヤー側のステータスをポップさせます
	/// </summary>
	/// <returns></returns>
	public int PopPlayerSideStatus( bool reset_tame_level=false )
	{
		BTL_CHARA_INFO [] pCharaInfoArray = new BTL_CHARA_INFO[ dq_battle_cond.mc_PushedCharaInfoMax ];
		// The player side is queried again instead of reusing the pushed entries, because the
		// restore has to write into the live entries returned now.
		int pc_num = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.PLAYER, pCharaInfoArray, dq_battle_cond.mc_PushedCharaInfoMax, true, true, false, -1, true );
		int _count = 0;
		for( int i = 0; i < dq_battle_cond.m_PushedCharaInfoNum; ++i )
		{
			// Saved entries are matched to live ones by unit_id, not by slot, so a change of order
			// does not matter: pushed [A,B] and current [B,A] still restore A to A and B to B. A
			// saved unit that is missing now is skipped and not counted.
			int unit_id = dq_battle_cond.m_PushedCharaInfo[i].unit_id;
			for( int pc = 0; pc < pc_num; ++pc )
			{
				if( pCharaInfoArray[ pc ].unit_id == unit_id )
				{
					// Only sts_param is restored; scene_id is read before the copy and written
					// back after it, so the entry keeps its current scene_id.
					int org_scene_id = pCharaInfoArray[ pc ].scene_id;
					pCharaInfoArray[ pc ].sts_param.Copy( dq_battle_cond.m_PushedCharaInfo[i].sts_param );
					pCharaInfoArray[ pc ].scene_id = (short)org_scene_id;
					// Optional step after the restore; the default false skips it.
					if( reset_tame_level == true )
					{
						pCharaInfoArray[ pc ].ResetTameLevel();
					}
					++_count;
					break;
				}
			}
		}
		// Only the flag is cleared; m_PushedCharaInfoNum and the saved table stay, so popping
		// again without a new push restores the same snapshot once more.
		dq_battle_cond.m_IsPushedCharaInfo = false;
		// Number of saved units restored, from 0 up to m_PushedCharaInfoNum; it is 0 if nothing
		// has been pushed since Initialize.
		return _count;
	}

	/// <summary>
	/// プレイヤー側のステータスがスタック（退避）されているか
	/// </summary>
	/// <returns></returns>
	public bool IsPushedPlayerSideStatus()
	{
		return dq_battle_cond.m_IsPushedCharaInfo;
	}

	//[New] イベント戦闘のビットルロード対応
	//-----------------------------------------------

	/// <summary>
    /// UI限定で、どのグループIDを見てビットルロード戦闘中か
    /// </summary>
    /// <returns></returns>
    public bool IsInBattleLoad()
    {
        // Outside a running event battle the group ID is not consulted and the result is false;
        // the other battle-load queries below rest on this check.
        if ( dq_ctrl_ext.IsRunEventBattle() )
        {
            switch( dq_ctrl_ext.GetEventBattleMonsterGroupID() )
            {
                case EV_BTL.EV_BTL_BTLLOAD_G_1:
                case EV_BTL.EV_BTL_BTLLOAD_G_2:
                case EV_BTL.EV_BTL_BTLLOAD_G_3:
                case EV_BTL.EV_BTL_BTLLOAD_F_1:
                case EV_BTL.EV_BTL_BTLLOAD_F_2:
                case EV_BTL.EV_BTL_BTLLOAD_F_3:
                case EV_BTL.EV_BTL_BTLLOAD_E_1:
                case EV_BTL.EV_BTL_BTLLOAD_E_2:
                case EV_BTL.EV_BTL_BTLLOAD_E_3:
                case EV_BTL.EV_BTL_BTLLOAD_D_1:
                case EV_BTL.EV_BTL_BTLLOAD_D_2:
                case EV_BTL.EV_BTL_BTLLOAD_D_3:
                case EV_BTL.EV_BTL_BTLLOAD_C_1:
                case EV_BTL.EV_BTL_BTLLOAD_C_2:
                case EV_BTL.EV_BTL_BTLLOAD_C_3:
                case EV_BTL.EV_BTL_BTLLOAD_B_1:
                case EV_BTL.EV_BTL_BTLLOAD_B_2:
                case EV_BTL.EV_BTL_BTLLOAD_B_3:
                case EV_BTL.EV_BTL_BTLLOAD_A_1:
                case EV_BTL.EV_BTL_BTLLOAD_A_2:
                case EV_BTL.EV_BTL_BTLLOAD_A_3:
                case EV_BTL.EV_BTL_BTLLOAD_S_1:
                case EV_BTL.EV_BTL_BTLLOAD_S_2:
                case EV_BTL.EV_BTL_BTLLOAD_S_3:
                // The 24 ranked IDs (ranks G to S, stages 1 to 3) plus VS_MYTEAM count as battle
                // load; any other event group falls through to false.
                case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM:
                    return true;
            }
        }
        return false;
    }

	//
    /// <summary>
    /// 現在のビットルロードは自チームのモンスター戦闘か
    /// </summary>
    /// <returns></returns>
    public bool BattleLoadInMyTeam()
    {
        if ( IsInBattleLoad() )
        {
            EV_BTL_INFO_SET btl_set_info = dq_ctrl_ext.GetRunEventBtlInfo();
            // True only when btl_type is EVBTL_BTLLOAD_ENEMY; the EVBTL_BTLLOAD_MYTEAM case is the
            // one BattleLoadInMyParty tests.
            if( btl_set_info.btl_type == EVBTL.EVBTL_BTLLOAD_ENEMY)
            {
                return true;
            }
        }
        return false;
    }

	//
    /// <summary>
    /// 現在のビットルロードは自チーム戦闘か
    /// </summary>
    /// <returns></returns>
    public bool BattleLoadInMyParty()
    {
        if ( IsInBattleLoad() )
        {
            EV_BTL_INFO_SET btl_set_info = dq_ctrl_ext.GetRunEventBtlInfo();
            if( btl_set_info.btl_type == EVBTL.EVBTL_BTLLOAD_MYTEAM)
            {
                return true;
            }
        }
        return false;
    }

	//
    /// <summary>
    /// 現在のビットルロード戦闘中のチームIDを返す
    /// </summary>
    /// <returns></returns>
    public int GetBattleLoadTeamID()
    {
        if ( IsInBattleLoad() )
        {
            EV_BTL_INFO_SET btl_set_info = dq_ctrl_ext.GetRunEventBtlInfo();
            // The team ID is the first value of the running event's info; the -1 below marks that
            // no battle load is running.
            return btl_set_info.val[0];
        }
        return -1;
    }

	//
    /// <summary>
    /// 現在のビットルロード戦闘中のチームの番組用のキャプションを取得する
    /// </summary>
    /// <returns></returns>
    public string GetBattleLoadTeamCaption()
    {
        if ( IsInBattleLoad() )
        {
            int team_id = GetBattleLoadTeamID();
            // The ID from GetBattleLoadTeamID goes straight to the save data's team table; outside
            // battle load the method returns null instead of looking it up.
            string team_caption = dq_main.SaveData.MonsterTeam.GetTeamCaption( team_id );
            return team_caption;
        }
        return null;
    }

	//
    /// <summary>
    /// 現在のビットルロード戦闘中のチームの番組用の名前を取得する
    /// </summary>
    /// <returns></returns>
    public string GetBattleLoadTeamName()
    {
        if ( IsInBattleLoad() )
        {
            int team_id = GetBattleLoadTeamID();
            string unit_name = dq_main.SaveData.MonsterTeam.GetTeamName( team_id );
            return unit_name;
        }
        return null;
    }

	//
	/// <summary>
    /// 現在のビットルロード戦闘中のチームランクを取得する
    /// </summary>
    /// <returns></returns>
    public mos_team_arange.BL_RANK GetBattleLoadRank()
    {
        if ( IsInBattleLoad() )
        {
            // The rank comes from the letter in the group ID; this switch covers the same 25 IDs
            // that IsInBattleLoad accepts, so UNKNOWN is reached only outside battle load.
            switch( dq_ctrl_ext.GetEventBattleMonsterGroupID() )
            {
                case EV_BTL.EV_BTL_BTLLOAD_G_1:	case EV_BTL.EV_BTL_BTLLOAD_G_2:	case EV_BTL.EV_BTL_BTLLOAD_G_3:	return mos_team_arange.BL_RANK.G ;
                case EV_BTL.EV_BTL_BTLLOAD_F_1:	case EV_BTL.EV_BTL_BTLLOAD_F_2:	case EV_BTL.EV_BTL_BTLLOAD_F_3:	return mos_team_arange.BL_RANK.F ;
                case EV_BTL.EV_BTL_BTLLOAD_E_1:	case EV_BTL.EV_BTL_BTLLOAD_E_2:	case EV_BTL.EV_BTL_BTLLOAD_E_3:	return mos_team_arange.BL_RANK.E ;
                case EV_BTL.EV_BTL_BTLLOAD_D_1:	case EV_BTL.EV_BTL_BTLLOAD_D_2:	case EV_BTL.EV_BTL_BTLLOAD_D_3:	return mos_team_arange.BL_RANK.D ;
                case EV_BTL.EV_BTL_BTLLOAD_C_1:	case EV_BTL.EV_BTL_BTLLOAD_C_2:	case EV_BTL.EV_BTL_BTLLOAD_C_3:	return mos_team_arange.BL_RANK.C ;
                case EV_BTL.EV_BTL_BTLLOAD_B_1:	case EV_BTL.EV_BTL_BTLLOAD_B_2:	case EV_BTL.EV_BTL_BTLLOAD_B_3:	return mos_team_arange.BL_RANK.B ;
                case EV_BTL.EV_BTL_BTLLOAD_A_1:	case EV_BTL.EV_BTL_BTLLOAD_A_2:	case EV_BTL.EV_BTL_BTLLOAD_A_3:	return mos_team_arange.BL_RANK.A ;
                case EV_BTL.EV_BTL_BTLLOAD_S_1:	case EV_BTL.EV_BTL_BTLLOAD_S_2:	case EV_BTL.EV_BTL_BTLLOAD_S_3:	return mos_team_arange.BL_RANK.S ;
                // The own-team match has no letter of its own and is reported as rank S.
                case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM :	return mos_team_arange.BL_RANK.S ;
            }
        }
        return mos_team_arange.BL_RANK.UNKNOWN;
    }

	//
    /// <summary>
    /// 現在のビットルロード戦闘中のチームランク名を取得する
    /// </summary>
    /// <returns></returns>
    public string GetBattleLoadRankName()
    {
        if ( IsInBattleLoad() )
        {
            // Maps the rank to its letter, e.g. group EV_BTL_BTLLOAD_C_2 gives rank C and the
            // string C; outside battle load the result is null, not the dash used for UNKNOWN.
            switch( GetBattleLoadRank() )
            {
                case mos_team_arange.BL_RANK.G :	return "G";
                case mos_team_arange.BL_RANK.F :	return "F";
                case mos_team_arange.BL_RANK.E :	return "E";
                case mos_team_arange.BL_RANK.D :	return "D";
                case mos_team_arange.BL_RANK.C :	return "C";
                case mos_team_arange.BL_RANK.B :	return "B";
                case mos_team_arange.BL_RANK.A :	return "A";
                case mos_team_arange.BL_RANK.S :	return "S";
                case mos_team_arange.BL_RANK.UNKNOWN :	return "-";
                default:
                    break;
            }
        }
        return null;
    }

	//
    /// <summary>
    /// 現在のビットルロード戦闘中の戦闘順を取得する
    /// </summary>
    /// <returns></returns>
    public int GetBattleLoadBattleOrder()
    {
        if ( IsInBattleLoad() )
        {
            // The order is the stage digit of the group ID, whatever the rank: G_1 and S_1 both
            // give 1, B_3 gives 3.
            switch( dq_ctrl_ext.GetEventBattleMonsterGroupID() )
            {
                case EV_BTL.EV_BTL_BTLLOAD_G_1:  case EV_BTL.EV_BTL_BTLLOAD_F_1:	case EV_BTL.EV_BTL_BTLLOAD_E_1:	case EV_BTL.EV_BTL_BTLLOAD_D_1:	case EV_BTL.EV_BTL_BTLLOAD_C_1:	case EV_BTL.EV_BTL_BTLLOAD_B_1:	case EV_BTL.EV_BTL_BTLLOAD_A_1:	case EV_BTL.EV_BTL_BTLLOAD_S_1:	return 1;
                case EV_BTL.EV_BTL_BTLLOAD_G_2:  case EV_BTL.EV_BTL_BTLLOAD_F_2:	case EV_BTL.EV_BTL_BTLLOAD_E_2:	case EV_BTL.EV_BTL_BTLLOAD_D_2:	case EV_BTL.EV_BTL_BTLLOAD_C_2:	case EV_BTL.EV_BTL_BTLLOAD_B_2:	case EV_BTL.EV_BTL_BTLLOAD_A_2:	case EV_BTL.EV_BTL_BTLLOAD_S_2:	return 2;
                case EV_BTL.EV_BTL_BTLLOAD_G_3:  case EV_BTL.EV_BTL_BTLLOAD_F_3:	case EV_BTL.EV_BTL_BTLLOAD_E_3:	case EV_BTL.EV_BTL_BTLLOAD_D_3:	case EV_BTL.EV_BTL_BTLLOAD_C_3:	case EV_BTL.EV_BTL_BTLLOAD_B_3:	case EV_BTL.EV_BTL_BTLLOAD_A_3:	case EV_BTL.EV_BTL_BTLLOAD_S_3:	return 3;
                // The own-team match returns 0, so it counts as neither first nor final; -1 means
                // no battle load.
                case EV_BTL.EV_BTL_BTLLOAD_VS_MYTEAM : return 0;
            }
        }
        return -1;
    }

	//
    /// <summary>
    /// 現在のビットルロードは最初の戦闘か
    /// </summary>
    /// <returns></returns>
    public bool BattleLoadIsFirstBattle()
    {
        // True only for stage-1 IDs; VS_MYTEAM (0) and no battle load (-1) give false.
        if ( GetBattleLoadBattleOrder() == 1 )
        {
            return true;
        }
        return false;
    }

	//
    /// <summary>
    /// 現在のビットルロードは最後の戦闘か
    /// </summary>
    /// <returns></returns>
    public bool BattleLoadIsFinalBattle()
    {
        if ( GetBattleLoadBattleOrder() == 3 )
        {
            return true;
        }
        return false;
    }

	//-------------------------------
	// 古い戦闘条件管理
	//-------------------------------

	/// <summary>
	/// 消費可能なこれやぁチーズの最大数を返します
	/// </summary>
	/// <returns></returns>
	public int GetLimitOfConsumeCheese()
	{
		return mc_LimitOfConsumeCheese;
	}

	/// <summary>
	/// 現在のこれやぁチーズの消費量を返します
	/// </summary>
	/// <returns></returns>
	public int GetConsumedCheeseVol()
	{
		return m_ConsumedCheeseVol;
	}

	/// <summary>
	/// 指定の量のこれやぁチーズを消費できるかどうかを返します
	/// </summary>
	/// <param name="vol"></param>
	/// <returns></returns>
	public bool CanConsumeCheese( int vol )
	{
		// Zero or negative amounts are refused, so a successful reservation always carries a
		// positive volume.
		if( vol <= 0 )
		{
			return false;
		}
		// Only cheese already applied counts here, not a pending reservation: with 1 consumed, vol
		// 1 gives 2 ≤ 2 and passes, while with 2 consumed any positive vol fails.
		if( m_ConsumedCheeseVol + vol <= mc_LimitOfConsumeCheese )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// これやぁチーズを消費する動作を予約して、予約分を含めた消費量を返します
	/// </summary>
	/// <param name="action_id"></param>
	/// <param name="vol"></param>
	/// <returns></returns>
	public int ReserveConsumeCheese( int action_id, int vol )
	{
		// A successful call replaces any earlier reservation instead of adding to it, and returns
		// consumed plus reserved, e.g. 0 consumed and vol 1 gives 1; -1 signals refusal and leaves
		// the old reservation untouched.
		if( CanConsumeCheese( vol ) )
		{
			m_ReservedConsumeCheeseAction = action_id;
			m_ReservedConsumeCheeseVol = vol;
			return ( m_ConsumedCheeseVol + m_ReservedConsumeCheeseVol );
		}
		return -1;
	}

	/// <summary>
	/// これやぁチーズを消費した動作があった場合に、実際のこれやぁチーズを消費させます
	/// </summary>
	/// <returns></returns>
	public bool ApplyConsumeCheese()
	{
		// The reservation is applied only if the character in scene slot 0 is running the reserved
		// action right now; otherwise it is kept for a later call.
		BTL_CHARA_INFO pCharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( 0 );
		if( pCharaInfo != null )
		{
			if( m_ReservedConsumeCheeseAction == (int)pCharaInfo.ai_params.action_id )
			{
				if( m_ReservedConsumeCheeseVol > 0 )
				{
					// これやぁチーズを消費する
					m_ConsumedCheeseVol += m_ReservedConsumeCheeseVol;
					// 予約を解除する
					m_ReservedConsumeCheeseAction = 0;
					// Both fields are cleared so that a second ApplyConsumeCheese for the same
					// action returns false instead of consuming twice.
					m_ReservedConsumeCheeseVol = 0;
					// 使用済みのこれやぁチーズ
					dq_main.SaveData.AddShortFlag( 29, 1 );
					// False covers a missing scene-0 character, a different action and no pending
					// volume.
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 必要な祈りの数を返します
	/// </summary>
	public int GetRequiredInoriNum()
	{
		return mc_RequiredInoriNum;
	}

	/// <summary>
	/// 現在の祈りの数を返します
	/// </summary>
	/// <returns></returns>
	public int GetInoriNum()
	{
		return m_InoriNum;
	}

	/// <summary>
	/// 祈りの数をインクリメントします
	/// </summary>
	/// <returns></returns>
	public int IncrementInoriNum()
	{
		// There is no upper cap; the count can pass mc_RequiredInoriNum, which IsCompleteInoriNum
		// allows for by comparing with >=.
		return ++m_InoriNum;
	}

	/// <summary>
	/// 祈りの数が十分に達しているかどうかを返します
	/// </summary>
	/// <returns></returns>
	public bool IsCompleteInoriNum()
	{
		// After four IncrementInoriNum calls in a round this is true, and it stays true until
		// InitializeForBeginRound.
		return ( m_InoriNum >= mc_RequiredInoriNum );
	}

	/// <summary>
	/// 必要な結界士の数を返します
	/// </summary>
	/// <returns></returns>
	public int GetRequiredKenjaNum()
	{
		return mc_RequiredKenjaNum;
	}

	/// <summary>
	/// 現在の結界士の数を返します
	/// </summary>
	/// <returns></returns>
	public int GetKenjaNum()
	{
		return m_KenjaNum;
	}

	/// <summary>
	/// 結界士の数をカウントします
	/// </summary>
	/// <returns></returns>
	public int IncrementKenjaNum()
	{
		return  ++m_KenjaNum;
	}

	/// <summary>
	/// 結界の数が十分に達しているかどうかを返します
	/// </summary>
	/// <returns></returns>
	public bool IsCompleteKenjaNum()
	{
		// True from the seventh IncrementKenjaNum of a battle onward.
		return ( m_KenjaNum >= mc_RequiredKenjaNum );
	}

	/// <summary>
	/// バトルスタート時の初期化処理
	/// </summary>
	public void InitializeForBeginBattle()
	{
		//これやぁチーズ関連の初期化
		m_ConsumedCheeseVol = 0;
		// The pending reservation is cleared together with the consumed amount, so a reservation
		// from a previous battle cannot be applied in the next one.
		m_ReservedConsumeCheeseAction = 0;
		m_ReservedConsumeCheeseVol = 0;

		//結界士の数の初期化
		m_KenjaNum = 0;
	}

	/// <summary>
	/// ラウンドスタート時の初期化処理
	/// </summary>
	public void InitializeForBeginRound()
	{
		//祈りの数を初期化する
		m_InoriNum = 0;
	}

	//-------------------------------
	// 内部クラスメソッド
	//-------------------------------

	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		//実行一回限りで初期化を行う変数の初期化
		dq_battle_cond.m_PushedCharaInfoNum = 0;
		// The push state is reset here and not in InitializeForBeginBattle, so a pushed snapshot
		// survives a new battle start until it is popped.
		dq_battle_cond.m_IsPushedCharaInfo = false;

		//バトルスタート時に初期化する変数の初期化
		InitializeForBeginBattle();
	}

}
