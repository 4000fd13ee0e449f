// Battle script layer 2: the battle camera and the effect sequences (EOH) handed to battle charas.
public static class btl_script2
{
	// Battle camera requests made during playback.
	public class BTL_CAMERA2
	{
		public bool	shincho;			// 神速の演出中
		public int	base_motion_req;	// 基本モーションに戻すキャラ（シーンIDのビット）

		public void RequestBaseMotion(int scene_id)
		{
			base_motion_req |= 1 << scene_id;
		}
	}

	public static BTL_CAMERA2 btlCamera2 = new BTL_CAMERA2();

	static int eoh_count;	// 配った EOH の数

	public static void InitEohMother()
	{
		eoh_count = 0;
	}

	// Hands out a new effect sequence and its EOH number.
	public static bool GetBtlObjSeq(ref CSceneObjSeq seq, ref int eoh_no)
	{
		seq = new CSceneObjSeq();
		eoh_no = eoh_count++;
		return true;
	}
}
