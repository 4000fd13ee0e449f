// Battle helpers used from outside the battle core: motion names, base motions, drawing and activity of battle charas, group centres, the battle result.
using UnityEngine;

public static class btl_ext_func
{
	static bool light_shamsheer;	// 光の剣の発光

	// Motion name of a battle motion of a unit.
	public static string GetBtlMotName(int unit_id, BTL_MOT_NAME mot)
	{
		return mot.ToString();
	}

	public static string GetBtlMotNameSceneID(int scene_id, BTL_MOT_NAME mot)
	{
		BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		return GetBtlMotName(info ? info.unit_id : -1, mot);
	}

	// Centre of the base positions of num charas, and the width (x) and depth (z) they cover.
	public static void GetGroupCenter(ref Matrix4x4 wfmat, ref Matrix4x4 fwmat, ref BTL_CHARA_INFO[] tbl, int num, ref float width, ref float height, ref Vector3 center, int axis, bool flag)
	{
		width = 0f;
		height = 0f;
		center = Vector3.zero;
		if (num <= 0) return;

		Vector3 pos;
		tbl[0].GetBasePos(out pos);
		Vector3 min = pos;
		Vector3 max = pos;
		for (int i = 1; i < num; i++) {
			tbl[i].GetBasePos(out pos);
			min = Vector3.Min(min, pos);
			max = Vector3.Max(max, pos);
		}
		center = (min + max) * 0.5f;
		width = max.x - min.x;
		height = max.z - min.z;
	}

	public static void SetCharaDrawFlag(dqCScene scene, int scene_id, bool flg, bool force)
	{
		BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (info) info.draw = flg;
	}

	public static void SetCharaActive(dqCScene scene, int scene_id, bool active)
	{
		CCharacter2 chr = scene.GetCharacter(scene_id);
		if (chr == null) return;
		if (active) chr.Enable(); else chr.Disable();
	}

	// Plays the chara's base motion.
	public static void SetBaseMotion(dqCScene scene, int scene_id, MTN type)
	{
		BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		CCharacter2 chr = scene.GetCharacter(scene_id);
		if (!info || chr == null) return;
		string name = info.GetNowBaseMotion();
		if (name != null) chr.SetMotion(name, type);
	}

	// Plays the base motion from the current frame on.
	public static void SetBaseMotion2(dqCScene scene, int scene_id, MTN type)
	{
		SetBaseMotion(scene, scene_id, type | MTN.CONT);
	}

	// Puts the chara back on its base motion when it plays another one.
	public static void CheckBaseMotion(dqCScene scene, int scene_id)
	{
		BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		CCharacter2 chr = scene.GetCharacter(scene_id);
		if (!info || chr == null) return;
		if (chr.GetNowMotionName() != info.GetNowBaseMotion()) SetBaseMotion(scene, scene_id, MTN.NO_INT);
	}

	public static void SetLightShamsheer(dqCScene scene, bool on)
	{
		light_shamsheer = on;
	}

	// The skin file of a skin kind (e.g. SKIN_HIGHTENSION) of a unit's dress.
	public static void GetSkinFileName(int unit_id, string skin, ref string file_name)
	{
		file_name = string.Format("{0}_{1}", file_name, skin.ToLower());
	}

	public static BTL_ROUND_RESULT GetBattleResult()
	{
		return dq_battle.BtlResult.GetResult().result;
	}
}
