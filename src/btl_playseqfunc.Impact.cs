/*
 * Helpers that battle play sequences call from outside the sequence. SetBaseMotName picks which
 * base motions a character returns to: it appends zero, one or two names to g_chr_mot at the
 * caller's index, or sets the character's flag in btlCamera2 instead. Two events play a target's
 * reaction the moment they trigger, for the miracle sword and for the two stealing actions. Both
 * go through Impact, which bumps gImpactCounter and asks the damage pop to show the number and,
 * for a hero, its HP count.
 */
using UnityEngine;

// □□□□□□□□□□□□□□□□□□□□□□□□□□□
//		シーケンスで使う外部制御系関数
// ■■■■■■■■■■■■■■■■■■■■■■■■■■■

public static partial class btl_playseqfunc {

	//============================================================================================
	// Delegate

	public delegate			int			BTL_PLAY_SEQ_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg);
	public delegate			int			BTL_PLAY_SEQ_RUN(dqCScene scene, BTL_PLAY_SEQ seq);

	//============================================================================================
	// Functions

	public static void SetBaseMotName(BTL_CHARA_INFO chr_inf, ref int idx, string pre_motname) {

		// A null character or a null previous motion name appends nothing, and idx stays as it
		// was.
		if (chr_inf == null) {
			return;
		}

		if (pre_motname == null) {
			return;
		}

		// btl_pcinfo numbers its four party members with scene ids 0 to 3, so the first two
		// branches apply only to party members.
		int scene_id = chr_inf.scene_id;
		int unit_id = chr_inf.unit_id;

		// A party member still in the down base state whose previous motion was its DOWN motion
		// gets its DOWN2 motion and then def_name[0], so idx advances by two and the normal path
		// is skipped.
		if (
			scene_id <= 3
			&& chr_inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN
			&& pre_motname == btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN)
		) {
			// 倒れるモーション

			g_chr_mot[idx++] = btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN2);
			g_chr_mot[idx++] = def_name[0];
			return;
		}
		else if (
			scene_id <= 3
			&& pre_motname == btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN)
		) {
			// Here the previous motion was DOWN but the base type is no longer down. No name is
			// appended; instead bit 1 << scene_id is set in btlCamera2.base_motion_req, so scene 2
			// sets the bit worth 4.
			btl_script2.btlCamera2.RequestBaseMotion(chr_inf.scene_id);
			return;
		}
		else if (
			scene_id == 2
			&& dq_main.SaveData.UserData.CheckSwordType(scene_id) == 11
		) {
			// This branch runs only for scene id 2 when CheckSwordType returns 11, and it may
			// replace the normal choice with a state-specific motion.
			string nowmot = null;
			string premot = null;

			// Both poison types map to the same name as the weak state, and any other base type
			// leaves nowmot null.
			switch (chr_inf.GetNowBaseMotType())
			{
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI		: nowmot = def_name[11]; break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE		: nowmot = def_name[13]; break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE_NON	: nowmot = def_name[15]; break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS	: nowmot = def_name[17]; break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_SLEEP		: nowmot = def_name[19]; break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON		:
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON_HIGH	: nowmot = def_name[11]; break;
			}
		
			// When the current base motion exists and differs from the previous name, the state
			// motion and def_name[0] are appended (two entries).
			if (
				nowmot != null
				&& chr_inf.GetNowBaseMotion() != null
				&& chr_inf.GetNowBaseMotion() != pre_motname
			) {
				g_chr_mot[idx++] = nowmot;
				g_chr_mot[idx++] = def_name[0];
				return;
			}
			else if (pre_motname == "弱り")		premot = def_name[12];
			else if (pre_motname == "マヒ")		premot = def_name[18];
			else if (pre_motname == "眠り")		premot = def_name[20];
			// premot is set only when the test above failed and the previous name is one of the
			// three listed strings. It is then appended with def_name[0] under the same
			// current-motion test; otherwise control falls through to the normal path.
			if (
				premot != null
				&& chr_inf.GetNowBaseMotion() != null
				&& chr_inf.GetNowBaseMotion() != pre_motname
			) {
				g_chr_mot[idx++] = premot;
				g_chr_mot[idx++] = def_name[0];
				return;
			}
		}

		// 通常のモーション
		if (chr_inf.GetNowBaseMotion() != null) {
		
			// The normal path appends one entry, or none when there is no current base motion. If
			// the current motion changed and is not STAND, the entry is def_name[1].
			if (
				chr_inf.GetNowBaseMotion() != pre_motname
				&& chr_inf.GetNowBaseMotion() != btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.STAND)
			) {
				g_chr_mot[idx++] = def_name[1];
			}
			else if (chr_inf.GetNowBaseMotion() == btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.STAND)) {
				// Back at STAND from WEAK, SLEEP or PARALYZE (names looked up by unit_id, unlike
				// the scene-id lookups above), the entry is def_name[1]; from any other previous
				// motion it is def_name[0].
				if (
					pre_motname == btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.WEAK)
					|| pre_motname == btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.SLEEP)
					|| pre_motname == btl_ext_func.GetBtlMotName(unit_id, BTL_MOT_NAME.PARALYZE)
				) {
					g_chr_mot[idx++] = def_name[1];
				}
				else {
					g_chr_mot[idx++] = def_name[0];
				}
			}
			else {
				// If the current motion is unchanged and is not STAND, the entry is def_name[0].
				g_chr_mot[idx++] = def_name[0];
			}
		}
	}

	//============================================================================================
	// Enums

	public enum MOT
	{
			/// <summary>
			/// Values count upward from 0 in declaration order, and the _UP and _DW members come in
			/// pairs.
			/// </summary>
			BASE = 0,
			BASE_INT,
			CALL1_S,
			CALL1,
			CALL2_S,
			CALL2,
			CALL3_S,
			CALL3,
			WIN,
			WIN_L,
			LOOP,
			WEAK_IN,
			WEAK_OUT,
			GUARD_A_IN,
			GUARD_A_OUT,
			GUARD_B_IN,
			GUARD_B_OUT,
			PARALYSIS_IN,
			PARALYSIS_OUT,
			SLEEP_IN,
			SLEEP_OUT,
			SW_UP,
			SW_DW,
			BM_UP,
			BM_DW,
			SP_UP,
			SP_DW,
			AX_UP,
			AX_DW,
			HM_UP,
			HM_DW,
			SZ_UP,
			SZ_DW,
			ME_UP,
			ME_DW,
			WD_UP,
			WD_DW,
			BB_UP,
			BB_DW,
			SB_UP,
			SB_DW,
			WP_UP,
			WP_DW,
			SS_UP,
			SS_DW,
			LS_UP,
			LS_DW,
			S1_UP,
			S1_DW,
			S2_UP,
			S2_DW,
			S3_UP,
			S3_DW,
			S4_UP,
			S4_DW,
			S5_UP,
			S5_DW,
			S6_UP,
			S6_DW,
			ITEM,
			SPELL_EFF,
			/// <summary>
			/// Declared last, DEF_NUM equals the number of members before it, which is 61.
			/// </summary>
			DEF_NUM,
	};

	//============================================================================================
	// Events

	/// <summary>
	/// 神速は発動した瞬間のダメージなので、
	/// 特例として本当は援護が相殺されてから喰らうダメージをここで即時依頼。
	/// </summary>
	public static void MiracleSwordInstantImpact(dqCScene scene, int act_scene_id, VIS_COMMAND_OBJ vis) {

		// Only MIRACLE_SWORD is handled; any other action returns with nothing played.
		if (vis.action_tagid != ACTION_LIST_E.MIRACLE_SWORD) {
			return;
		}

		// 直接戦闘を喰らうターゲットの効果などを発動
		if (0 < vis.selfreaction_num) {

			// Each self-reaction entry is played at once through Impact with instant set.
			// selfreaction_num is then zeroed, so any later pass over the list finds nothing to
			// replay.
			for (int ti = 0 ; ti < vis.selfreaction_num ; ti++) {
				Impact(scene, act_scene_id, vis.selfreaction_info[ti], true);
			}
			vis.selfreaction_num = 0;
		}
	}

	/// <summary>
	/// ヌスットガリ・オオドロボウカマが成功した「瞬間」にする硬直処理
	/// </summary>
	public static void StealItemActionInstantImpact(dqCScene scene, int act_scene_id, BTL_PLAY_SEQ seq) {

		// seq内のiprnに書いているのは、情報の出戻しが必要な場合精度が落ちるため。
		// 例えば、Stepback経由で書いている場合、すでに再登録処理が行われている。
		VIS_COMMAND_OBJ vis = seq.vis_com_obj;

		// Only the two stealing actions qualify.
		if (vis.action_tagid != ACTION_LIST_E.NUSUTTO_GARI && vis.action_tagid != ACTION_LIST_E.OO_DOROBOU_KAMA) {
			return;
		}

		// 一体目の硬直
		if (2 <= vis.target_idnum) {
			// This needs at least two targets: target_info[1] is played through ImpactEffect and
			// seq.iprm[1] is cleared. With a single target nothing happens.
			ImpactEffect(scene, vis.target_info[ 1 ], seq);
			seq.iprm[1] = 0;// 数も減らす
		}
	}

	/// <summary>
	/// 衝撃：ターゲットがダメージを受ける瞬間。数えて結果を返す。
	/// The battle scene's pops (BattleDamagePop) show it: the blow's or the heal's number over the target and,
	/// for a party member (its four HP counters), the HP counting from what it was to what it is
	/// </summary>
	public static int Impact(dqCScene scene, int act_scene_id, BTL_ACTION_TARGETINFO target, bool instant) {
		// A target that converts to false returns IMPACT_false without being counted.
		if (!target) {
			return IMPACT_false;
		}
		// Every accepted call bumps gImpactCounter, whether or not a pop is shown.
		gImpactCounter++;
		BattleDamagePop pop = dq_main.DamagePop();
		BTL_DMG_REACT react = target.reaction;
		// FAINT, FAINT2, DEAD and DEAD2 count as damage. Together with HEAL and MP_HEAL these are
		// the only reactions that pop, and only when the pop exists and add_point is above 0.
		bool dmg = react == BTL_DMG_REACT.FAINT || react == BTL_DMG_REACT.FAINT2 || react == BTL_DMG_REACT.DEAD || react == BTL_DMG_REACT.DEAD2;
		if (pop && 0 < target.add_point && (dmg || react == BTL_DMG_REACT.HEAL || react == BTL_DMG_REACT.MP_HEAL)) {
			CCharacter2 chr = scene.GetCharacter(target.target_scene_id);
			// A target with no character in the scene gets its pop at the origin.
			Vector3 pos = (chr != null) ? chr.GetPosition() : Vector3.zero;
			pop.DQDamageScoreSet(pos, target.target_scene_id, target.add_point, dmg ? HITSCORE.DMG : (react == BTL_DMG_REACT.HEAL) ? HITSCORE.HEAL : HITSCORE.MPHEAL);
			// The HP counter is drawn only for HEROES-group targets, and never for an MP heal. sub
			// is positive for damage and negative for healing: damage 30 at target.hp 70 passes
			// 100 and 30, and a heal of 20 at target.hp 50 passes 30 and -20.
			if (react != BTL_DMG_REACT.MP_HEAL && target.p_chara_info && target.p_chara_info.group_id == GROUP_ID.HEROES) {
				int sub = dmg ? target.add_point : -target.add_point;
				pop.DQHitPointScoreDraw(pos, target.target_scene_id, target.hp + sub, sub);
			}
		}
		// Any target that passed the first check returns IMPACT_true, whether or not a pop was
		// shown.
		return IMPACT_true;
	}

	/// <summary>
	/// 衝撃の硬直：ターゲットの衝撃を再生し、シーケンスの残り数を減らす
	/// </summary>
	public static void ImpactEffect(dqCScene scene, BTL_ACTION_TARGETINFO target, BTL_PLAY_SEQ seq) {
		// Plays the target's impact at once, using the actor scene id from the sequence's command
		// object.
		Impact(scene, seq.vis_com_obj.act_scene_id, target, true);
	}
}
