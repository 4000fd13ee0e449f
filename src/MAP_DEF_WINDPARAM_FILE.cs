using UnityEngine;

// Token: 0x0200050C RID: 1292
public class MAP_DEF_WINDPARAM_FILE : CppClass
{
	// Token: 0x06003655 RID: 13909 RVA: 0x00160BDC File Offset: 0x0015EDDC
	public static MAP_DEF_WINDPARAM_FILE Load(ref BytePtr p)
	{
		if (p.isNull)
		{
			return null;
		}
		MAP_DEF_WINDPARAM_FILE file = new MAP_DEF_WINDPARAM_FILE();
		file.num = p.GetInt32();
		p += 12;
		file.data = mg_memory.NEW_TABLE<MAP_DEF_WINDPARAM>(null, file.num);
		for (int i = 0; i < file.num; i++)
		{
			file.data[i].Load(ref p);
		}
		return file;
	}

	// Token: 0x04003BEF RID: 15343
	public int num;

	// Token: 0x04003BF0 RID: 15344
	public MAP_DEF_WINDPARAM[] data;
}
