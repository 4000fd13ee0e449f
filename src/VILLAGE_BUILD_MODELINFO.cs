using UnityEngine;

// Token: 0x0200048A RID: 1162
public class VILLAGE_BUILD_MODELINFO : CppClass
{
	// Token: 0x04001941 RID: 6465
	public CCharacter2 m_chara;

	// Token: 0x04001942 RID: 6466
	public int scene_id;

	// Token: 0x04001943 RID: 6467
	public int unique_id;
}
