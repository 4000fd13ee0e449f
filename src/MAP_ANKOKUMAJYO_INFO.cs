using UnityEngine;

// Token: 0x02000567 RID: 1383
public class MAP_ANKOKUMAJYO_INFO
{
	// Token: 0x06003932 RID: 14642 RVA: 0x001689A8 File Offset: 0x00166BA8
	public X05MAP_INFO GetX05InfoData(string name)
	{
		foreach (X05MAP_INFO info in this.X05Info)
		{
			if (Conversion.strcmp(name, info.m_name.map_data) == 0)
			{
				return info;
			}
		}
		return null;
	}

	// Token: 0x06003933 RID: 14643 RVA: 0x001689F0 File Offset: 0x00166BF0
	public X05MAP_INFO GetX05InfoPlace()
	{
		foreach (X05MAP_INFO info in this.X05Info)
		{
			if (!info.IsUsed())
			{
				return info;
			}
		}
		return null;
	}

	// Token: 0x06003934 RID: 14644 RVA: 0x00168A2C File Offset: 0x00166C2C
	public X05MAP_INFO NonNeedX05Info()
	{
		X05MAP_ANA[] loading = new X05MAP_ANA[2];
		this.check_x05_loading_map(loading);
		foreach (X05MAP_INFO info in this.X05Info)
		{
			bool needed = false;
			if (info.IsUsed())
			{
				foreach (X05MAP_ANA ana in loading)
				{
					if (Conversion.strcmp(ana.map_data, info.m_name.map_data) == 0)
					{
						needed = true;
					}
				}
				if (!needed)
				{
					return info;
				}
			}
		}
		return null;
	}

	// Token: 0x06003935 RID: 14645 RVA: 0x00168AD0 File Offset: 0x00166CD0
	public bool CheckNextLoading(ref X05MAP_ANA load_map)
	{
		X05MAP_ANA[] loading = new X05MAP_ANA[2];
		this.check_x05_loading_map(loading);
		foreach (X05MAP_ANA ana in loading)
		{
			X05MAP_INFO info = this.GetX05InfoData(ana.map_data);
			if (!info)
			{
				load_map = ana;
				return true;
			}
		}
		return false;
	}

	// Token: 0x06003936 RID: 14646 RVA: 0x00168B24 File Offset: 0x00166D24
	public void AddProgX05(int add)
	{
		this.chara_prog = Mathf.Clamp(this.chara_prog + add, -6, 6);
	}

	// Token: 0x06003937 RID: 14647 RVA: 0x00168B44 File Offset: 0x00166D44
	public bool CheckLastProgX05()
	{
		return this.chara_prog <= -6 || 6 <= this.chara_prog;
	}

	// Token: 0x06003938 RID: 14648 RVA: 0x00168B64 File Offset: 0x00166D64
	private void check_x05_loading_map(X05MAP_ANA[] list)
	{
		int start = Mathf.Abs(this.chara_prog);
		for (int i = 0; i < list.Length; i++)
		{
			list[i].Copy(this.x05_rootdata[start + i]);
		}
	}

	// Token: 0x04003FCE RID: 16334
	public int chara_prog;

	// Token: 0x04003FCF RID: 16335
	public bool ResetInFlag;

	// Token: 0x04003FD0 RID: 16336
	public x05map.POS_BIT ResetInBit;

	// Token: 0x04003FD1 RID: 16337
	public x05map.POS_BIT BeforeFrameBit;

	// Token: 0x04003FD2 RID: 16338
	public X05MAP_DATANAME[] x05_rootdata;

	// Token: 0x04003FD3 RID: 16339
	public CMap pLightMap = new CMap();

	// Token: 0x04003FD4 RID: 16340
	public X05MAP_INFO[] X05Info = mg_memory.NEW_TABLE<X05MAP_INFO>(null, 2);

	// Token: 0x04003FD5 RID: 16341
	public bool m_pause;

	// Token: 0x04003FD6 RID: 16342
	public int debug_mode;
}
