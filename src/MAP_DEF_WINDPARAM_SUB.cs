using UnityEngine;

// Token: 0x0200050D RID: 1293
public class MAP_DEF_WINDPARAM_SUB : CppClass
{
	// Token: 0x06003656 RID: 13910 RVA: 0x00160C2F File Offset: 0x0015EE2F
	public void Load(ref BytePtr p)
	{
		this.amp = p.GetFloat();
		this.dir = p.GetVector3();
	}

	// Token: 0x04003BF1 RID: 15345
	public float amp;

	// Token: 0x04003BF2 RID: 15346
	public Vector3 dir;
}
