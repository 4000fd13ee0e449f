// Token: 0x0200056A RID: 1386
public class X05MAP_INFO : CppClass
{
	// Token: 0x0600395F RID: 14687 RVA: 0x00162F3C File Offset: 0x0016113C
	public bool IsUsed()
	{
		return 0 <= this.scene_id;
	}

	// Token: 0x06003960 RID: 14688 RVA: 0x00168A0D File Offset: 0x00166C0D
	public void SetInfo(CMap pm, ref X05MAP_ANA ana_dat)
	{
		this.m_name.Copy(ref ana_dat);
	}

	// Token: 0x06003961 RID: 14689 RVA: 0x00168A1B File Offset: 0x00166C1B
	public void Init()
	{
		this.scene_id = -1;
		this.m_name.Init();
	}

	// Token: 0x04003FEF RID: 16367
	public int scene_id;

	// Token: 0x04003FF0 RID: 16368
	public X05MAP_ANA m_name;
}
