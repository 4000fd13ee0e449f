// Token: 0x0200050E RID: 1294
public class CMapChangeTime : CppClass
{
	// Token: 0x06003658 RID: 13912 RVA: 0x00160C4E File Offset: 0x0015EE4E
	public CMapChangeTime()
	{
		this.Init();
	}

	// Token: 0x06003659 RID: 13913 RVA: 0x00160C5C File Offset: 0x0015EE5C
	public void Update()
	{
		xmap.SetTimeBandTime(this.morning, this.noon, this.evening, this.night, this.change);
	}

	// Token: 0x0600365A RID: 13914 RVA: 0x00160C81 File Offset: 0x0015EE81
	public void Set(float mor, float non, float ev, float ngt, float chg)
	{
		this.morning = mor;
		this.noon = non;
		this.evening = ev;
		this.night = ngt;
		this.change = chg;
	}

	// Token: 0x0600365B RID: 13915 RVA: 0x00160CB0 File Offset: 0x0015EEB0
	public void Init()
	{
		this.morning = 6f;
		this.noon = 9f;
		this.evening = 17f;
		this.night = 19f;
		this.change = 1f;
	}

	// Token: 0x04003BF3 RID: 15347
	public float morning;

	// Token: 0x04003BF4 RID: 15348
	public float noon;

	// Token: 0x04003BF5 RID: 15349
	public float evening;

	// Token: 0x04003BF6 RID: 15350
	public float night;

	// Token: 0x04003BF7 RID: 15351
	public float change;
}
