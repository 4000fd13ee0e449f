/// <summary>
/// Owns a lighting map allocated on a memory stack and pushes its light information into the scene
/// and the global lights. Load must run before SetTime or UpdateLight do anything, because both
/// return early while the map is null.
/// </summary>
public class CMenuLight : CppClass
{
	public CMap pLightMap;

	public CMenuLight()
	{
	}

	public void Load(mgCStack stack, BytePtr dat, int dat_size)
	{
		pLightMap = mg_memory.NEW<CMap>(stack);
		pLightMap.Initialize();
		if (dat) 
		{
			pLightMap.LoadMapInfo(dat, dat_size, stack);
		}
		// Runs even when dat is empty, so the map always starts at time 15.
		SetTime(15f);
	}

	public void SetTime(float time)
	{
		if (!(bool)this.pLightMap) 
		{
			return ;
		}
		this.pLightMap.SetNowTime(time);
	}

	public void UpdateLight()
	{
		if (!(bool)this.pLightMap) 
		{
			return ;
		}
		CMapLightingInfo lightinfo = new CMapLightingInfo();
		this.pLightMap.GetLightInfo(ref lightinfo);
		dq_scene.scene_update_mapinfo(lightinfo);
		DirLight[] light = new DirLight[4];
		mglib.mgGetLight(ref light);
		UnityEngine.Color ambient = mglib.mgGetAmbient();
		// The current lights and ambient are read first, adjusted by the scene, and only then
		// written back.
		xscene.GetCharaLightingDq(ref light, ref ambient, 0);
		mglib.mgSetLight(light);
		mglib.mgSetAmbient(ambient);
	}

	public void Initialize()
	{
		this.pLightMap = null;
	}
}
