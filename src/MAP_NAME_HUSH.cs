// Token: 0x0200050A RID: 1290
public class MAP_NAME_HUSH : CppClass
{
	// Token: 0x04003BEA RID: 15338
	private short key;

	// Token: 0x04003BEB RID: 15339
	private MAP_NAME value;

	// Token: 0x04003BEC RID: 15340
	private MAP_NAME_HUSH next;
}
