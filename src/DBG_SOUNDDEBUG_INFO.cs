// Token: 0x0200050F RID: 1295
public class DBG_SOUNDDEBUG_INFO : CppClass
{
	// Token: 0x04003BF8 RID: 15352
	public short type;

	// Token: 0x04003BF9 RID: 15353
	public short id;

	// Token: 0x04003BFA RID: 15354
	public string str;

	// Token: 0x04003BFB RID: 15355
	public string str_viewer;
}
