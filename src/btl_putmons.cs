// Monster placement of a battle: the monsters' characters in the scene, and the width, depth and centre of the monster side.
using UnityEngine;

public class btl_putmons
{
	public static btl_putmons btlPutMons = new btl_putmons();

	// each monster of the roster not in the scene yet: its model (chara/ + its monster data's file) loaded into the
	// scene at its scene id, the groups side by side in a row some way ahead of the party, facing it
	public void PutMonsters(dqCScene scene)
	{
		CCharacter2 ctrl = scene.GetControlChara();
		Vector3 org = ctrl ? ctrl.GetPosition() : Vector3.zero;
		float yaw = ctrl ? ctrl.GetRotation().y : 0f;
		Vector3 fwd = new Vector3(Mathf.Sin(yaw), 0f, Mathf.Cos(yaw));
		Vector3 side = new Vector3(fwd.z, 0f, -fwd.x);
		BTL_CHARA_INFO[] tbl = new BTL_CHARA_INFO[32];
		int num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, tbl, 32, true, true, false, -1, true);
		for (int i = 0; i < num; i++) {
			BTL_CHARA_INFO c = tbl[i];
			FileBytePtr chr = FileBytePtr.Null;
			int size;
			if (c.mons_dat == null || scene.GetCharacter(c.scene_id) || !@file.LoadFileLocal("chara/" + c.mons_dat.szCHRFileName, ref chr, out size)) {
				continue;
			}
			scene.LoadChara(c.scene_id, chr, null, mloop.GetMainStack());
			CCharacter2 mons = scene.GetCharacter(c.scene_id);
			if (mons) {
				mons.SetPosition(org + fwd * PUT_DISTANCE + side * ((i - (num - 1) * 0.5f) * PUT_SPACE));
				mons.SetRotation(new Vector3(0f, yaw + Mathf.PI, 0f));
			}
		}
	}

	// the battle over: the monsters' characters leave the scene
	public void ReleaseMonsters(dqCScene scene)
	{
		for (int id = MONSTER_SCENE_ID_TOP; id < MONSTER_SCENE_ID_END; id++) {
			scene.DeleteChara(id);
		}
	}

	const int	MONSTER_SCENE_ID_TOP	= 128;	// the monsters' scene ids (CBattleCharaMan.GetFreeSceneIDForMonster)
	const int	MONSTER_SCENE_ID_END	= 144;
	const float	PUT_DISTANCE			= 500f;	// how far ahead of the party, in the scene's units (cm)
	const float	PUT_SPACE				= 150f;	// between two monsters

	public void GetWHC(dqCScene scene, ref float width, ref float height, ref Vector3 center)
	{
		BTL_CHARA_INFO[] tbl = new BTL_CHARA_INFO[32];
		int num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, tbl, 32, true, true, false, -1, true);
		Matrix4x4 mat = Matrix4x4.identity;
		btl_ext_func.GetGroupCenter(ref mat, ref mat, ref tbl, num, ref width, ref height, ref center, 2, false);
	}
}
