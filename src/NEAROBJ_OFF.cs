// Token: 0x02000512 RID: 1298
public class NEAROBJ_OFF : CppClass
{
	// Token: 0x0600365D RID: 13917 RVA: 0x00160CEB File Offset: 0x0015EEEB
	public void Initialize()
	{
		this.p_mapparts = null;
		this.p_mappiece = null;
		this.near_dist = -1f;
	}

	// Token: 0x04003C00 RID: 15360
	public CMapParts p_mapparts;

	// Token: 0x04003C01 RID: 15361
	public CMapPiece p_mappiece;

	// Token: 0x04003C02 RID: 15362
	public float near_dist;
}
