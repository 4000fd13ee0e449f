// Token: 0x02000511 RID: 1297
public class MAP_DEF_CHNGTIME_INFO : CppClass
{
	// Token: 0x04003BFF RID: 15359
	private float[] time = new float[5];
}
