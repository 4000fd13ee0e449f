using System.Collections;
using System.Collections.Generic;

// Token: 0x0200053D RID: 1341
internal class x05_ijigen_map_cache
{
	// Token: 0x06003844 RID: 14404 RVA: 0x00163F31 File Offset: 0x00162131
	public x05_ijigen_map_cache()
	{
	}

	// Token: 0x06003845 RID: 14405 RVA: 0x00163F58 File Offset: 0x00162158
	public IEnumerator Initialize(dqCScene scene)
	{
		FileBytePtr read_buff = (FileBytePtr)scene.GetReadBufferEasy();
		this.m_stack.SetBuffer(read_buff, 1);
		this.resourceAccessor = App.assetManager.LoadDataAsync("map/x05/x05kairou_res.unity3d", false);
		while (!this.resourceAccessor.isLoaded)
		{
			yield return null;
		}
		List<int> unused_id_list = new List<int>();
		foreach (string map_name in x05_ijigen_map_cache.map_name_table)
		{
			IEnumerator enumerator = this.Build(scene, map_name, unused_id_list);
			while (enumerator.MoveNext())
			{
				yield return null;
			}
		}
		foreach (int id in unused_id_list)
		{
			scene.DeleteMap(id, true);
		}
		yield break;
	}

	// Token: 0x06003846 RID: 14406 RVA: 0x00163F74 File Offset: 0x00162174
	public void Uninitialize(dqCScene scene)
	{
		foreach (KeyValuePair<string, x05_ijigen_map_cache.Info> keyValuePair in this.m_table)
		{
			scene.DeleteMap(keyValuePair.Value.scene_id, true);
		}
		this.m_table.Clear();
		this.m_stack.Clear();
		AssetAccessor.Dispose(ref this.resourceAccessor);
	}

	// Token: 0x17000589 RID: 1417
	public x05_ijigen_map_cache.Info this[string name]
	{
		get
		{
			x05_ijigen_map_cache.Info result;
			return (!this.m_table.TryGetValue(name, out result)) ? null : result;
		}
	}

	// Token: 0x06003847 RID: 14407 RVA: 0x00164008 File Offset: 0x00162208
	private IEnumerator Build(dqCScene scene, string map_name, List<int> unused_id_list)
	{
		x05_ijigen_map_cache.Info info = new x05_ijigen_map_cache.Info();
		if (info.load_info.place_parts_num <= 0)
		{
			info.load_info.place_parts_num = 320;
		}
		mapbg_ext.GetFieldBlockLoadMapInfo(ref info.load_info, "map/x05/", map_name);
		info.load_info.read_buf = this.m_stack.GetAddress();
		info.load_info.unityMapType = UnityMapType.Main;
		CMap map = new CMap();
		int id = -1;
		do
		{
			id = scene.AssignMap(-1, map, map_name);
			if (id == dq_mapjump.MAIN_MAP_ID_VAL || id == dq_mapjump.SUB_MAP_ID_VAL)
			{
				unused_id_list.Add(id);
				id = -1;
			}
		}
		while (id < 0);
		info.scene_id = id;
		int result = scene.LoadMap(info.scene_id, ref info.load_info, false);
		while (result != 0)
		{
			yield return null;
			result = scene.LoadMapFromMemory(info.scene_id, info.load_info);
		}
		CMap cmap = scene.GetMap(info.scene_id);
		dq_mapjump.ConvertDQ8MapData(cmap, 435);
		dq_mapjump.AnalyzeDQ8MapInfo(scene, cmap);
		x05map.ToDisableMap(scene, info.scene_id);
		this.m_table.Add(map_name, info);
		yield break;
	}

	// Token: 0x170005A3 RID: 1443
	// (get) Token: 0x0600386A RID: 14442 RVA: 0x00165432 File Offset: 0x00163632
	private static string[] map_name_table
	{
		get
		{
			return x05_ijigen_map_cache.s_map_name_table;
		}
	}

	// Token: 0x04003DF6 RID: 15862
	private AssetAccessor resourceAccessor;

	// Token: 0x04003DF7 RID: 15863
	private Dictionary<string, x05_ijigen_map_cache.Info> m_table = new Dictionary<string, x05_ijigen_map_cache.Info>();

	// Token: 0x04003DF8 RID: 15864
	private mgCStack m_stack = new mgCStack();

	// Token: 0x04003DF9 RID: 15865
	private static string[] s_map_name_table = new string[]
	{
		"x05i02",
		"x05i03",
		"x05i04",
		"x05i05",
		"x05i06",
		"x05i07",
		"x05i08"
	};

	// Token: 0x02000BD0 RID: 3024
	public class Info
	{
		// Token: 0x06006551 RID: 25937 RVA: 0x0028DE91 File Offset: 0x0028C091
		public Info()
		{
		}

		// Token: 0x04004971 RID: 18801
		public int scene_id = -1;

		// Token: 0x04004972 RID: 18802
		public SCN_LOADMAP_INFO2 load_info = new SCN_LOADMAP_INFO2();
	}
}
