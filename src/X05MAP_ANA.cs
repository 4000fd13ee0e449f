// Token: 0x0200056C RID: 1388
public struct X05MAP_ANA
{
	// Token: 0x0600396E RID: 14702 RVA: 0x00168A65 File Offset: 0x00166C65
	public void Init()
	{
		this.map_data = string.Empty;
	}

	// Token: 0x0600396F RID: 14703 RVA: 0x00168A72 File Offset: 0x00166C72
	public void Copy(ref X05MAP_ANA dat)
	{
		this.map_data = dat.map_data;
	}

	// Token: 0x06003970 RID: 14704 RVA: 0x00168A80 File Offset: 0x00166C80
	public void Copy(X05MAP_DATANAME info)
	{
		this.map_data = info.map_data;
	}

	public string map_data;

	// Token: 0x02000BC0 RID: 3008
	public class ClassType : CppClass
	{
		// Token: 0x06006541 RID: 25921 RVA: 0x0028DC4E File Offset: 0x0028BE4E
		public ClassType()
		{
		}

		// Token: 0x04004956 RID: 18774
		public X05MAP_ANA data = default(X05MAP_ANA);
	}
}
