using System.Collections.Generic;
using UnityEngine;

// Collision queries against the Unity colliders of the map. Positions are in the original's
// coordinates (y down); the layers come from UNITY_COL_FLAG. A polygon that carries the mover's
// pass bit is gone through, one whose mask is set for another mover is ignored.
public static class move
{
	// 通り抜けるポリゴンか
	static bool IsThrough(RaycastHit hit, COL_SELECT colselect, COLATR_CHARA_PASS pass, bool on_tarapflag)
	{
		CPolyAttrData attr = new CPolyAttrData(hit);
		if (attr.mask != COL_SELECT.NONE && attr.mask != colselect)
			return true;
		if (attr.pass != COLATR_CHARA_PASS.NOT_MOVE_CHARA && (attr.pass & pass) != 0)
			return true;
		if (on_tarapflag && attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP)
			return true;
		return false;
	}

	// spos から epos へのレイ（radius > 0 なら球）のヒットを近い順に
	static List<RaycastHit> CastAll(UNITY_COL_FLAG colflag, Vector3 spos, Vector3 epos, float radius)
	{
		Vector3 s = Conversion.DQ8ToUnityPos(spos);
		Vector3 d = Conversion.DQ8ToUnityPos(epos) - s;
		Ray ray = new Ray(s, d);
		RaycastHit[] hits = (radius > 0f)
			? Physics.SphereCastAll(ray, radius * Conversion.UNITY_SCALE, d.magnitude, (int)colflag)
			: Physics.RaycastAll(ray, d.magnitude, (int)colflag);
		List<RaycastHit> list = new List<RaycastHit>(hits);
		list.Sort((a, b) => a.distance.CompareTo(b.distance));
		return list;
	}

	static bool CastFirst(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 spos, Vector3 epos, float radius, out RaycastHit hit, COLATR_CHARA_PASS pass, bool on_tarapflag)
	{
		foreach (RaycastHit h in CastAll(colflag, spos, epos, radius)) {
			if (IsThrough(h, colselect, pass, on_tarapflag))
				continue;
			hit = h;
			return true;
		}
		hit = new RaycastHit();
		return false;
	}

	// sphere から ray へのすべてのヒット（属性は見ない）
	public static List<RaycastHit> UnityCheckHits(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 sphere, Vector3 ray)
	{
		return CastAll(colflag, sphere, ray, 0f);
	}

	// old_pos から pos へ最初に当たるポリゴン
	public static bool UnityCheckHit(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 old_pos, Vector3 pos, out RaycastHit hit, bool near, COLATR_CHARA_PASS pass, bool on_tarapflag = false)
	{
		return CastFirst(colselect, colflag, old_pos, pos, 0f, out hit, pass, on_tarapflag);
	}

	// pos から y に len だけ（正:下 負:上）調べる
	public static bool UnityCheckHitVertical(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 pos, float len, out CCPoly poly, out Vector3 ray_pos, COLATR_CHARA_PASS pass)
	{
		Vector3 epos = pos;
		epos.y += len;
		RaycastHit hit;
		if (CastFirst(colselect, colflag, pos, epos, 0f, out hit, pass, false)) {
			poly = new CCPoly(hit);
			ray_pos = Conversion.ToDQ8Pos(hit.point);
			return true;
		}
		poly = null;
		ray_pos = pos;
		return false;
	}

	// 半径 r の球を spos から epos へ
	public static bool UnityCheckHitSphere(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 spos, Vector3 epos, float r, out RaycastHit hit, COLATR_CHARA_PASS pass)
	{
		return CastFirst(colselect, colflag, spos, epos, r, out hit, pass, false);
	}

	public static bool UnityCheckHitSphere2(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 spos, Vector3 epos, float r, out RaycastHit hit, COLATR_CHARA_PASS pass)
	{
		return CastFirst(colselect, colflag, spos, epos, r, out hit, pass, false);
	}

	// bottom から top へのヒットを近い順に
	public static List<SortRaycastHit> UnityCheckHitsSort(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 bottom, Vector3 top, COLATR_CHARA_PASS pass)
	{
		List<SortRaycastHit> ret = new List<SortRaycastHit>();
		foreach (RaycastHit h in CastAll(colflag, bottom, top, 0f)) {
			if (!IsThrough(h, colselect, pass, false))
				ret.Add(new SortRaycastHit(h, h.distance));
		}
		ret.Sort();
		return ret;
	}

	// pos から下へ len、半径 r の球で足元のポリゴンを探す
	public static bool UnityGetFootPolyMoveSphere(COL_SELECT colselect, UNITY_COL_FLAG colflag, Vector3 pos, float len, float r, out CCPoly poly, out Vector3 cross, COLATR_CHARA_PASS pass)
	{
		Vector3 epos = pos;
		epos.y += len;
		RaycastHit hit;
		if (CastFirst(colselect, colflag, pos, epos, r, out hit, pass, false)) {
			poly = new CCPoly(hit);
			cross = Conversion.ToDQ8Pos(hit.point);
			return true;
		}
		poly = null;
		cross = pos;
		return false;
	}
}
