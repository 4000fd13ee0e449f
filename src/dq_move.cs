/*
 * Collision helpers for character movement, built on the move class's Unity raycasts. They probe
 * sideways for walls, vertically for ground height and the foot polygon, and over a span for
 * water. They also map polygon attributes to footstep sounds, light numbers and shadow flags, and
 * GetAttrLightNo and CheckAttrLightChange share light number 11. Ground probes return 0 or the
 * input height when the scene is missing or nothing is hit.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = System.Random;
using System;


public static class dq_move
{
	public const int MIRROR_FUNC_NUM			= 1;


	public const int HITPOLY_SCNCHR_MAIN	= 0x0001;
	public const int HITPOLY_SCNCHR_NPC		= 0x0002;
	public const int HITPOLY_SCNCHR_EV		= 0x0004;
	public const int HITPOLY_SCNCHR_ALL	= 0xFFFF;


	/// <summary>
	/// The box spans center minus and plus the unit vector scaled by dist. For example, dist 2
	/// around the origin gives (-2,-2,-2) to (2,2,2).
	/// </summary>
	public static void make_FBOX(out mgVu0FBOX box, Vector3 center, float dist)
	{
		Vector3 scale = Vector3.one;
		mg_calc.mgVu0ScaleVector(out scale, scale, dist);
		mg_calc.mgSubVector(out box.min, center, scale);
		mg_calc.mgAddVector(out box.max, center, scale);
	}

	//------------Unity用にチェックを追加-------------///
	//火山のみオーバーロードのためだけに、COLATR_CHARA_PASSを加える（設定は上位２桁はどうでもよいので負にしております）
	public static void Unity_dqGetCPolyAttr(COL_SELECT colselect,UNITY_COL_FLAG colflag, ref MoveCheckInfo info, Vector3 old, Vector3 pos, float tall)
	{
		List<RaycastHit> hits;

		CPolyAttrData polydat = new CPolyAttrData();
		Vector3	sphere	= pos;
		Vector3 ray = pos;

		// Raises the cast start by tall while the other end stays at pos, so the cast covers the
		// character's height.
		sphere.y	+= tall;

		hits = move.UnityCheckHits(colselect, colflag, sphere, ray);

		for(int i = 0;i < hits.Count; i++)
		{
			polydat.Convert(hits[i]);

			COLATR_CHARA_ATARI atari = polydat.atari;
			// Only water hits count. info.water is set here but never cleared, so it must be
			// cleared beforehand to get a fresh result. When there are several water hits, the
			// last one sets water_pos.
			if(atari != COLATR_CHARA_ATARI.WATER) continue;
			info.water			= true;
			info.water_pos		= (sceVu0FVECTOR)Conversion.ToDQ8Pos(hits[i].point);
		}
	}

	/// <summary>
	/// 壁衝突チェック
	/// 切り株などの壁抜け無効は、移動床だけ無視する
	/// </summary>
	/// <returns>The dq pos side poly.</returns>
	/// <param name="old_pos">現在の座標</param>
	/// <param name="pos">次の座標</param>
	/// <param name="width">幅</param>
	public static CCPoly UnityMoveCheckGetSideHitPoly(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 old_pos, Vector3 velo, float width, bool on_tarapflag = false)
	{
		Vector3 normalize,pos;
		RaycastHit hit;
		bool isHit = false;
		
		CCPoly hitpoly = null;

		// normalize has length width along the velocity, then loses its y part. The ray runs from
		// 5 above old_pos to old_pos + velo + normalize, so it reaches width beyond the move
		// itself.
		mg_calc.mgNormalizeVector(out normalize, velo, width);
		normalize.y = 0f;
		old_pos.y	+= 5f;

		pos = normalize + old_pos + velo;

		isHit = move.UnityCheckHit(colselect, colflag, old_pos, pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, on_tarapflag);

		if(isHit)
		{
			hitpoly = new CCPoly();
			hitpoly.Convert(hit);
			return hitpoly;
		}

		return null;
	}

	public static int UnityMoveCheckSlipHitPoly(COL_SELECT colselect,UNITY_COL_FLAG colflag, ref Vector3 new_pos, Vector3 old_pos, Vector3 velo, float width, bool on_tarapflag = false)
	{
		CCPoly hitpoly	= null;

		hitpoly = UnityMoveCheckGetSideHitPoly(colselect, colflag, old_pos, velo, width, on_tarapflag);
		// Returns 0 for no wall and 1 for a wall. A STOPSLIP wall returns 2 and also moves new_pos
		// back to old_pos in x and z, keeping its y.
		if (hitpoly) {
			if (hitpoly.attr.atari == COLATR_CHARA_ATARI.STOPSLIP) {
				new_pos.x = old_pos.x;
				new_pos.z = old_pos.z;
				return 2;
			}
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// 指定ＸＺ座標から足元の起伏地形に重なるポリゴンを更新する	
	/// </summary>
	public static int GetCharaFootColPoly(CScene scene, Vector3 now_pos, out CCPoly g_poly, COLATR_CHARA_PASS chk_attr = COLATR_CHARA_PASS.CTRLCHR)
	{
		Vector3 lpos = now_pos;

		// 余裕を見て段差として登攀できる高さよりも上の位置から検索
		lpos.y	-= 40;
		// With now_pos.y at 100, the vertical probe starts at 60 with length 80. On a miss, g_poly
		// is set to null and 0 is returned.
		if (move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, lpos, 80f, out g_poly, out Vector3 ray_pos, chk_attr)) {

			return 1;
		}

		g_poly	= null;

		return 0;
	}

	/// <summary>
	/// 指定ＸＺ座標の起伏地形の高さを取得
	/// box_rangeで指定された判定範囲は、全て -1.0メートルの相対的な高さで計算する
	/// </summary>
	public static float GetCharaFootPositionY(CScene scene, Vector3 now_pos, float downy, float box_range)
	{
		Vector3 ray_pos;

		if (!scene) {
			return now_pos.y;
		}

		float ret_y	= now_pos.y;
		// キャラクターの大きさから床が薄いのを見落とさないよう、下から浮かせて検索させる
		Vector3 wpos = now_pos;
		// For downy 50 at y 100, the probe starts at 150 with length -100. Without a hit or a
		// scene, the input y comes back unchanged.
		wpos.y	+= downy;
		if (move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, wpos, -downy * 2, out CCPoly ret_poly, out ray_pos, COLATR_CHARA_PASS.CTRLCHR)) {
			ret_y = ray_pos.y;
		}

		return ret_y;
	}

	/// <summary>
	/// 足元のタラップとの接触判定を行う、重複するタラップは取り除いて渡す
	/// </summary>
	public static int CheckFootTarapCollision(CCPoly fply, CCPoly[] poly, int poly_num)
	{
		Vector3 nor;
		int i;

		// Returns 0 on missing input. Otherwise it returns the new count, or poly_num unchanged
		// when the foot polygon is not a tarap.
		if (!fply || poly == null || poly_num <= 0) {
			return 0;
		}
		if (fply.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP) {
			for (i=0; i<poly_num; i++) {
				if (poly[i].attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP) {
					continue;
				}
				mg_calc.mgPlaneNormal(out nor, poly[i].vert[0], poly[i].vert[1], poly[i].vert[2]);
				mg_calc.mgVu0Normalize(out nor, nor);
				// Non-tarap polygons whose unit normal has a y magnitude under 0.4, which are
				// steep faces, are removed by shifting later entries left. The i-- makes the loop
				// recheck the slot that moved in. Slots past the returned count keep stale
				// entries.
				if (mg_calc.mgAbs(nor[1]) < 0.4f) {
					int j;

					for (j=i; j<poly_num-1; j++) {
						poly[j] = poly[j+1];
					}
					poly_num--;
					i--;
				}
			}
		}

		return poly_num;
	}


/// <summary>
/// 位置Ｙがポリゴン上に有るかチェック
/// </summary>
public static int CheckPositionY(dqCScene scene, ref Vector3 pos, CCPoly getpoly = null, float startY = 2600f, float range = 400f)
{
	if (!scene) {
		return 0;
	}

	Vector3 retPos;
	Vector3 cpos = pos;
	// この座標はキャラの頭のてっぺんぐらいを設定しておく
	cpos.y	= startY;

	Vector3 down = cpos;
	// Probes from startY (default 2600) with length -20000, regardless of pos.y. On a hit, pos.y
	// takes the hit height and getpoly, if given, receives a copy of the polygon. On a miss, pos
	// is untouched.
	if (move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, down, -20000f, out CCPoly tmpPoly, out retPos, COLATR_CHARA_PASS.CTRLCHR)) {
		pos.y	= retPos.y;
		if (getpoly) {
			getpoly.CopyFrom(tmpPoly);
		}
		return 1;
	}

	return 0;
}


	///村人用設置Ｙチェック関数
	public static float GetPlaceColPoly(dqCScene scene, Vector3 now_pos, float downy)
	{
		// Unlike GetCharaFootPositionY, a missing scene yields 0 rather than the input height.
		if (!scene) {
			return 0f;
		}

		float ret_y = now_pos.y;
		Vector3 retpos;
		Vector3 tpos;

		tpos = now_pos;
		tpos.y -= 60f;
		// The probe starts 60 below now_pos.y and has length downy + 120, so downy 0 gives a
		// length of 120.
		if (move.UnityCheckHitVertical(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, tpos, downy + 120f, out CCPoly tmpPoly, out retpos, COLATR_CHARA_PASS.CTRLCHR)) {
			ret_y = retpos.y;
		}

		return ret_y;
	}

	/// <summary>
	/// キャラクター用に足音の判別を行う
	/// </summary>
	public static COLATR_CHARA_FOOT GetFootSoundID(CMap map, CCPoly ply)
	{
		COLATR_CHARA_FOOT fid = COLATR_CHARA_FOOT.Default;

		if (ply != null) {
			fid	= ply.attr.foot;

			// マップの属性情報で、本来なら床でないものでも、足音を上書かきしているケースが存在
			// 破壊可能世界樹がそうれ、かつ星機能指定も途中切替えされる都合足音を上書き出来ない為
			// このような対応を行っている
			if (ply.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP) {
				fid	= COLATR_CHARA_FOOT.HeavyWood;
			}
		}

		// A zero foot value falls back to map.GetDefFootID(), or to Default when there is no map.
		if (fid == 0) {
			if (!map) {
				return COLATR_CHARA_FOOT.Default;
			}
			fid	= map.GetDefFootID();
		}

		return fid;
	}

	public static int GetAttrLightNo(CCPoly fply)
	{
		if (fply) {
			if (fply.attr.atari == COLATR_CHARA_ATARI.CHRDARK) {
				// 11 is the light number that CheckAttrLightChange reacts to.
				return 11;
			}
			return 0;
		}

		return 0;
	}

	/// <summary>
	/// 移動床属性により影を暗くするか、を管理する
	/// </summary>
	public static int GetShadwoAttr(CCPoly fply)
	{
		if (fply && fply.attr.atari == COLATR_CHARA_ATARI.CHRDARK) {
			return 1;
		}
		return 0;
	}

	public static float dqCtrlMapMoveRate(int map_no)
	{
		float moverate = 1f;

		// 図鑑説明イベント用の世界マップでの歩行速度を調整
		if (dq_mapinfo.IsCheckWorldField(map_no)) {
			moverate	*= 1.513158f;
		}

		return moverate;
	}

	public static void CheckAttrLightChange(int light_id, ref DirLight[] light, ref Color amb)
	{
		// Scales the first four lights' direction and colour and the ambient colour by 0.6, then
		// sets ambient alpha to 128. light must hold at least four entries.
		if (light_id ==  11) {
			int i = 0;
			for (; i < 4; i++) {
				light[i].dir   *= 0.6f;
				light[i].color *= 0.6f;
			}
			amb	*= 0.6f;
			amb.a	= 128f;
		}
	}

	public static float dqDistVector(CCharacter2 chara1, CCharacter2 chara2)
	{
		// -1 marks a missing character, since a real distance is never negative.
		float dist = -1f;
		if (chara1 && chara2) {
			Vector3 v1 = chara1.GetPosition();
			Vector3 v2 = chara2.GetPosition();
			dist = mg_calc.mgDistVector(v1, v2);
		}
		return dist;
	}
};
