// Token: 0x0200056B RID: 1387
public class X05MAP_DATANAME : CppClass
{
	// Token: 0x06003967 RID: 14695 RVA: 0x00168A3F File Offset: 0x00166C3F
	public X05MAP_DATANAME(string m)
	{
		this.map_data = m;
	}

	// Token: 0x04003FF1 RID: 16369
	public string map_data;
}
