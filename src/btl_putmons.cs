// Monster placement of a battle: the width, depth and centre of the monster side.
using UnityEngine;

public class btl_putmons
{
	public static btl_putmons btlPutMons = new btl_putmons();

	public void GetWHC(dqCScene scene, ref float width, ref float height, ref Vector3 center)
	{
		BTL_CHARA_INFO[] tbl = new BTL_CHARA_INFO[32];
		int num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, tbl, 32, true, true, false, -1, true);
		Matrix4x4 mat = Matrix4x4.identity;
		btl_ext_func.GetGroupCenter(ref mat, ref mat, ref tbl, num, ref width, ref height, ref center, 2, false);
	}
}
