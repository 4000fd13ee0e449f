#define UNITY_ASSERTIONS
using UnityEngine;
using UnityEngine.Assertions;

public class BTL_CHARA_INFO : CppClass	// "btl_mons.h"
{
	/// <summary>
	/// The charadata_bit constants share one int: bit 0 and bit 5 are single flags, and bits 1 to 3
	/// (mask value 14) hold a tension code, so NONE=0, LV1=2, LV2=4, HIGH=6 and SUPER=8 once
	/// masked.
	/// </summary>
	public const int BTL_CHARABIT_HIGHTENTION        = (1 << 0);								// ハイテンション
	public const int BTL_CHARABIT_SKIN_NONE          = (1 << 5);								// 皮膚系防具を装備していない
	public const int BTL_CHARABIT_HIT_MASK           = (1 << 1 | 1 << 2 | 1 << 3);				// 最高テンションレベルのビット
	public const int BTL_CHARABIT_HIT_TENSION_NONE   = (0 << 1);								// テンションレベル=0
	public const int BTL_CHARABIT_HIT_TENSION_LV1    = (1 << 1);								// テンションレベル=1
	public const int BTL_CHARABIT_HIT_TENSION_LV2    = (1 << 2);								// テンションレベル=2
	public const int BTL_CHARABIT_HIT_TENSION_HIGH   = (1 << 1 | 1 << 2);						// テンションレベル=3
	public const int BTL_CHARABIT_HIT_TENSION_SUPER  = (1 << 3);								// テンションレベル=4
	
	public int				unit_id;						// キャラクタID
	public int				first_unit_id;					// 増殖系モンスターが最初に配置した（７体仲間になる前の）キャラクタID
	public int				begin_unit_id;					// ラウンドの最初のユニットID
	public short			scene_id;						// パーティー並び順変更で使用
	public short			blur_scene_id;					// ぼかし用シーン番号
	public GROUP_ID			group_id;						// 敵の種類を指定するのに使用
	public short			group_list_id;					// 敵の都合を指定するのに使用
	public short			monster_sub_id;					// グループリスト番号（ラウンドごとの敵リストの順番）
	public BTLBASE_MOT_TYPE	base_motion_type;				// 基本モーション指定
	public BTLBASE_TEX_TYPE	base_tex_type;					// 基本テクスチャ指定
	public int				charadata_bit;					// モンスタービットは残しましょうね
	public MONSTER_DATA		mons_dat;						// モンスターデータ 
	public BTL_MOTION_PARAM	act_param;						// 行動・モーション情報
	public BTL_POS_INFO		pos_info;						// 位置情報
	public int				eoh_no;							// エフェクト再生用シーケンス番号
	public CSceneObjSeq		seq;							// エフェクト再生用シーケンス
	public bool				alive;							// 生存フラグ、死後まだ一度も評価されていないとき以外はfalseのはず
	public bool				escape;							// 逃亡フラグ、death発動前のみ生存
	public bool				draw;							// 描画フラグ、戦闘開始前のみfalse
	public bool				chr_blur;						// 攻撃ぼかし描画フラグ
	public float			alp_scl;						/* light  アンビエント倍率 */
	public mgLightInfo		linfo = new mgLightInfo();		/* light  */
	public DQ8Transform		pfrm_on;						// スカラーキャラクタ描画行列
	public float			clip_dist;						// スカラーキャラクタクリップ距離
	public float			clip_dec;						// スカラーキャラクタクリップ距離減衰率
	public long				pre_stat;						// pre_battle_statusの移管先
	public int				pre_sub_stat;					// pre_battle_statusの移管先
	public int				identification;					// 本体の個体キャラクタの場合は0、使いまわしキャラクタは識別可能な0以外の整数
	/// <summary>
	/// Indexed by actor_unit_id - 1000 in SetTameHit, so each of the four slots belongs to one HERO
	/// actor and keeps the highest tension bucket that actor hit this unit with.
	/// </summary>
	public sbyte[]			tame_hit_lv = new sbyte[4];		// キャラ毎、最高溜めレベルで攻撃時の溜めレベル	
	public bool				call_reserved;					// 登場予約フラグ
	public bool				call_reserved_tmp;				// 登場予約中途クリア用仮フラグ
	public bool				recycle_object;					// オブジェクト再利用時のリサイクルフラグ
	public bool				recycle_scene_id;				// シーン番号リサイクルフラグ
	public bool				recycle_group_id;				// グループ番号リサイクルフラグ
	public bool				recycle_group_list_id;			// グループリスト番号リサイクルフラグ
	public bool				recycle_monster_sub_id;			// モンスターサブ番号リサイクルフラグ
	public int				mosyasu_unit_id;				// もしゃすによって攻撃する対象の敵ID
	public bool				extinction;						// 消滅フラグ
	public bool				is_standby;						// 後詰フラグ
	public int				appear_round;					// 登場したラウンドナンバー
	public int				dead_round;						// 死亡したラウンドナンバー
	public short			dead_turn;						// 死亡したターンナンバー
	public bool				had_been_dead;					// 死亡したことがあるかフラグ
	public bool				interrupt;						// 割り込みフラグ
	public bool				revival;						// 復活後のキャラかフラグ
	public bool				extinct_for_join;				// 仲間合体消滅フラグ
	public int				metamorphose_unit_id;			// 変身対象となるユニットのID
	public bool				refresh_monster_sub_id;			// モンスターサブIDリフレッシュフラグ
	public int				before_unit_id;					// 変身前のユニットID
	public BTL_CHARA_INFO	tmp_migawari_to;				// 身替わり時の仮対象ユニットのポインタ
	public BTL_CHARA_INFO	tmp_migawari_from;				// 身替わり時の庇われ元ユニットのポインタ
	public int				kaishin_count;					// 会心の一撃発動カウンター
	public BTL_STS_PARAM	sts_param = new BTL_STS_PARAM();// 各種ステータス

	public BTL_AI_PARAM		ai_params = new BTL_AI_PARAM();	// モンスターAI管理用パラメーター

	/// <summary>
	/// Initialize both zero-clears the object and then sets its sentinels, so a new instance starts
	/// with unit_id -1 and IsEnable false.
	/// </summary>
	public BTL_CHARA_INFO()	// C++コンストラクタ
	{
		Initialize();
	}

	/// <summary>
	/// Copies every id, flag and counter from src. sts_param and ai_params go through their own
	/// Copy into this object's existing instances, and tame_hit_lv is filled element by element so
	/// the two units keep separate arrays; the other reference fields are assigned directly.
	/// </summary>
	public void Copy(BTL_CHARA_INFO src)
	{
		unit_id				= src.unit_id;
		first_unit_id		= src.first_unit_id;
		begin_unit_id		= src.begin_unit_id;
		scene_id			= src.scene_id;
		blur_scene_id		= src.blur_scene_id;
		group_id			= src.group_id;
		group_list_id		= src.group_list_id;
		monster_sub_id		= src.monster_sub_id;
		base_motion_type	= src.base_motion_type;
		base_tex_type		= src.base_tex_type;
		charadata_bit		= src.charadata_bit;
		mons_dat			= src.mons_dat;
		act_param			= src.act_param;
		pos_info			= src.pos_info;
		sts_param.Copy(src.sts_param);
		ai_params.Copy(src.ai_params);
		eoh_no				= src.eoh_no;
		seq					= src.seq;
		alive				= src.alive;
		escape				= src.escape;
		draw				= src.draw;
		chr_blur			= src.chr_blur;
		alp_scl				= src.alp_scl;
		pfrm_on				= src.pfrm_on;
		clip_dist			= src.clip_dist;
		clip_dec			= src.clip_dec;
		pre_stat			= src.pre_stat;
		pre_sub_stat		= src.pre_sub_stat;
		identification		= src.identification;
		for (int ii = 0; ii < tame_hit_lv.Length; ii++) {
			tame_hit_lv[ii]		= src.tame_hit_lv[ii];
		}
		call_reserved		= src.call_reserved;
		call_reserved_tmp	= src.call_reserved_tmp;
		recycle_object		= src.recycle_object;
		recycle_scene_id	= src.recycle_scene_id;
		recycle_group_id	= src.recycle_group_id;
		recycle_group_list_id	= src.recycle_group_list_id;
		recycle_monster_sub_id	= src.recycle_monster_sub_id;
		mosyasu_unit_id		= src.mosyasu_unit_id;
		extinction			= src.extinction;
		is_standby			= src.is_standby;
		appear_round		= src.appear_round;
		dead_round			= src.dead_round;
		dead_turn			= src.dead_turn;
		had_been_dead		= src.had_been_dead;
		interrupt			= src.interrupt;
		revival				= src.revival;
		extinct_for_join	= src.extinct_for_join;
		metamorphose_unit_id	= src.metamorphose_unit_id;
		refresh_monster_sub_id	= src.refresh_monster_sub_id;
		before_unit_id		= src.before_unit_id;
		tmp_migawari_to		= src.tmp_migawari_to;
		tmp_migawari_from	= src.tmp_migawari_from;
		kaishin_count		= src.kaishin_count;
	}

	#region アクセッサ

	/// <summary>
	/// キャラクタIDが設定済みかどうかのチェック
	/// </summary>
	public bool IsEnable()
	{
		// Initialize and ClearUnitInfo both store -1, so any negative id marks an empty slot.
		if( unit_id < 0 ) return false;
		return true;
	}
	
	// 未使用との予測が外れた！？
	public int IsEnableCamera()
	{
		// Fires an assertion if ever reached, then returns 0.
		Debug.AssertMsg( false, "未使用との予測が外れた！？" );
		return( 0 );
	}
	/// <summary>
	/// 味方サイドかどうかを返す
	/// </summary>
	/// <returns>The side.</returns>
	public GROUP_ABSID IsSide(){
		// HEROES and NPC count as the player side, MONSTERS1 to MONSTERS4 as the monster side, and
		// any other group id also falls back to PLAYER.
		if (group_id == GROUP_ID.HEROES || group_id == GROUP_ID.NPC) return GROUP_ABSID.PLAYER;	// 味方側
		if (group_id >= GROUP_ID.MONSTERS1 && group_id <= GROUP_ID.MONSTERS4) return GROUP_ABSID.MONSTER;	// 敵側
		return GROUP_ABSID.PLAYER;	// 特殊なID（味方と思っておけばよい）
	}

	/// <summary>
	/// 生存フラグの参照
	/// </summary>
	public bool IsAlive() { return alive; }

	/// <summary>
	/// 逃亡フラグの参照
	/// </summary>
	public bool IsEscape() { return escape; }

	/// <summary>
	/// 描画フラグの参照
	/// </summary>
	public bool IsDraw() { return draw; }

	/// <summary>
	/// もしゃすにより攻撃の対象となる敵IDの参照
	/// </summary>
	public int IsMosyasu() { return mosyasu_unit_id; }

	/// <summary>
	/// 後づめかどうかの参照
	/// </summary>
	public bool IsStandby() { return is_standby; }

	/// <summary>
	/// 消滅フラグの参照
	/// </summary>
	public bool IsExtinct() { return extinction | extinct_for_join; }

	#endregion

	#region i_battle_playからの移行関数群

	#region 状態ビットの設定
	/// <summary>
	/// ステータス設定
	/// </summary>
	/// <param name="st">ステータス値</param>
	public long SetState( long st, AI_STATUS_CTRL ctrl = AI_STATUS_CTRL.AI_STATUS_CTRL_OR )
	{
		// AI_STATUS_CTRL_SET replaces the whole mask, OR adds the bits in st, and AND_INV clears
		// them; any other ctrl leaves the flags untouched. In every case the resulting mask is
		// returned, e.g. flags 0b0110 with st 0b0010 and AND_INV gives 0b0100.
		if( ctrl == AI_STATUS_CTRL.AI_STATUS_CTRL_SET ) {
			ai_params.status_flag = st;
		}else if(ctrl == AI_STATUS_CTRL.AI_STATUS_CTRL_OR){
			ai_params.status_flag |= st;
		}else if(ctrl == AI_STATUS_CTRL.AI_STATUS_CTRL_AND_INV){
			ai_params.status_flag &= ~st;
		}
		
		return ai_params.status_flag;
	}

