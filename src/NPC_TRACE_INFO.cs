using UnityEngine;

// Token: 0x02000510 RID: 1296
public class NPC_TRACE_INFO : CppClass
{
	// Token: 0x04003BFC RID: 15356
	public Vector3 pos;

	// Token: 0x04003BFD RID: 15357
	public short status;
}
