using UnityEngine;

// Token: 0x020001F5 RID: 501
public class TALK_CHECK_INFO : CppClass
{
	// Token: 0x04000B9C RID: 2972
	public dqCScene scene;

	// Token: 0x04000B9D RID: 2973
	public CCharacter2 mc;

	// Token: 0x04000B9E RID: 2974
	public Vector3 mc_pos;

	// Token: 0x04000B9F RID: 2975
	public Vector3 mc_rotv;

	// Token: 0x04000BA0 RID: 2976
	public CCPoly[] poly;

	// Token: 0x04000BA1 RID: 2977
	public int poly_max;

	// Token: 0x04000BA2 RID: 2978
	public float chk_inner;
}