	/// <summary>
	/// 戦闘開始時ステータスの抽選・付与（眠る・恍惚）
	/// </summary>
	public long SetInitialState()
	{
		// Rolls the monster's opening status from its BTL_MONSTER_PARAM: all status bits are
		// cleared first, the rate enum picks a threshold, and the status fires when rand() % 100
		// is below it.
		BTL_MONSTER_PARAM mons_param = dq_battle_data.btlMonsterParam.GetMonsterParam( unit_id );
			
		SetState( 0L, AI_STATUS_CTRL.AI_STATUS_CTRL_SET );
			
		int rand_max = 0;
		bool do_on = false;

		// P50, P75 and P100 give thresholds 50, 75 and 100; P0 and unknown values give 0, which no
		// roll of 0..99 can beat, so the status never fires.
		switch( (INIT_STATUS_RATE)mons_param.initStatusRate ) {
		case INIT_STATUS_RATE.P50:
			rand_max = 50;
			break;
		case INIT_STATUS_RATE.P75:
			rand_max = 75;
			break;
		case INIT_STATUS_RATE.P100:
			rand_max = 100;
			break;
		case INIT_STATUS_RATE.P0:
		default:
			rand_max = 0;
			break;
		}

		if( (Conversion.rand() % 100) < rand_max ) {
			do_on = true;
		}

		if( do_on ) {
			// Each case passes a different status number to statTurnOn with the unit as both
			// target and source.
			switch( (INIT_STATUS)mons_param.initStatus ) {
			case INIT_STATUS.SLEEP:
				dq_battle.monsterAI.statTurnOn( this, 4, ACTION_LIST_E.NULL, this, STATUS_EFFECT_TYPE.SELF );
				break;
			case INIT_STATUS.MAHOKANTA:
				dq_battle.monsterAI.statTurnOn( this, 11, ACTION_LIST_E.NULL, this, STATUS_EFFECT_TYPE.SELF );
				break;
			case INIT_STATUS.TENSION_LEVEL_1:
			case INIT_STATUS.TENSION_LEVEL_2:
				dq_battle.monsterAI.statTurnOn( this, 12, ACTION_LIST_E.NULL, this, STATUS_EFFECT_TYPE.SELF );

				// 溜めレベルの設定
				sts_param.tame_level = 1;
				sts_param.tame_before = 0;
				sts_param.tame_count = 1;
				sts_param.tame_total = 1;
				// TENSION_LEVEL_1 leaves tame_level, tame_count and tame_total at 1;
				// TENSION_LEVEL_2 bumps all three to 2. tame_before stays 0 either way, and the
				// TAME bit is set so the flags match the level.
				if( mons_param.initStatus == (int)INIT_STATUS.TENSION_LEVEL_2 ) {
					sts_param.tame_level++;
					sts_param.tame_count++;
					sts_param.tame_total++;
				}
				SetState( (long)ACTION_TARGET_INFO.TAME, AI_STATUS_CTRL.AI_STATUS_CTRL_OR );
				break;
			case INIT_STATUS.NONE:
			default:
				break;
			}
		}

		return ai_params.status_flag;
	}
	#endregion

	#region 状態参照用
	/// <summary>
	//指定した状態にいるかどうか
	/// </summary>
	/// <value><c>true</c> if this instance check flag low the specified st; otherwise, <c>false</c>.</value>
	public bool CheckState( long st ) {
		// True when any bit of st is set, so a mask of several statuses asks whether at least one
		// applies.
		if( ( ai_params.status_flag & st ) != 0 ) return true;
		return false;
	}
	//現在の状態を取得する
	public long GetState() { return ai_params.status_flag; }

	//指定したステータスに対するサブステータスを返す
	public ACTION_SUBSTATUS_E GetSubState( int status_id ) {
		// A sub-status type of 0 or below means the status has no sub-status slot, so NULL is
		// returned instead of indexing substatus.
		int type_of_sub = dq_battle.monsterAI.convStatusToSubStatusType( status_id );
		if( type_of_sub > 0 ) {
			return ai_params.substatus[type_of_sub];
		}
		return ACTION_SUBSTATUS_E.NULL;
	}

	
	/// <summary>
	/// ステータス変更後の整合性の取れていないステータスの調整
	/// </summary>
	/// <param name="before_status">変更前のステータス</param>
	/// <param name="reset_round_flags">フラグのみリセットするか</param>
	public void AdjustStatusAll( long before_status = 0x7fffffff, bool reset_round_flags = false, bool reset_end_status = false, bool turn_end = false ){
		// 0x7fffffff is the default that means no previous mask was given. With one, before_off =
		// (before ^ st) & ~st keeps only bits that were on before and are off now, e.g. before
		// 0b1110 and now 0b0110 gives 0b1000.
		long st = ai_params.status_flag;
		long before_off = 0;
		if( before_status != 0x7fffffff ) {
			before_off = (before_status ^ st) & (~st);
		}
		// For each of the 39 low status bits that is currently off, the matching substatus, timer
		// and cause entries are reset, so data from a cleared status cannot linger.
		for( int i = 0; i < 39; i++ ) {
			long bit = 1L << i;
			int type_of_sub = dq_battle.monsterAI.convStatusToSubStatusType(i);
			if( (ai_params.status_flag & bit) == 0 ) {
				//もし、ステータスフラグが立っていないなら冗長なステータスはカットする
				if( type_of_sub > 0 ) {
					ai_params.substatus[type_of_sub]   = ACTION_SUBSTATUS_E.NULL;
				}
				ai_params.status_timer[i]              = 0;
				ai_params.cause_stat_chg[i]            = ACTION_LIST_E.NULL;
			}
		}
		
		//連続行動の属性が取れているのに発動ステータスが取れているなら属性を落とす
		if( ai_params.while_round_action != false ) {
			// A running continuous action is dropped once the status bit that started it is no
			// longer set.
			long bit = 1 << ai_params.while_round_action_status;
			if( ( ai_params.status_flag & bit ) == 0 ) {
				ai_params.while_round_action = false;
				ai_params.while_round_action_status = 0;
			}
		}
		
		// Round flags are wiped and ROUND_TURN_END is added before the released-status flags below
		// are ORed in, so a reset here never erases the flags raised by this same call.
		if( reset_round_flags == true ) {
			ai_params.roundFlags = 0;
		}
		
		if( reset_end_status == true ) {
			ai_params.end_status = BTL_END_STAT.NONE;
		}
		if( turn_end == true ) {
			ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_TURN_END;
		}
		
		//今回解除された状態に応じて処理を行う
		if( before_status != 0x7fffffff ) {
			// Each bit that was just cleared raises its own ROUND_* flag, e.g. 0x10 gives
			// ROUND_SLEEP and 8 gives ROUND_PALSY; adjustEndStatus reads these flags next.
			if( ( before_off & 0x40000 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_CONFUSE;
			}
			if( ( before_off & 0x10 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_SLEEP;
			}
			if( ( before_off & 8 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_PALSY;
			}
			if( ( before_off & 4 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_ASTRON;
			}
			if( ( before_off & 0x20000 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_MOSYASU;
			}
			if( ( before_off & 0x10000 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_MAHOKANTA;
			}
			if( ( before_off & 2 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_DOKUDOKU;
			}
			if( ( before_off & 0x80000 ) != 0 ) {
				ai_params.roundFlags |= (int)BTL_A_FLG_ROUND.ROUND_ODOROKI;
			}
		}
		
		// The end status is rebuilt from the flags adjusted above, using the same previous mask.
		adjustEndStatus( before_status );
	}

	/// <summary>
	/// Chooses one end status by priority: recovery flags raised this round first, then blocking
	/// statuses still set, then threaten reactions, then a newly set 0x8 bit. It returns true only
	/// when end_status ends up NONE. If nothing matches, the previous end_status is kept.
	/// </summary>
	public bool adjustEndStatus( long before_status = 0x7fffffff )
	{
		 //現在のステータス情報を取得
		long st = ai_params.status_flag;
		// Unlike AdjustStatusAll, this mask keeps bits that are on now and were off before, i.e.
		// newly set statuses, e.g. before 0b0000 and now 0b1000 gives 0b1000.
		long before_off = 0;
		
		if( before_status != 0x7fffffff ) {
			before_off = (before_status ^ st) & st;
		}
		
		//2013/07/03 逃亡不可状態の場合は終了ステータスを書き換えない
		if( ai_params.end_status == BTL_END_STAT.RUNAWAY_NG ) return false;

		//今回解除されたステータスに応じて終了ステータスを調整
		if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_CONFUSE ) != 0 ) {
			// The first round flag that matches wins: if both ROUND_CONFUSE and ROUND_SLEEP are
			// set, only CONFUSE_RECOVER is recorded. The supplier is the unit stored in
			// stat_chg_by for the related status.
			ai_params.end_status = BTL_END_STAT.CONFUSE_RECOVER;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.KONRAN ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_SLEEP ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.SLEEP_RECOVER;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.SLEEP ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_PALSY ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.PARALYSIS_RECOVER;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.SLEEP ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_ASTRON ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.RECOVERY;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.ASTRON ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_MOSYASU ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.RECOVERY;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.MOSUYASU ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_MAHOKANTA ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.RECOVERY;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.MAHOKANTA ];
		}else if( ( ai_params.roundFlags & (int)BTL_A_FLG_ROUND.ROUND_DOKUDOKU ) != 0 ) {
			ai_params.end_status = BTL_END_STAT.RECOVERY;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.DOKUDOKU ];

		//全滅以外の強制終了は、状態異常状況によって変化
		}else if( ( st & (long)ACTION_TARGET_INFO.ASTRON ) != 0 ) {
			// Reached only when no recovery flag was raised this round; then an active blocking
			// status decides the end status in the order ASTRON, PALSY, SLEEP.
			ai_params.end_status = BTL_END_STAT.ASTRON;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.ASTRON ];
		}else if( ( st & (long)ACTION_TARGET_INFO.PALSY ) != 0 ){
			ai_params.end_status = BTL_END_STAT.PARALYSIS;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.MAHAPALSY ];
		}else if( ( st & (long)ACTION_TARGET_INFO.SLEEP ) != 0 ){
			ai_params.end_status = BTL_END_STAT.SLEEP;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.SLEEP ];
			//サブ状態の絡むステータス
		}else if( ( st & (long)ACTION_TARGET_INFO.SUPENSION ) != 0 ){
			// The suspension sub-status picks the end status; a sub-status not listed below leaves
			// it NONE.
			BTL_END_STAT end_status = BTL_END_STAT.NONE;
			ACTION_SUBSTATUS_E stat_substat = GetSubState( 19 );

			switch( stat_substat ) {
			case ACTION_SUBSTATUS_E.ODOROKI:
				end_status = BTL_END_STAT.ODOROKI;
				break;
			case ACTION_SUBSTATUS_E.UTTORI:
				end_status = BTL_END_STAT.UTTORI;
				break;
			case ACTION_SUBSTATUS_E.MIBURUI:
				end_status = BTL_END_STAT.MIBURUI;
				break;
			case ACTION_SUBSTATUS_E.WARAI:
				end_status = BTL_END_STAT.WARAI;
				break;
			case ACTION_SUBSTATUS_E.ODOROKI2:
				end_status = BTL_END_STAT.ODOROKI2;
				break;
			case ACTION_SUBSTATUS_E.RYUJIN_FUIN:
				end_status = BTL_END_STAT.RYUUJIN;
				break;
			case ACTION_SUBSTATUS_E.NOROI:
				end_status = BTL_END_STAT.NOROI;
				break;
			case ACTION_SUBSTATUS_E.KOROBI:
				end_status = BTL_END_STAT.KOROBI;
				break;
			case ACTION_SUBSTATUS_E.KUBIWA:
				end_status = BTL_END_STAT.KUBIWA;
				break;
			case ACTION_SUBSTATUS_E.IBARA:
				end_status = BTL_END_STAT.IBARA;
				break;
			case ACTION_SUBSTATUS_E.UTTORI2:
				end_status = BTL_END_STAT.UTTORI2;
				break;
			case ACTION_SUBSTATUS_E.TOMADOU:
				end_status = BTL_END_STAT.TOMADOI;
				break;
			case ACTION_SUBSTATUS_E.ODORI:
				end_status = BTL_END_STAT.ODORI;
				break;
			case ACTION_SUBSTATUS_E.KOROBI2:
				end_status = BTL_END_STAT.KOROBI2;
				break;
			case ACTION_SUBSTATUS_E.ODOROKI3:
				end_status = BTL_END_STAT.SUKUMI;
				break;
			case ACTION_SUBSTATUS_E.KOORITSUKI:
				end_status = BTL_END_STAT.KOORITSUKI;
				break;
			case ACTION_SUBSTATUS_E.MITORERU:
				end_status = BTL_END_STAT.MITORE;
				break;
			}
			ai_params.end_status = end_status;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.SUSPENSION ];
		} else if ( ai_params.threaten == THREATEN.SURPRISED ) {
			// Threaten reactions have no causing unit, so the supplier is cleared to null.
			ai_params.end_status = BTL_END_STAT.TOMADOI;
			ai_params.end_status_supplier = null;
		} else if ( ai_params.threaten == THREATEN.NOREACTION ) {
			ai_params.end_status = BTL_END_STAT.NOREACTION;
			ai_params.end_status_supplier = null;
		}else if( ( before_off & 8 ) != 0 ){
			ai_params.end_status = BTL_END_STAT.PARALYSIS;
			ai_params.end_status_supplier = ai_params.stat_chg_by[ (int)ACTION_STATUS_ID.MAHAPALSY ];
		}

