// Token: 0x0200050B RID: 1291
public class FILE_MAP_DEF_CAMERA_INFO : CppClass
{
	// Token: 0x06003653 RID: 13907 RVA: 0x00160B8C File Offset: 0x0015ED8C
	public static FILE_MAP_DEF_CAMERA_INFO Load(ref BytePtr p)
	{
		if (p.isNull)
		{
			return null;
		}
		FILE_MAP_DEF_CAMERA_INFO info = new FILE_MAP_DEF_CAMERA_INFO();
		info.num = p.GetInt32();
		p += 12;
		info.table = mg_memory.NEW_TABLE<MAP_DEF_CAMERA_INFO>(null, info.num);
		for (int i = 0; i < info.num; i++)
		{
			info.table[i].Load(ref p);
		}
		return info;
	}

	// Token: 0x04003BED RID: 15341
	public int num;

	// Token: 0x04003BEE RID: 15342
	public MAP_DEF_CAMERA_INFO[] table;
}
