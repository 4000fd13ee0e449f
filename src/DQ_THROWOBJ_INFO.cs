using UnityEngine;

// Token: 0x02000478 RID: 1144
public class DQ_THROWOBJ_INFO
{
	// Token: 0x060031D1 RID: 12753 RVA: 0x0014A5B0 File Offset: 0x001487B0
	public void Clear()
	{
		this.m_parts = null;
		this.m_taru = null;
	}

	// Token: 0x040018DD RID: 6365
	public CMapParts m_parts;

	// Token: 0x040018DE RID: 6366
	public CTaru m_taru;

	// Token: 0x040018DF RID: 6367
	public Vector3 m_pos_origin;

	// Token: 0x040018E0 RID: 6368
	public Vector3 m_rot_origin;

	// Token: 0x040018E1 RID: 6369
	public Vector3 m_pos_dir;

	// Token: 0x040018E2 RID: 6370
	public short counter;

	// Token: 0x040018E3 RID: 6371
	public sbyte last_id;
}