		// Reached also after the early RUNAWAY_NG return is skipped; any chosen end status makes
		// the result false.
		if( ai_params.end_status == BTL_END_STAT.NONE ) {
			return true;
		}
		return false;
	}

	//指定した状態になった原因となった技の名前を取得する
	public int GetCauseAction (int type){	// 未使用との予測が外れた！？
		// Asserts if called and always returns 0.
		Debug.AssertMsg( false, "未使用との予測が外れた！？" );
		return (0);
	}
	#endregion

	/// <summary>
	/// Xvcu0AddScalarHP
	/// </summary>
	/// <param name="add">Add.</param>
	/// <param name="add_true">Add true.</param>
	public int AddHp( int add, ref int add_true ) {
		// Adds add to current HP hp[1] and clamps the sum to 0..hp[0]; add_true receives the
		// change actually applied. E.g. max 100, current 90, add 30 gives 120, clamped to 100, so
		// add_true is 10 and 100 is returned.
		int org_val = sts_param.hp[1];
		int new_val = sts_param.hp[1] + add;
		if( new_val < 0 ) new_val = 0;
		if( sts_param.hp[0] < new_val ) new_val = sts_param.hp[0];
		sts_param.hp[1] = new_val;
		add_true = sts_param.hp[1] - org_val;
		return sts_param.hp[1];
	}
	/// <summary>
	/// Same as AddHp, with the applied change narrowed to short for callers that store it that way.
	/// </summary>
	public int AddHpS(int add, ref short add_true){
		int ret_val = 0;
		int ret = AddHp(add, ref ret_val);
		add_true = (short)ret_val;
		return ret;
	}
	/// <summary>
	/// Xkubta2
	/// </summary>
	/// <param name="add_true">Add true.</param>
	public int RecoverHpFull( ref int add_true ) {
		// Sets current HP straight to the current maximum; add_true is the difference, zero when
		// HP was already full.
		int org_val = sts_param.hp[1];
		int new_val = sts_param.hp[0];	// 現在最大ＨＰまで増やす。
		sts_param.hp[1] = new_val;
		add_true = sts_param.hp[1] - org_val;
		return sts_param.hp[1];
	}

	/// <summary>
	/// 仲間合体消滅
	/// </summary>
	public void ExtinctForJoin()
	{
		// Removes the unit by merging into an ally: HP 0, both extinction flags set, action_count
		// raised to action_count_max. The death round and turn are recorded only for units that
		// were not standing by.
		sts_param.hp[1]  = 0;
		extinct_for_join = true;
		extinction       = true;
		ai_params.action_count = ai_params.action_count_max;
		if( !is_standby ) {
			had_been_dead    = true;
			dead_round       = dq_battle_cond.GetCurrentBattleRound();
			dead_turn        = (short)btl_playdata.GetCurrentTurnCnt();
		}
	}

	/// <summary>
	/// 戦闘消滅（通常の死亡）
	/// </summary>
	public void Die(ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by, bool extinction = false) {
		// Death order matters: HP and action counts are zeroed first, then ResetTameLevel clears
		// tension, then ResetStatus(true) wipes statuses, adds DEAD because HP is 0 and
		// recalculates stats; DEAD is ORed again afterwards.
		sts_param.hp[1]        = 0;

		ai_params.action_count = 0;
		ai_params.action_count_max = 0;
		this.extinction      = extinction;
		is_standby           = false;
		dead_round           = dq_battle_cond.GetCurrentBattleRound();
		dead_turn = (short)btl_playdata.GetCurrentTurnCnt();
		// 溜め状態設定解除
		ResetTameLevel();
		// 状態異常解除
		ResetStatus(true);
		SetState( (long)ACTION_TARGET_INFO.DEAD, AI_STATUS_CTRL.AI_STATUS_CTRL_OR );
		// 講評・勝利時収穫計算はここで行う
		if( IsSide() == GROUP_ABSID.MONSTER ) {
			// Only monster-side deaths are passed to BtlResult with the killing action and unit;
			// HERO deaths increment the save data's dead count for this scene_id.
			dq_battle.BtlResult.Add( this, cause_action_id, caused_by );
		}
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			CSaveBattleData save = dq_main.SaveData.BattleData;
			save.AddDeadCount(scene_id);
		}
	}

	/// <summary>
	/// 戦闘消滅（死者蘇生不能）
	/// </summary>
	public void Escape( ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by ) {
		// 自陣営であれば後詰め、敵陣営であれば死亡するのは旧コードを踏襲
		if( IsSide() == GROUP_ABSID.PLAYER ) {
			// Player-side units are parked as standby and marked extinct; monster-side units die
			// with extinction set.
			is_standby = true;
			extinction = true;
		}else{
			Die( cause_action_id, caused_by, true );
		}
	}

	/// <summary>
	/// 戦闘消滅（「ばくはつのきのこ」などをシナリオで
	/// 実装しているが、すべて Escape でよいような）
	/// </summary>
	public void Disappear( ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by ) {
		// Routes straight to Escape, so side rules and results are identical.
		Escape( cause_action_id, caused_by );
	}

	/// <summary>
	/// ＨＰの割合を味方、敵ともに取る 
	/// </summary>
	public float CheckHpRate() {
		// A max HP of 0 returns 1.0 rather than dividing by zero; otherwise e.g. 30/120 gives
		// 0.25.
		if( sts_param.hp[0] == 0 ) return (float)1.0;
		return ( (float) sts_param.hp[1] / (float) sts_param.hp[0] );
	}

	/// <summary>
	/// 現在ＨＰの取得
	/// </summary>
	public int GetHp() {
		return sts_param.hp[1];
	}
	/// <summary>
	/// Fills maxhp from hp[0] and returns current HP hp[1].
	/// </summary>
	public int GetHp(ref int maxhp){
		maxhp = GetHpMax();
		return GetHp();
	}
	
	/// <summary>
	/// 現在ＭＰの取得
	/// </summary>
	public int GetMp() {
		return sts_param.mp[1];
	}
	/// <summary>
	/// Fills maxmp from mp[0] and returns current MP mp[1].
	/// </summary>
	public int GetMp(ref int maxmp){
		maxmp = GetMpMax();
		return GetMp();
	}
	
	/// <summary>
	/// 最大ＨＰ（戦闘中に増減しないパラメーター）を取得する
	/// </summary>
	public int GetHpMaxOrg()
	{
		// HERO units read the unmodified maximum from save data by scene_id, or 0 when UserData is
		// unavailable; other units have no separate original value, so their battle maximum is
		// returned.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetHpMaxOrg(scene_id);
		}else{
			//敵の場合は、戦闘中のHPが持つパラメータのみ
			return GetHpMax();
		}
	}

	/// <summary>
	/// 最大ＨＰの取得
	/// </summary>
	public int GetHpMax() {
		// Slot [0] holds the maximum and slot [1] the current value throughout this class.
		return sts_param.hp[0];
	}

	/// <summary>
	/// 最大ＭＰ（戦闘中に増減しないパラメーター）を取得する
	/// </summary>
	public int GetMpMaxOrg()
	{
		// Same split as GetHpMaxOrg: save data for HERO units, the battle maximum for others.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetMpMaxOrg(scene_id);
		}else{
			//敵の場合は、戦闘中のMPが持つパラメータのみ
			return GetMpMax();
		}
	}
			
	/// <summary>
	/// 最大ＭＰの取得
	/// </summary>
	public int GetMpMax() {
		return sts_param.mp[0];
	}

	/// <summary>
	/// 力(戦闘中に増減しないパラメーター）の取得
	/// </summary>
	public int GetStrengthOrg()
	{
		// The third argument to GetCharaParamOne picks the stat; the four *Org getters use 0, 2, 3
		// and 1 for strength, stamina, wisdom and agility, while non-HERO units return the stored
		// base slot.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetCharaParamOne(scene_id, 0, 0, -1) ;
		}else{
			//敵の場合は、戦闘中のステータスが持つパラメータのみ
			return sts_param.tikara[0];
		}
	}

	/// <summary>
	/// 守り(戦闘中に増減しないパラメーター）の取得
	/// </summary>
	public int GetStaminaOrg()
	{
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetCharaParamOne(scene_id, 2, 0, -1) ;
		}else{
			//敵の場合は、戦闘中のステータスが持つパラメータのみ
			return sts_param.stamina[0];
		}
	}

	/// <summary>
	/// 賢さ(戦闘中に増減しないパラメーター）の取得
	/// </summary>
	public int GetWisdomOrg()
	{
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetCharaParamOne(scene_id, 3, 0, -1) ;
		}else{
			//敵の場合は、戦闘中のステータスが持つパラメータのみ
			return sts_param.wisdom[0];
		}
	}

	/// <summary>
	/// 素早さ(戦闘中に増減しないパラメーター）の取得
	/// </summary>
	public int GetAgilityOrg()
	{
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			return dq_main.SaveData.UserData.GetCharaParamOne(scene_id, 1, 0, -1) ;
		}else{
			//敵の場合は、戦闘中のステータスが持つパラメータのみ
			return sts_param.agility[0];
		}
	}

	/// <summary>
	/// 最大ＨＰの設定
	/// </summary>
	public int SetHpMax( int hp_max )
	{
		// For HERO units CalcHpMax re-reads the maximum from save data, so the passed value only
		// sticks for other units, after clamping to 1..65535.
		sts_param.hp[0] = hp_max;
		CalcHpMax();
		return sts_param.hp[0];
	}

	/// <summary>
	/// 最大ＭＰの設定
	/// </summary>
	public int SetMpMax( int mp_max )
	{
		// MP is stored as short; CalcMpMax then clamps a non-HERO maximum to 0..255.
		sts_param.mp[0] = (short)mp_max;
		CalcMpMax();
		return sts_param.mp[0];
	}

	/// <summary>
	/// 力の設定
	/// </summary>
	public int SetPower( int power ) {
		// Every Set* stat method follows the same pattern: write the base slot, then let the
		// matching Calc* rebuild both slots.
		sts_param.tikara[0] = power;
		CalcPower();
		return sts_param.tikara[0];
	}

	/// <summary>
	/// 守りの設定
	/// </summary>
	public int SetStamina( int stamina )
	{
		sts_param.stamina[0] = stamina;
		CalcDefence();
		return sts_param.stamina[0];
	}

	/// <summary>
	/// 素早さの設定
	/// </summary>
	public int SetAgility( int agility ) {
		sts_param.agility[0] = (short)agility;
		CalcAgility();
		return sts_param.agility[0];
	}

	/// <summary>
	/// 賢さの設定
	/// </summary>
	public int SetWisdom( int wisdom ) {
		sts_param.wisdom[0] = (short)wisdom;
		CalcWisdom();
		return sts_param.wisdom[0];
	}

	/// <summary>
	/// 運の設定
	/// </summary>
	public int SetLuck( int luck ) {
		sts_param.luck[0] = (short)luck;
		CalcLuck();
		return sts_param.luck[0];
	}

	/// <summary>
	/// 成長による最大ＨＰの増加設定
	/// </summary>
	public int GrowUpHpMax( ref int add_val, bool with_hp=false ) {
		// HERO growth is applied to save data, which may adjust add_val through the ref; other
		// units add to the base maximum directly.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpHpMax( scene_id, ref add_val, with_hp );
		}else{
			sts_param.hp[0] += add_val;
			// Current HP rises with the maximum only if with_hp is set and the unit is still
			// alive, so a dead unit stays at 0.
			if( with_hp && sts_param.hp[1] > 0 )	sts_param.hp[1] += add_val;
		}
		CalcHpMax();
		return sts_param.hp[0];
	}

	/// <summary>
	/// 成長による最大ＭＰの増加設定
	/// </summary>
	public int GrowUpMpMax( ref int add_val, bool with_mp = false) {
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpMpMax( scene_id, ref add_val, with_mp );
		}else{
			sts_param.mp[0] += (short)add_val;
			// Unlike HP, current MP is raised whenever with_mp is set, without an alive check.
			if( with_mp == true ) sts_param.mp[1] += (short)add_val;
		}
		CalcMpMax();
		return sts_param.mp[0];
	}

	/// <summary>
	/// 成長による力の増加設定
	/// </summary>
	public int GrowUpTikara( ref int add_val ) {
		// HERO growth goes through save data; other units add add_val to the base slot, and
		// CalcPower then clamps and copies it into both slots.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpPower( scene_id, ref add_val );
		}else{
			sts_param.tikara[0] += add_val;
		}
		CalcPower();
		return sts_param.tikara[0];
	}

	/// <summary>
	/// 成長による素早さの増加設定
	/// </summary>
	public int GrowUpAgility( ref int add_val ) {
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpSpeed( scene_id, ref add_val );
		}else{
			sts_param.agility[0] += (short)add_val;
		}
		CalcAgility();
		return sts_param.agility[0];
	}

	/// <summary>
	/// 成長による守りの増加設定
	/// </summary>
	public int GrowUpStamina( ref int add_val ) {
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpMamori( scene_id, ref add_val );
		}else{
			sts_param.stamina[0] += add_val;
		}
		CalcDefence();
		return sts_param.stamina[0];
	}

	/// <summary>
	/// 成長による賢さの増加設定
	/// </summary>
	public int GrowUpWisdom(ref int add_val){
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpWisdom( scene_id, ref add_val );
		}else{
			sts_param.wisdom[0] += (short)add_val;
		}
		CalcWisdom();
		return sts_param.wisdom[0];
	}

	/// <summary>
	/// 成長による運の増加設定
	/// </summary>
	public int GrowUpLuck( ref int add_val ) {
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( !dq_main.SaveData.UserData )	return( 0 );	// オブジェクトが参照可能か
			dq_main.SaveData.UserData.GrowUpLuck( scene_id, ref add_val );
		}else{
			sts_param.luck[0] += (short)add_val;
		}
		CalcLuck();
		return sts_param.luck[0];
	}

	/// <summary>
	/// ユニット（パーティーメンバー、モンスター）の種類を取る
	/// </summary>
	public UNIT_CATEGORY GetUnitCategory() {
		// The category is worked out from unit_id alone, so changing unit_id can move a unit
		// between the HERO and non-HERO paths in every method here.
		return btl_chrinfo.get_unit_category(unit_id);
	}

	/// <summary>
	/// 移動系・呪文系の回避率合計を取る
	/// </summary>
	public int GetSpellDefence(SPELL_DEFENCE spell_kind) {
		// Starts from the unit's own resistance for this spell kind.
		int value = btl_chrinfo.get_spell_defence(unit_id, spell_kind);

		UNIT_CATEGORY unit_category = btl_chrinfo.get_unit_category( unit_id );
		// 装備品の最大値で上書き
		if( unit_category == UNIT_CATEGORY.HERO ) {
			// For HERO units the highest value across the five equipment slots replaces the base
			// value, provided at least one item gives a value of 0 or more; e.g. slots giving -1,
			// -1, 20, -1, 5 make 20 the result.
			int max_def = -1;
			for( int ii=0; ii<5; ii++ ) {
				short item_no = sts_param.equip_item_no[ii];
				int def = btlitemdata.getItemSpellDefence(item_no, (int)spell_kind);
				if( max_def < def ) {
					max_def = def;
				}
			}
			if( max_def >= 0 ) {
				value = max_def;
			}
		}

		return value;
	}

	/// <summary>
	//キャラごとの守備力の上限を取得する
	/// </summary>
	public int GetDefenceLimit()
	{
		// The cap on final defence: HERO units get base defence plus 200, capped at 999 (e.g. 850
		// gives 999); others get double base defence, capped at 65535 (e.g. 40000 gives 65535).
		int ret = sts_param.defence[0];
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			ret += 200;
			if( ret > 999 ) ret = 999;
		}else{
			ret *= 2;
			if( ret > 65535 ) ret = 65535;
		}

		return ret;
	}

	/// <summary>
	/// キャラごとの素早さの上限を取得する
	/// </summary>
	public int GetAgilityLimit(){
		// A fixed cap for every unit, used by CalcAgility to bound agility plus its modifier.
		return 999;
	}
	
	//キャラごとのて溜めレベルの最大値を取得する
	public int GetTameLevelLimit()
	{
		// HERO units use the configured tension limit; every other unit has a limit of 4.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			//コンフィグで設定した最大値を返却する
			return btl_chrinfo.getTensionLimit();
		}else{
			//モンスターの溜めレベル最大値は手打ちする
			return 4;
		}
	}

	/// <summary>
	//会心発動確率を加算する
	/// </summary>
	public float GetKaishinRate(){
		float rate = 0.0f;
		// One chance in 32 with the KAISHIN_UP skill bit, else 0.
		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.KAISHIN_UP) != 0 )	rate = (float)1.0/32.0f;
		return rate;
	}

	/// <summary>
	/// MP消費量軽減による行動のMP消費倍率を取得する
	/// </summary>
	public float GetUseMPRate(){
		float rate = 0.0f;
		// NO_MP_USE_S gives 0.75 and takes precedence over NO_MP_USE_L, which gives 0.50; 0 means
		// no reduction skill.
		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.NO_MP_USE_S) != 0 )		rate = 0.75f;
		else if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.NO_MP_USE_L) != 0 )	rate = 0.50f;
		return rate;
	}

	/// <summary>
	/// MP回復補正値を取得する
	/// </summary>
	public int GetMPAutoRecover(){
		int recover_min = 0;
		int recover_max = 0;

		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.MPKAIFUKU_UP) != 0 ){
			recover_min = 5;
			recover_max = 10;
		}

		// Without MPKAIFUKU_UP both bounds stay 0, so add is 1 and rand() % 1 makes the result 0;
		// with it the result is 5 plus rand() % 6.
		int add = recover_max - recover_min + 1;
		int mp_recover_add = recover_min + (Conversion.rand() % add);

		return mp_recover_add;
	}

	/// <summary>
	/// 見切り発動確率を取得する
	/// </summary>
	public float GetMikawashiRate(BTL_CHARA_INFO enemy){
		// A missing enemy gives 0 before its level is read.
		if( !enemy )	return 0.0f;

		int e_level = enemy.sts_param.level;
		float rate = 0.0f;

		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.MIKIRI) != 0 ){
			// Only applies with the MIKIRI skill, e.g. level 30 against 20 gives 0.5 while 29
			// against 20 gives 0.
			if( sts_param.level >= e_level + 10 ){	// 自レベルが相手より１０以上高い
				rate = 0.5f;
			}
		}
		return rate;
	}

	/// <summary>
	/// 見とれる発動確率を取得する
	/// </summary>
	public float GetMitoreruRate(){
		float rate = 0.0f;
		// MITORERU_UP (1/12) is checked before the smaller MITORERU_UP_S (1/24), so the larger
		// rate wins if both bits are set.
		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.MITORERU_UP) != 0 ){
			rate = 1.0f/12.0f;
		}else if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.MITORERU_UP_S) != 0 ){
			rate = 1.0f/24.0f;
		}
		return rate;
	}
	
	/// <summary>
	//剣装備によるキャラ固有の追加呪文が使用可能かどうか
	/// </summary>
	public bool EquipSwordEnabled(){
		bool ret = false;
		if( (sts_param.skill_effect & (int)btl_chrinfo.SKILL_BIT.BONUS_JUMON) != 0 ){
			ret = true;
		}
		return ret;
	}

	/// <summary>
	//キャラのスキルタイプを求める
	/// </summary>
	public int AnalyzeSkillEffect(){
		// Non-HERO units end with skill_effect 0, which clears every skill bit the rate getters
		// above test.
		int ret = 0;

		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			SKILL_INDEX_ID j_kind = SKILL_INDEX_ID.SKILL_ID_FIGHT;
			// With no weapon the fight skill line is used; otherwise the weapon's skill type
			// decides.
			if( 0 < GetEquipItemNo( EQUIP_ITEM.EQUIP_ITEM_WEAPON ) ) {
				j_kind = itemdata.GetItemSkillType( GetEquipItemNo( EQUIP_ITEM.EQUIP_ITEM_WEAPON ) );
				// ショートソード２組の場合
				if(scene_id==2 && j_kind == SKILL_INDEX_ID.SKILL_ID_SWORD){
					// For scene_id 2 a sword counts as the short sword skill line.
					j_kind = SKILL_INDEX_ID.SKILL_ID_SHORT_SWORD;
				}
			}
			// Save data fills ret with the skill bit mask for that skill line, and the mask is
			// cached in sts_param.skill_effect.
			dq_main.SaveData.UserData.GetCharaParamSkill( scene_id, j_kind, null, ref ret );
		}

		sts_param.skill_effect = ret;
		return ret;
	}

	/// <summary>
	/// キャラ状態の行動を取得する
	/// </summary>
	/// <returns><c>true</c>, if can action was caned, <c>false</c> otherwise.</returns>
	/// <param name="confuse_can_action">Confuse can action.</param>
	/// <param name="mosyasu_can_action">Mosyasu can action.</param>
	public bool CanAction( bool confuse_can_action = true, bool mosyasu_can_action = true ){
		// Every check can only turn the result off: standby, HP at or below 0, or any of the
		// listed status bits (including 0x20000000) blocks action.
		bool ret = true;

		if( IsStandby( ) )						ret = false;
		if( GetHp() <= 0 )						ret = false;
		if( ( ai_params.status_flag & ( (long)ACTION_TARGET_INFO.DEAD
			 | (long)ACTION_TARGET_INFO.ASTRON
			 | (long)ACTION_TARGET_INFO.PALSY
			 | (long)ACTION_TARGET_INFO.SLEEP
			 | (long)ACTION_TARGET_INFO.SUPENSION
			 | 0x20000000L ) ) != 0 ) {
			ret = false;
		}
		// Confusion and the MOUSUYASU status block action only when the caller passes false for
		// them; by default such units may still act.
		if( confuse_can_action == false && ( ai_params.status_flag & (long)ACTION_TARGET_INFO.CONFUSE ) != 0 ) {
			ret = false;
		}
		if( mosyasu_can_action == false && (ai_params.status_flag & (long)ACTION_TARGET_INFO.MOUSUYASU) != 0 ) {
			ret = false;
		}

		return ret;
	}

	/// <summary>
	//その行動がダメージを受けるかどうか
	/// </summary>
	public bool CanDamage(ACTION_DATA attack_action){
		// Dead or ASTRON units take no damage. The substitution test runs only when neither
		// applies: an action with PTN_MIGAWARI cannot hit a unit that has the MIGAWARI status.
		bool ret = true;
		if( GetHp() <= 0 )	ret = false;
		if( ( ai_params.status_flag & ( (long)ACTION_TARGET_INFO.DEAD
			 | (long)ACTION_TARGET_INFO.ASTRON ) ) != 0 ) {
			ret = false;
		}
		// 身替わり対象の場合かばえないので使えなくする
		else if( attack_action && (attack_action.effect_flags & (uint)ACTION_EFFECT_FLAGS.PTN_MIGAWARI) != 0 && (ai_params.status_flag & (long)ACTION_TARGET_INFO.MIGAWARI) != 0 ) {
			ret = false;
		}
		return ret;
	}
	
	/// <summary>
	//行動実施時にＭＰ量が足りているかどうかをチェックする
	/// </summary>
	public int CheckUseActionMP( ACTION_DATA check_action ){
		// Returns 1 when the action is affordable and 0 otherwise, including when check_action is
		// missing.
		int ret = 1;

		if( !check_action ) return( 0 );	// オブジェクトが参照可能か

		int usemp = GetUseMp( check_action.usedMP );
		int mpnow = GetMp();

		// A cost of 255 or more skips the plain comparison, e.g. MP 10 with a cost of 12 fails but
		// an all-MP cost of 255 does not.
		if( usemp < 255 && mpnow < usemp )	ret = 0;	// 最大ＭＰ255の場合全使用行動を参照しない
		// Any action with a positive cost, and every MAHOAGERU action, also fails at exactly 0 MP.
		if( usemp > 0 && mpnow == 0 )		ret = 0;
		if( check_action.effectType == ACTION_EFFECT_E.MAHOAGERU && mpnow == 0 )	ret = 0;
		
		return ret;
	}

	/// <summary>
	/// ＭＰが足りているかどうかをチェックする(CheckUseActionMP()とどちらがよい？すでにGetUseMp済みであるならこちら？ )
	/// </summary>
	public bool CheckUseMP( int use_mp ) {
		// Compares a cost already computed by GetUseMp against current MP.
		int mpnow = GetMp();
		return ( mpnow >= use_mp );
	}

	/// <summary>
	/// ＭＰを使用する（回復の場合には負の数を設定する。値は現在のＭＰ：ほとんどの場合マジックプロテクトを受けているので計算しなおす？count_hosei_mpとcalc_hosei_damageからもMPを使っている。）
	/// </summary>
	public int UseMp( int use_mp )
	{
		int mp_old = GetMp();
		// モンスター用キャラでＭＰが255(無限)なら減らない
		if( GetUnitCategory() != UNIT_CATEGORY.HERO && mp_old == 255 ) {
			// A non-HERO unit at 255 MP keeps its MP and reports the full cost as spent.
			return -use_mp;
		}
		// 戦闘テスト用
		if( DebugDefs.BATTLE_PRETENSE )	return -use_mp;

		// Spends through AddMp so MP cannot go below 0; the return is the amount actually taken,
		// e.g. MP 5 and a cost of 8 gives add_true -5, so 5 is returned.
		int add_true = 0;
		AddMp(-use_mp, ref add_true);
		return -add_true;
	}

	/// <summary>
	/// ＭＰ使用量を取得する
	/// </summary>
	public int GetUseMp( int use_mp ) {
		//装備による使用ＭＰを調べ返却
		int retval = dq_main.SaveData.UserData.GetUseMp( scene_id, use_mp, 1, GetMp() );
		// A negative result from save data means the unit has no party entry, so the raw cost is
		// used instead.
		if( retval < 0 )	// 該当キャラパーティーでないならそのまま参照	全状態呪文で参照されている
		{
			retval = use_mp;
			// Units with max MP 255 pay the raw cost; a cost of 255 means all current MP, or 1000
			// when MP is 0, so such actions cannot pass CheckUseMP at 0 MP.
			if( GetMpMax() == 255 )	return( use_mp );
			if( use_mp == 255 ) {
				retval = GetMp();
				if( retval == 0 )	retval = 1000;		// 仕様上はＭＰ０行動はMPを１０００消費するという定義になっている
			}
		}

		return retval;
	}

	/// <summary>
	/// ＭＰ使用量を取得する
	/// </summary>
	public int GetStdUseMp( int use_mp ) {
		//装備による使用ＭＰを調べ返却
		int retval = dq_main.SaveData.UserData.GetUseMp( scene_id, use_mp, 0, -1 );
		// Asks save data in mode 0 first and falls back to GetUseMp when no party entry is found.
		if( retval < 0 )	// 該当キャラパーティーでないならそのまま参照	全状態呪文で参照されている
		{
			retval = GetUseMp( use_mp );
		}

		return retval;
	}
	
	/// <summary>
	/// XvcmpMpFullback
	/// </summary>
	/// <param name="add">Add.</param>
	/// <param name="add_true">Add true.</param>
	public int AddMp( int add, ref int add_true ) {
		// Same clamp as AddHp but on MP: the sum is limited to 0..mp[0] and stored as short, e.g.
		// max 50, current 10, add -20 gives 0 with add_true -10.
		int org_val = sts_param.mp[1];
		int new_val = sts_param.mp[1] + add;
		if( new_val < 0 ) new_val = 0;
		if( sts_param.mp[0] < new_val ) new_val = sts_param.mp[0];
		sts_param.mp[1] = (short)new_val;
		add_true = sts_param.mp[1] - org_val;
		return sts_param.mp[1];
	}
	/// <summary>
	/// Xkmpx
	/// </summary>
	/// <param name="add_true">Add true.</param>
	public int RecoverMpFull( ref int add_true ) {
		// Sets current MP to the current maximum; add_true is the gain.
		int org_val = sts_param.mp[1];
		int new_val = sts_param.mp[0];	// 現在最大ＭＰまで増やす。
		sts_param.mp[1] = (short)new_val;
		add_true = sts_param.mp[1] - org_val;
		return sts_param.mp[1];
	}
	
	/// <summary>
	//装備番号を参照して返す
	/// </summary>
	public int GetEquipItemNo(EQUIP_ITEM id){
		// EQUIP_ITEM_NUM is the count of slots, not a slot, so -1 is returned instead of reading
		// past the array.
		if( id == EQUIP_ITEM.EQUIP_ITEM_NUM ) return -1;
		return ( sts_param.equip_item_no[(int)id] );
	}

	/// <summary>
	/// 戦闘ポイントの取得
	/// </summary>
	public int GetSkillPoint()
	{
		// Only enabled HEROES units have skill points; the weapon in the weapon slot chooses which
		// skill_point entry is read.
		if( !IsEnable() ) return( 0 );
		if( group_id != GROUP_ID.HEROES ) return( 0 );

		int elem_no = player_grow.get_skill_point_elemno( scene_id, sts_param.equip_item_no[(int)EQUIP_ITEM.EQUIP_ITEM_WEAPON] );
		return( sts_param.skill_point[elem_no] );
	}
	#endregion
	
	/// <summary>
	//モーション指定を行う
	/// </summary>
	public string GetNowBaseMotion(){

		// Null comes back when act_param is missing or the motion type is outside 0..14.
		if( !act_param ) return null;	// オブジェクトが参照可能か
		if((int)base_motion_type < 0 || 15 <= (int)base_motion_type){
			return null;
		}

		// YOWARI, POISON_HIGH and POISON all share the WEAK motion; a type with no case falls
		// through to STAND.
		switch(base_motion_type){
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI:			// 弱り気味
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.WEAK) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE:			// 防御
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.SHIELD) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS:		// マヒ（キズ息・金縛り）
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.PARALYZE) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_SLEEP:			// ねむり
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.SLEEP) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEAD:			// 死亡
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.DEAD) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE_NON:		// カウンター
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.GUARD) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON_HIGH:		// 弱り気味
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.WEAK) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON:			// 弱り気味
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.WEAK) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_DANCE:			// 踊り
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.DANCE) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_LAUGH:			// 笑い
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.LAUGH) );
		case BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN:			// こけモーション
			return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.DOWN) );
		}
		return ( btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.STAND) );
	}
	
	/// <summary>
	//モーション指定を行う
	/// </summary>
	public void SetNowBaseMotType( BTLBASE_MOT_TYPE mottype ){
		// NONCTRL acts as "leave unchanged", so passing it never overwrites the current motion.
		if( mottype == BTLBASE_MOT_TYPE.BTLBASE_MOT_NONCTRL ) return ;

		base_motion_type = mottype;
		// Out-of-range types are replaced with NONCTRL and logged.
		if( (int)base_motion_type >= 15 ) {
			// 異常なので暫定処置
			base_motion_type = BTLBASE_MOT_TYPE.BTLBASE_MOT_NONCTRL;
			BattleDebug.Log( "\n\nERROR : SetNowBaseMotType() : " + base_motion_type + " \n\n\n" );
		}
		
		return;
	}
	/// <summary>
	//ベースモーション参照を行う
	/// </summary>
	public BTLBASE_MOT_TYPE GetNowBaseMotType(){
		return( base_motion_type );
	}

	/// <summary>
	/// ベーステクスチャタイプの参照を行う
	/// </summary>
	public BTLBASE_TEX_TYPE GetNowBaseTexType() {
		return base_tex_type;
	}
	/// <summary>
	/// ベーステクスチャタイプの設定を行う
	/// </summary>
	public void SetNowBaseTexType( BTLBASE_TEX_TYPE textype ) {
		// Texture types outside 0..5 are ignored and the old type is kept.
		if( (int)textype < 0 || (int)textype >= 6 ) return;
		base_tex_type = textype;
	}

	/// <summary>
	/// 広範囲ステータスが有効な攻撃かどうか
	/// </summary>
	/// <param name="depend_action">Depend action.</param>
	public bool IsExtendedRangeOfAttack( bool depend_action=false ) {
		// Starts from the range flag CalcPower set from the equipped weapon.
		bool ret = sts_param.is_extended_range_of_attack;
		// action指定があった場合はactionの同フラグがセットされている時のみ有効とする
		if( depend_action == true && (int)ai_params.action_id > 0 ) {
			// When depend_action is set and an action is chosen, the current action must also
			// carry PHY_EXTEND; if its data is missing the unit flag is returned unchanged.
			if( !ai_params.p_action_data ) return( ret );	// オブジェクトが参照可能か
			if( ( (uint)ACTION_EFFECT_FLAGS.PHY_EXTEND & ai_params.p_action_data.effect_flags ) == 0 ) {
				ret = false;
			}
		}
		return ret;
	}

	/// <summary>
	/// キャラ装備品にたてが含まれているかどうか
	/// </summary>
	public bool IsEquipShield() {
		return sts_param.is_equipped_shield;
	}
	
	/// <summary>
	//溜めレベルの係数を加味せず設定を行う
	/// </summary>
	public void AddTameLevel( int add=1, bool allow_add_tame_level = true,bool absolute_tension_max = false ){
		int level_limit;

		// tame_before keeps the level from before this call so GetTensionLevel can tell a fresh
		// SUPER or HIGH from one that was already reached.
		sts_param.tame_before = sts_param.tame_level;
		
		// tame_count moves with add in either direction and is bounded to 0..0x7ffe; tame_total
		// only grows, on positive adds.
		sts_param.tame_count += (short)add;
		sts_param.tame_count = (short)btl_chrinfo.IN_RANGE(sts_param.tame_count, 0, 0x7fff-1);
		if(add > 0){
			sts_param.tame_total += (short)add;
			sts_param.tame_total = (short)btl_chrinfo.IN_RANGE(sts_param.tame_total,0, 0x7fff-1);
		}
		
		level_limit = GetTameLevelLimit();
		
		// With allow_add_tame_level false only the counters change and the level stays as it was.
		if(allow_add_tame_level){
			sts_param.tame_level += (short)add;
			sts_param.tame_level = (short)btl_chrinfo.IN_RANGE(sts_param.tame_level,0,level_limit);
		}
		
		// The TAME bit is kept in step with the level: set while it is above 0, cleared at 0.
		if(sts_param.tame_level>0){
			SetState((long)ACTION_TARGET_INFO.TAME, AI_STATUS_CTRL.AI_STATUS_CTRL_OR);
		}else{
			SetState((long)ACTION_TARGET_INFO.TAME, AI_STATUS_CTRL.AI_STATUS_CTRL_AND_INV);
		}
	}

	/// <summary>
	/// 現在の溜めレベルを取得する
	/// </summary>
	public int GetTameLevel(){
		return sts_param.tame_level;
	}
	
	/// <summary>
	/// 1ラウンド前の溜めレベルを取得する
	/// </summary>
	public int GetTameBefore(){
		return sts_param.tame_before;
	}

	/// <summary>
	/// バトル内での実行毎に加算される溜めレベルを取得する
	/// </summary>
	public int GetTameCount(){
		return sts_param.tame_count;
	}

	/// <summary>
	/// バトル内での一生溜めレベルを取得する
	/// </summary>
	public int GetTameTotal(){
		return sts_param.tame_total;
	}
	
	/// <summary>
	/// 溜めレベルを0に戻す
	/// </summary>
	public void ResetTameLevel(){
		// Saves the old level into tame_before, zeroes level and count but keeps tame_total, and
		// clears the TAME bit.
		sts_param.tame_before = sts_param.tame_level;
		sts_param.tame_level = 0;
		sts_param.tame_count = 0;
		SetState((long)ACTION_TARGET_INFO.TAME, AI_STATUS_CTRL.AI_STATUS_CTRL_AND_INV);
	}

	/// <summary>
	/// 現在の溜めレベルを効果値をもとに取得し返却する
	/// </summary>
	public int GetEffectiveTameLevel() {
		// Returns the stored level as is; only the overload with an argument bounds it to the
		// limit.
		return GetTameLevel();
	}

	/// <summary>
	/// 任意の溜めレベルを効果値をもとに取得し返却する
	/// </summary>
	public int GetEffectiveTameLevel( int tame_level ) {
		// Bounds the given level to 0..GetTameLevelLimit, so a monster's level stays within 0..4.
		int level_limit = GetTameLevelLimit();

		int tmp_tame_lv = btl_chrinfo.IN_RANGE( tame_level, 0, level_limit );
		return tmp_tame_lv;
	}
	
	/// <summary>
	/// 現在の溜めレベルを基にテンションゲージの増加値を返却する
	/// </summary>
	public int GetTensionVolume(){
		// Uses the stored level, which the overload bounds before the lookup.
		return GetTensionVolume( sts_param.tame_level );
	}

	/// <summary>
	/// テンションゲージの増加値を返却する
	/// </summary>
	public int GetTensionVolume( int tame_level ) {
		// The level is bounded to the unit's limit before the gauge table is looked up.
		int level_limit = GetTameLevelLimit();
		int tame_lv= btl_chrinfo.IN_RANGE( tame_level, 0, level_limit );
		return btl_chrinfo.get_tension_volume(tame_lv);
	}

	/// <summary>
	/// 現在の溜めレベルを基に自キャラの溜めによるパワーアップの割合を返却する
	/// </summary>
	public float GetTamePowerRate(){
		return GetTamePowerRate( sts_param.tame_level );
	}

	/// <summary>
	/// 任意の溜めレベルを基に自キャラの溜めによるパワーアップの割合を返却する
	/// </summary>
	public float GetTamePowerRate( int tame_level ) {
		// The power rate table is looked up per side as well as per bounded level.
		GROUP_ABSID action_side = IsSide();
		int level_limit;
		
		level_limit = GetTameLevelLimit();
		int tmp_tame_lv = btl_chrinfo.IN_RANGE( tame_level, 0, level_limit );
		
		float rate = btl_chrinfo.get_tame_power_rate( action_side, tmp_tame_lv );
		return rate;
	}
	
	/// <summary>
	/// 現在の溜めレベルを取得し返却する
	/// </summary>
	public TENSION_LEVEL GetTensionLevel(){
		// Passes the stored previous level so reaching the top can be told apart from staying
		// there.
		return GetTensionLevel( (int)sts_param.tame_level, (int)sts_param.tame_before );
	}
	
	/// <summary>
	/// 任意の溜めレベルを取得し返却する
	/// </summary>
	public TENSION_LEVEL GetTensionLevel( int tame_level, int tame_before=-1 ) {
		int level_limit;
		
		level_limit = GetTameLevelLimit();
		int tmp_tame_lv = btl_chrinfo.IN_RANGE( tame_level, 0, level_limit );
		int tmp_tame_before= btl_chrinfo.IN_RANGE( tame_before, 0, level_limit );
		// With no previous level given, the current level stands in for it, so a level at the top
		// is reported as the OVER_ variant.
		if( tame_before < 0 ) tmp_tame_before = tmp_tame_lv;
		
		TENSION_LEVEL kind = TENSION_LEVEL.UNKNOWN;
		
		// SUPER can only be reported when the limit reaches SUPER, and HIGH only when the limit
		// equals HIGH; the previous level then picks the plain or OVER_ form.
		if( tmp_tame_lv < 1 ) {
			kind  = TENSION_LEVEL.NONE;
		} else if( tmp_tame_lv >= (int)TENSION_LEVEL.SUPER   && level_limit >= (int)TENSION_LEVEL.SUPER ) {
			//コンフィグでテンションレベルステップ４以上のとき値は４扱いになる
			if( tmp_tame_before < (int)TENSION_LEVEL.SUPER ){
				kind = TENSION_LEVEL.SUPER;
			}else{
				kind = TENSION_LEVEL.OVER_SUPER;
			}
		} else if( tmp_tame_lv >= (int)TENSION_LEVEL.HIGH    && level_limit == (int)TENSION_LEVEL.HIGH ) {
			//コンフィグでテンションレベルステップ３のとき値は３扱いになる
			if( tmp_tame_before < (int)TENSION_LEVEL.HIGH ){
				kind = TENSION_LEVEL.HIGH;
			}else{
				kind = TENSION_LEVEL.OVER_HIGH;
			}
		} else if( tmp_tame_lv >= (int)TENSION_LEVEL.LV2 && tmp_tame_lv < level_limit ) {
			// Below the limit and at or above LV2 counts as LV2; from LV1 up to LV2 counts as LV1.
			kind = TENSION_LEVEL.LV2;
		} else if( tmp_tame_lv >= (int)TENSION_LEVEL.LV1 && tmp_tame_lv < (int)TENSION_LEVEL.LV2 ) {
			kind = TENSION_LEVEL.LV1;
		}else{
			kind = TENSION_LEVEL.UNKNOWN;
		}
		
		return kind;
	}

	/// <summary>
	/// Records the highest tension bucket a HERO attacker has hit this unit with; non-HERO actors
	/// are ignored.
	/// </summary>
	public void SetTameHit( int actor_unit_id, int actor_tame_level=-1 ) {
		if( btl_chrinfo.get_unit_category( actor_unit_id ) != UNIT_CATEGORY.HERO ) return;

		// HERO unit ids are expected to start at 1000, so the index lands in the four-entry
		// tame_hit_lv array.
		int ii = actor_unit_id - 1000;
		int org_tame = tame_hit_lv[ii];
		int cmp_tame = 0;

		// The attacker's level is rounded down to the nearest named tension bucket before
		// comparing.
		if( actor_tame_level >= (int)TENSION_LEVEL.SUPER ) {
			cmp_tame = (int)TENSION_LEVEL.SUPER;
		} else if( actor_tame_level >= (int)TENSION_LEVEL.HIGH ) {
			cmp_tame = (int)TENSION_LEVEL.HIGH;
		} else if( actor_tame_level >= (int)TENSION_LEVEL.LV2 ) {
			cmp_tame = (int)TENSION_LEVEL.LV2;
		} else if( actor_tame_level >= (int)TENSION_LEVEL.LV1 ) {
			cmp_tame = (int)TENSION_LEVEL.LV1;
		} else {
			cmp_tame = (int)TENSION_LEVEL.NONE;
		}

		// Only a higher bucket is stored and reported to BtlResult, so a later weaker hit never
		// lowers the record.
		if( org_tame < cmp_tame ) {
			tame_hit_lv[ii] = (sbyte)cmp_tame;
			dq_battle.BtlResult.UpdateTameHit( this, ii, cmp_tame );
		}
	}

	/// <summary>
	/// 最大HP演算
	/// </summary>
	/// <returns></returns>
	public int CalcHpMax() {
		// Rebuilds max HP: HERO units take the maximum from save data, others keep the stored one.
		int new_hp = sts_param.hp[0];
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			// 最大HP
			new_hp = dq_main.SaveData.UserData.GetHp( scene_id, GETUSER_PARAM.GETUSER_PARAM_MAX );
		}
		// HERO maxima are clamped to 1..999 and others to 1..65535, so max HP is never 0 after
		// this call.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( new_hp < 1 ) new_hp = 1;
			if( new_hp > 999 ) new_hp = 999;
		}else{
			if( new_hp < 1 ) new_hp = 1;
			if( new_hp > 65535 ) new_hp = 65535;
		}

		//戦闘中のHPパラメータに設定される
		sts_param.hp[0] = new_hp;

		//戦闘中のHPパラメータをチェックする
		if( sts_param.hp[1] < 0 ) sts_param.hp[1] = 0;
		// Current HP is then pulled into 0..max, e.g. current 150 with a new max of 120 becomes
		// 120.
		if( sts_param.hp[1] > sts_param.hp[0] ) sts_param.hp[1] = sts_param.hp[0];

		return new_hp;
	}

	/// <summary>
	/// Calculates the mp max.
	/// </summary>
	/// <returns>MpMax.</returns>
	public int CalcMpMax() {
		// Same as CalcHpMax for MP, but the lower bound is 0 and non-HERO units cap at 255.
		int new_mp = sts_param.mp[0];
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			new_mp = dq_main.SaveData.UserData.GetMp(scene_id, GETUSER_PARAM.GETUSER_PARAM_MAX);
		}
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			if(new_mp < 0) new_mp = 0;
			if(new_mp > 999) new_mp = 999;
		} else {
			if(new_mp < 0) new_mp = 0;
			if(new_mp > 255) new_mp = 255;
		}

		sts_param.mp[0] = (short)new_mp;

		// Current MP is kept within 0..max after the maximum changes.
		if(sts_param.mp[1] < 0) sts_param.mp[1] = 0;
		if(sts_param.mp[1] > sts_param.mp[0]) sts_param.mp[1] = sts_param.mp[0];
		return new_mp;
	}

	/// <summary>
	/// 力演算
	/// </summary>
	public int CalcPower() {
		// tikara is the raw strength and power the final attack value; for non-HERO units both
		// start from tikara[0].
		int new_pow = sts_param.tikara[0];
		int new_pow2 = new_pow;
		bool j_area_on = false;
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			// Save data fills a seven-entry array: mode 0 gives base strength in data[0], mode 1
			// gives attack power in data[0].
			int[] data = new int[7];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 0, -1);
			new_pow = data[0];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 1, -1);
			new_pow2 = data[0];
			// Any of the five listed weapon ranges marks attacks as extended range, which
			// IsExtendedRangeOfAttack reads; non-HERO units always end with false.
			if((defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(scene_id) == defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_MUTI_RANGE_GROUP
			 || (defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(scene_id) == defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_MUTI_RANGE_ALL
			 || (defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(scene_id) == defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_BOOMERANG_RANGE_ALL
			 || (defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(scene_id) == defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_TEKKYUU_RANGE_GROUP
			 || (defbtlitem_param.WEPITEM_MUTI_RANGE_)dq_main.SaveData.UserData.BtlActionRange(scene_id) == defbtlitem_param.WEPITEM_MUTI_RANGE_.WEPITEM_TEKKYUU_RANGE_ALL) {
				j_area_on = true;
			}
		}
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( new_pow < 0 ) new_pow = 0;
			if( new_pow > 999 ) new_pow = 999;
			if( new_pow2 < 0 ) new_pow2 = 0;
			if( new_pow2 > 999 ) new_pow2 = 999;
		}else{
			if( new_pow < 0 ) new_pow = 0;
			if( new_pow > 65535 ) new_pow = 65535;
			if( new_pow2 < 0 ) new_pow2 = 0;
			if( new_pow2 > 65535 ) new_pow2 = 65535;
		}

		// Both slots of both values get the same clamped numbers, so no modifier is kept for
		// strength or power.
		sts_param.tikara[0] = new_pow;
		sts_param.power[0]  = new_pow2;
		sts_param.tikara[1] = new_pow;
		sts_param.power[1]  = new_pow2;
		// Returns the attack value rather than raw strength.
		sts_param.is_extended_range_of_attack = j_area_on;

		return new_pow2;
	}

	/// <summary>
	/// 素早さ演算
	/// </summary>
	public int CalcAgility() {
		// HERO agility comes from data[1] of save data mode 1; every unit is then clamped to
		// 0..999.
		int new_agi = sts_param.agility[0];
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			int[] data = new int[7];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 1, -1);
			new_agi = data[1];
		}
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			if(new_agi < 0) new_agi = 0;
			if(new_agi > 999) new_agi = 999;
		} else {
			if(new_agi < 0) new_agi = 0;
			if(new_agi > 999) new_agi = 999;
		}

		sts_param.agility[0] = (short)new_agi;
		// The battle value is base plus agility_mod, limited to 0..GetAgilityLimit.
		int after_agi = new_agi + sts_param.agility_mod;
		int agi_limit = GetAgilityLimit();
		if(after_agi > agi_limit) {
			after_agi = agi_limit;
		} else if(after_agi < 0) {
			after_agi = 0;
		}

		sts_param.agility[1] = (short)after_agi;
		// The modifier is rewritten so base plus modifier equals the stored result, e.g. base 100
		// with modifier 950 gives 999 and a modifier of 899.
		sts_param.agility_mod = (short)(after_agi - new_agi);

		return after_agi;
	}

	/// <summary>
	/// 守り演算
	/// </summary>
	public int CalcDefence() {
		// stamina is the raw stat and defence the defence value; HERO units read both from
		// data[2], in save data modes 0 and 1.
		int new_det = sts_param.stamina[0];
		int new_det2 = new_det;
		bool j_shield_on = false;
		if(GetUnitCategory() == UNIT_CATEGORY.HERO) {
			int[] data = new int[7];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 0, -1);
			new_det = data[2];

			// Any item number above 0 in equipment slot 2 counts as an equipped shield.
			int sync_item_no = dq_main.SaveData.UserData.GetNowEquipNo(scene_id, 2);
			if(sync_item_no > 0) {
				j_shield_on = true;
			}

			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 1, -1);
			new_det2 = data[2];

		}
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( new_det < 0 ) new_det = 0;
			if( new_det > 999 ) new_det = 999;
			if( new_det2 < 0 ) new_det2 = 0;
			if( new_det2 > 999 ) new_det2 = 999;
		}else{
			if( new_det < 0 ) new_det = 0;
			if( new_det > 65535 ) new_det = 65535;
			if( new_det2 < 0 ) new_det2 = 0;
			if( new_det2 > 65535 ) new_det2 = 65535;
		}

		// defence[0] has to be set before GetDefenceLimit runs, because the limit is derived from
		// it.
		sts_param.stamina[0]  = new_det;
		sts_param.defence[0]  = new_det2;

		// Final defence is base plus defence_mod, bounded to 0..limit, and the modifier is
		// rewritten to the part actually applied.
		int after_det = new_det2 + sts_param.defence_mod;
		
		int def_limit = GetDefenceLimit();

		if( after_det > def_limit ) {
			after_det = def_limit;
		}else if( after_det < 0 ) {
			after_det = 0;
		}

		sts_param.stamina[1]  = new_det;
		sts_param.defence[1]  = after_det;
		sts_param.is_equipped_shield = j_shield_on;
		sts_param.defence_mod = (short)(after_det - new_det2);
		
		//該当状態の場合は最終守備力を0とする
		if( ( ai_params.status_flag & 0x2000000000L ) != 0 ){
			// Status bit 0x2000000000 forces final defence to 0 after everything else; the
			// modifier still keeps its value.
			sts_param.defence[1] = 0;
		}

		return after_det;
	}

	/// <summary>
	/// 賢さ演算
	/// </summary>
	public int CalcWisdom(){
		// HERO wisdom comes from data[3] of save data mode 1; non-HERO wisdom has only a lower
		// bound of 0.
		int new_wis = sts_param.wisdom[0];
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			int[] data = new int[7];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 1, -1);
			new_wis = data[3];
		}
		// Both slots are given the clamped value; wisdom has no modifier.
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( new_wis < 0 ) new_wis = 0;
			if( new_wis > 999 ) new_wis = 999;
		}else{
			if( new_wis < 0 ) new_wis = 0;
		}

		sts_param.wisdom[0] = (short)new_wis;
		sts_param.wisdom[1] = (short)new_wis;

		return new_wis;
	}

	/// <summary>
	/// 運演算
	/// </summary>
	public int CalcLuck() {
		// HERO luck comes from data[4] of save data mode 1; every unit is clamped to 0..999 and
		// both slots get the result.
		int new_luck = sts_param.luck[0];
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			int[] data = new int[7];
			dq_main.SaveData.UserData.GetCharaParam(scene_id, data, 1, -1);
			new_luck = data[4];
		}
		if( GetUnitCategory() == UNIT_CATEGORY.HERO ) {
			if( new_luck < 0 ) new_luck = 0;
			if( new_luck > 999 ) new_luck = 999;
		}else{
			if( new_luck < 0 ) new_luck = 0;
			if( new_luck > 999 ) new_luck = 999;
		}

		sts_param.luck[0] = (short)new_luck;
		sts_param.luck[1] = (short)new_luck;

		return new_luck;
	}

	/// <summary>
	/// pxvcupDefense
	/// </summary>
	/// <param name="up_percent">Up percent.</param>
	public int UpDefense( float up_percent ) {
		// Recalculates first so the percentage is taken from the current base defence, e.g. base
		// 200 and 50 percent adds 100 to the modifier; the return is the change in final defence
		// after the limit.
		int org_val = sts_param.defence[1];
		CalcDefence();
		int add_val = (int)( ( sts_param.defence[0] * up_percent ) / 100.0f);
		sts_param.defence_mod += (short)add_val;
		CalcDefence();
		int hosei = sts_param.defence[1];
		return hosei - org_val;
	}

	/// <summary>
	/// ダウン防御
	/// </summary>
	public int DownDefense( float down_percent ) {
		// A negative percentage makes UpDefense lower the modifier by the same formula.
		return UpDefense( -down_percent );
	}

	/// <summary>
	/// 防御状態回復
	/// </summary>
	public int RecoverDefense() {
		int org_val = sts_param.defence[1];
		// Dropping the modifier to 0 and recalculating returns the unit to its plain defence; the
		// return is the change.
		sts_param.defence_mod = 0;
		CalcDefence();
		int hosei = sts_param.defence[1];
		return hosei - org_val;
	}

	/// <summary>
	/// prxvcupAgility
	/// UpDefense()と同様
	/// </summary>
	public int UpAgility( float up_percent ) {
		// Same flow as UpDefense on agility, e.g. base 80 and 25 percent adds 20 to agility_mod.
		int org_val = sts_param.agility[1];
		CalcAgility();
		int add_val = (int)( ( sts_param.agility[0] * up_percent ) / 100.0f);
		sts_param.agility_mod += (short)add_val;
		CalcAgility();
		int hosei = sts_param.agility[1];
		return hosei - org_val;
	}

	/// <summary>
	/// ダウン素早さ
	/// </summary>
	public int DownAgility( float down_percent ) {
		// Negates the percentage and reuses UpAgility.
		return UpAgility( -down_percent );
	}

	/// <summary>
	/// 素早さ状態回復
	/// </summary>
	public int RecoverAgility() {
		// Clears agility_mod and returns the change in final agility.
		int org_val = sts_param.agility[1];
		sts_param.agility_mod = 0;
		CalcAgility();
		int hosei = sts_param.agility[1];
		return hosei - org_val;
	}

	/// <summary>
	/// モンスター用のみ
	/// Xkmons_datcopy
	/// </summary>
	/// <param name="change_level">If set to <c>true</c> change level.</param>
	/// <param name="change_max_hp">If set to <c>true</c> change max hp.</param>
	/// <param name="change_max_mp">If set to <c>true</c> change max mp.</param>
	public void CopyBasicParametersForMonster( bool change_level=true, bool change_max_hp=true, bool change_max_mp=true ){
		// These locals are the same objects as sts_param and ai_params, so every write below lands
		// in this unit.
		BTL_STS_PARAM dst_sts = sts_param;
		BTL_AI_PARAM dst_param = ai_params;
		// All values come from p_current_param; when it is missing nothing is changed.
		BTL_MONSTER_PARAM mons_data = dst_sts.p_current_param;
		//コントロールパラメータがヌルの場合は処理終了
		if( !mons_data )	return ;	// オブジェクトが参照可能か

		//レベルを引き継ぐ
		if( change_level == true ) dst_sts.level = mons_data.level;
		
		// Each monster value passes through AdjustMonsterParam before it is stored.
		if( change_max_hp == true ) dst_sts.hp[0] = dq_battle.AdjustMonsterParam(mons_data.maxHP);
		
		if( change_max_mp == true ) dst_sts.mp[0] = (short)dq_battle.AdjustMonsterParam(mons_data.maxMP);
		
		//素早さなどをモンスターパラメータから引き継ぐ
		dst_sts.agility[0]	= (short)dq_battle.AdjustMonsterParam(mons_data.agility);
		dst_sts.tikara[0]	= dq_battle.AdjustMonsterParam(mons_data.power);
		dst_sts.power[0]	= dq_battle.AdjustMonsterParam(mons_data.power);
		dst_sts.stamina[0]	= dq_battle.AdjustMonsterParam(mons_data.defence);
		dst_sts.defence[0]	= dq_battle.AdjustMonsterParam(mons_data.defence);
		
		dst_sts.current_id = unit_id;
		dst_sts.p_current_param = mons_data;
		
		dst_sts.exp			= dq_battle.AdjustMonsterParam(mons_data.exp);
		dst_sts.gold		= dq_battle.AdjustMonsterParam(mons_data.gold);

		dst_param.p_monster_data = mons_data;

		// Current HP and MP are lowered to fit a smaller new maximum but never raised to fill a
		// larger one.
		if( dst_sts.hp[1] > dst_sts.hp[0] ) dst_sts.hp[1] = dst_sts.hp[0];
		if( dst_sts.mp[1] > dst_sts.mp[0] ) dst_sts.mp[1] = dst_sts.mp[0];

		// Battle slots start equal to the new base values before the Calc* pass clamps them.
		dst_sts.agility[1] = dst_sts.agility[0];
		dst_sts.tikara[1]  = dst_sts.tikara[0];
		dst_sts.power[1]   = dst_sts.power[0];
		dst_sts.stamina[1] = dst_sts.stamina[0];
		dst_sts.defence[1] = dst_sts.defence[0];

		// The Calc* pass then clamps every stat, applies the stored modifiers and finishes with
		// AnalyzeSkillEffect, the same sequence ResetStatus ends with.
		CalcHpMax();
		CalcMpMax();
		CalcPower();
		CalcAgility();
		CalcDefence();
		CalcWisdom();
		CalcLuck();

		//スキル影響効果を判定
		AnalyzeSkillEffect();

	}

	/// <summary>
	/// ステータスのリセット
	/// </summary>
	public void ResetStatus(bool reset_all_status = false) {
		// dst_sts is the same object as sts_param.
		BTL_STS_PARAM dst_sts = sts_param;

		if(reset_all_status) {
			// A full reset keeps only status bit 0x2000000 and drops the agility and defence
			// modifiers; a partial reset clears just the bits in 0x41800200.
			ai_params.status_flag &= 0x2000000L;
			dst_sts.agility_mod = 0;
			dst_sts.defence_mod = 0;
		} else {
			ai_params.status_flag &= ~0x41800200L;
		}

		//戦闘不能になってたら戦闘不能フラグを立てる
		if( GetHp() <= 0 ){
			// A unit with no HP is marked DEAD again, whatever bits the mask above removed.
			ai_params.status_flag |= (long)ACTION_TARGET_INFO.DEAD;
		}

		// Called without a previous mask, so substatus cleanup runs but no recovery round flags
		// are raised.
		AdjustStatusAll( 0x7fffffff, false, false, false );


		// Recalculation applies the modifiers as they now stand, so after a full reset agility and
		// defence return to their plain values.
		CalcHpMax();
		CalcMpMax();
		CalcPower();
		CalcAgility();
		CalcDefence();
		CalcWisdom();
		CalcLuck();

		//スキル影響効果を判定
		AnalyzeSkillEffect();

	}

	/// <summary>
	/// 戦闘前のクリアに近い処理
	/// </summary>
	public void ClearUnitInfo( bool delete_scene_id = true ){
		// Sets the ids to -1 so IsEnable reports the slot as unused; scene_id is kept when
		// delete_scene_id is false.
		unit_id = -1;
		first_unit_id = -1;
		begin_unit_id = -1;
		monster_sub_id = -1;
		group_id = GROUP_ID.NONE;
		group_list_id = -1;
		if( delete_scene_id ) scene_id = -1;
		sts_param.hp[1] = 0;
		ai_params.action_count = 0;
		ai_params.action_count_max = 0;
	}

	/// <summary>
	/// キャラ行動パラメータを参照しActionIDなどを登録する
	/// </summary>
	public void CopyActionParam( BTL_AI_PARAM src_param ) {
		// Takes only the chosen action, its targeting and its data references from src_param;
		// status and counters are left alone.
		if( !src_param )	return ;	// オブジェクトが参照可能か
		ai_params.action_id			= src_param.action_id;
		ai_params.direction			= src_param.direction;
		ai_params.range				= src_param.range;
		ai_params.target_group_id		= src_param.target_group_id;
		ai_params.target_group_list_id	= src_param.target_group_list_id;
		ai_params.p_action_data		= src_param.p_action_data;
		ai_params.p_damage_data		= src_param.p_damage_data;
	}

	/// <summary>
	/// キャラ描画制御を管理する
	/// </summary>
	public CCharacter2 GetCharacter( dqCScene scene ){
		// The scene resolves the character by this unit's scene_id.
		return ( scene.GetCharacter( scene_id ) );
	}

	public void SetBasePos( Vector3 pos ) {
		pos_info.base_pos = pos;
	}

	public void GetBasePos( out Vector3 pos ) {
		pos = pos_info.base_pos;
	}
	
	public void SetBaseRot( float rot ) {
		pos_info.baserot = rot;
	}

	/// <summary>
	/// While rethis is 0 the attack position is the base position moved toward or away from its
	/// side's center by that side's scale_atkput; otherwise it is the base position.
	/// </summary>
	public void GetBasePosAtk( out Vector3 pos ) {
		Vector3 temp;
		
		GROUP_ABSID side_for_scale = IsSide();
		
		if( dq_battle.btlMainInfo.rethis == 0 ) {
			mg_calc.mgVu0SubVector( out temp, pos_info.base_pos, dq_battle.btlChrMan.pGetSideCenterPos( (int)side_for_scale ) );
			mg_calc.mgVu0ScaleVector ( out temp, temp, dq_battle.btlMainInfo.scale_atkput[(int)side_for_scale] );
			mg_calc.mgVu0AddVector( out pos, temp, dq_battle.btlChrMan.pGetSideCenterPos((int)side_for_scale) );
		}else{
			pos = pos_info.base_pos;
		}
		
		return;
	}


	public void GetBasePosCmd( out Vector3 pos ) {
		pos = pos_info.base_pos;
		return ;
	}


	/// <summary>
	/// Places the scene character at the attack-scaled position; nothing happens if the scene has
	/// no character for this unit.
	/// </summary>
	public void ReSetBasePosAtk( dqCScene scene, bool reset_da_flg = true ) {
		CCharacter2 temp_char = GetCharacter( scene );
		if( temp_char == null ) return;

		//位置情報 を引き出す
		Vector3 temp_pos;
		GetBasePosAtk( out temp_pos );

		// キャラ位置設定
		temp_char.SetPosition ( temp_pos );

		return;
	}


	/// <summary>
	/// Puts the scene character back on its unscaled base position.
	/// </summary>
	public void ReSetBasePosCmd( dqCScene scene, bool reset_da_flg = true ) {
		CCharacter2 chr = GetCharacter( scene );
		if( chr == null ) return;

		Vector3 pos;
		GetBasePosCmd( out pos );
		chr.SetPosition( pos );

		return;
	}


	/// <summary>
	/// Acquires an effect sequence only when none is held and the character exists; GetBtlObjSeq
	/// fills seq and eoh_no, and on false nothing is bound.
	/// </summary>
	public void SyncObjSeq( dqCScene scene ) {
		if( seq != null ) return;

		CCharacter2 temp_char = GetCharacter( scene );
		if( temp_char == null ) return;
		
		if( btl_script2.GetBtlObjSeq( ref seq, ref eoh_no ) == false ) return;

		// Binds the sequence to this unit's scene_id and character, then clears it and stores its
		// number.
		seq.mEohMother.Set( eoh_no, scene_id, temp_char );
		seq.Clear();
		seq.SetEohNo( eoh_no );

		return;
	}


	public void ResetSeq( dqCScene scene ) {
		// Without a sequence the call becomes a first-time acquire.
		if( seq == null ) {
			SyncObjSeq( scene );
			return;
		}
		
		CCharacter2 temp_char = GetCharacter( scene );
		if( temp_char == null ) return;

		seq.mEohMother.Set( eoh_no, scene_id, temp_char );
		seq.Clear();
		seq.SetEohNo( eoh_no );

		return;
	}


	/// <summary>
	/// Releases the sequence slot, sets eoh_no to -1 and drops seq, so a later SyncObjSeq can
	/// acquire a fresh one.
	/// </summary>
	public void DeleteSeq( dqCScene scene ) {
		if( seq == null ) return;
		
		seq.Clear();
		seq.mEohMother.Clear( eoh_no );
		eoh_no = -1;
		seq.SetEohNo( eoh_no );
		seq = null;

		return;
	}


	/// <summary>
	/// キャラ心理演出（効果絵）オンオフ
	/// </summary>
	/// <param name="scene">dqCScene</param>
	/// <param name="flg">0:OFF 1:怒り 2:呪い 3:紫稲妻E</param>
	public void SetCharaLight( dqCScene scene, BTL_CHARA_LIGHT flg, int tameLv = -1 ) {
		// ライト
		alp_scl = 1.0f;
		// alp_scl is set back to 1.0 on every call and only SHT raises it. ANGRY, CURSE and SHT
		// each reinitialise linfo, assign it to the character and set a different ambient color.
		switch( flg ) {
		case BTL_CHARA_LIGHT.NONE:
			scene.ResetStatus( SCNID.CHARA, scene_id, SCN_ST.CHR_LIGHT_ASSIGN );
			// Turning the light off also disables the aura for scene_id 4 and up, unless tameLv is
			// 4.
			if( tameLv != 4 && scene_id >= 4 ) {
				dq_battle.ShtAuraEffectMan.SetEnable( scene_id, false );
			}
			break;
		case BTL_CHARA_LIGHT.ANGRY:
			linfo.InitLightInfo();
			scene.SetStatus( SCNID.CHARA, scene_id, SCN_ST.CHR_LIGHT_ASSIGN );
			scene.AssignCharaLighting( scene_id, linfo, true );	// chr->lightについても設定
			Vector4 angry_col;
			mg_calc.mgSET_VECTOR4( out angry_col, (float)(160), (float)(90), (float)(90), (float)(128) ) ;
			linfo.SetAmbient( angry_col );
			break;
		case BTL_CHARA_LIGHT.CURSE:
			linfo.InitLightInfo();
			scene.SetStatus( SCNID.CHARA, scene_id, SCN_ST.CHR_LIGHT_ASSIGN );
			scene.AssignCharaLighting( scene_id, linfo, true );	// chr->lightについても設定
			Vector4 curse_col;
			mg_calc.mgSET_VECTOR4( out curse_col, (float)(45), (float)(45), (float)(90), (float)(128) ) ;
			linfo.SetAmbient( curse_col );
			break;
		case BTL_CHARA_LIGHT.SHT:
			linfo.InitLightInfo();
			scene.SetStatus( SCNID.CHARA, scene_id, SCN_ST.CHR_LIGHT_ASSIGN );
			scene.AssignCharaLighting( scene_id, linfo, true );	// chr->lightについても設定
			Vector4 sht_col;
			mg_calc.mgSET_VECTOR4( out sht_col, (float)(255), (float)(64), (float)(255), (float)(128) ) ;
			linfo.SetAmbient( sht_col );
			// SHT also switches on character blur for this scene_id and sets chr_blur.
			alp_scl = 1.3f;

			scene.SetCharaBlurInfo( true );
			scene.SetCharaBlur( scene_id , true ,1.0f, true );
			chr_blur = true;
			break;
		}
		return ;
	}

	#region 初期化系

	/// <summary>
	/// コンストラクタ用ゼロクリア処理
	/// </summary>
	public void ZeroClear(){
		// Sets every field to 0, false or null and reinitialises the owned objects; Initialize
		// then overrides the fields that need other starting values.
		unit_id				= 0;
		first_unit_id		= 0;
		begin_unit_id		= 0;
		scene_id			= 0;
		blur_scene_id		= 0;
		group_id			= GROUP_ID.HEROES;
		group_list_id		= 0;
		monster_sub_id		= 0;
		base_motion_type	= BTLBASE_MOT_TYPE.BTLBASE_MOT_NONCTRL;
		base_tex_type		= BTLBASE_TEX_TYPE.BTLBASE_TEX_NONCTRL;
		charadata_bit		= 0;
		mons_dat			= null;
		act_param			= null;
		pos_info.Init();
		sts_param.Clear();
		ai_params.Init();
		eoh_no				= 0;
		seq					= null;
		alive				= false;
		escape				= false;
		draw				= false;

		chr_blur			= false;
		linfo.Init();
		alp_scl				= 0.0f;
		pfrm_on				= null;
		
		clip_dist			= 0.0f;
		clip_dec			= 0.0f;
		
		pre_stat			= 0;
		pre_sub_stat		= 0;

		identification      = 0;
		for( int ii = 0; ii < tame_hit_lv.Length; ii++){
			tame_hit_lv[ii] = 0;
		}

		call_reserved		= false;
		call_reserved_tmp	= false;
		recycle_object		= false;
		recycle_scene_id	= false;
		recycle_group_id	= false;
		recycle_group_list_id = false;
		recycle_monster_sub_id = false;
		mosyasu_unit_id = 0;

		extinction = false;
		is_standby = false;
		appear_round = 0;
		dead_round = 0;
		dead_turn = 0;
		had_been_dead = false;
		interrupt = false;
		revival = false;
		extinct_for_join = false;
		metamorphose_unit_id = 0;
		refresh_monster_sub_id = false;
		before_unit_id = 0;
		tmp_migawari_to = null;
		tmp_migawari_from = null;
		kaishin_count = 0;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="BTL_CHARA_INFO"/> class.
	/// </summary>
	public void Initialize(){
		// Starts from ZeroClear, then sets the -1 ids, the base motion and texture types,
		// ai_params from dq_monster_ai.zeroAIParam and clip_dec 1.0.
		ZeroClear();
		unit_id                = -1;
		first_unit_id          = -1;
		begin_unit_id          = -1;
		scene_id               = -1;
		blur_scene_id          = -1;
		group_id               = GROUP_ID.NONE;
		group_list_id          = -1;
		monster_sub_id         = -1;
		mons_dat               = null;
		base_motion_type       = BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE;
		base_tex_type          = BTLBASE_TEX_TYPE.BTLBASE_TEX_BASE;
		sts_param.Clear();
		ai_params.Copy(dq_monster_ai.zeroAIParam);
		seq                    = null;
		// A fresh unit begins alive and drawable, unlike the false values ZeroClear leaves.
		alive                  = true;
		escape                 = false;
		draw                   = true;
		alp_scl                = 1.0f;
		chr_blur			   = false;
		pfrm_on                = null;
		clip_dist              = 0.0f;
		clip_dec               = 1.0f;
		identification         = 0;
		mosyasu_unit_id = 0;

		extinction = false;
		is_standby = false;
		had_been_dead = false;
		appear_round = 0;
		dead_round = 0;
		dead_turn = 0;
		interrupt = false;
		revival = false;
		extinct_for_join = false;
		metamorphose_unit_id = -1;
		refresh_monster_sub_id = false;
		before_unit_id = -1;
		tmp_migawari_to = null;
		tmp_migawari_from = null;
	}
	#endregion
}
