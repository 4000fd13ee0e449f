/*
 * Describes one villager model. The constructor narrows bs and cs to short, and npclist multiplies
 * these kilobyte sizes by 1024.
 */
using UnityEngine;

public class VILLAGER_DATA_STR : CppClass
{
	public VILLGER_MODEL	type;
	public string			path;
	public int				mes_se;
	public short			build_size;	// キロ単位で指定
	public short			copy_size;	// キロ単位で指定

	public VILLAGER_DATA_STR(VILLGER_MODEL t, string p, int se, int bs, int cs)
	{
		type = t;
		path = p;
		mes_se = se;
		build_size = (short)bs;
		copy_size = (short)cs;
	}
	
}
