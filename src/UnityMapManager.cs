using System.Collections.Generic;
using UnityEngine;

// Holds the Unity map objects under one root. Objects hung on an ActiveSwitcher are shown only in
// the frames their switcher was turned on (checked in OnLateUpdate, then turned off again).
public class UnityMapManager
{
	public class ActiveSwitcher
	{
		public GameObject game_object;
		public bool active;
	}

	public Transform mapRoot { get; private set; }

	private List<ActiveSwitcher> switchers = new List<ActiveSwitcher>();
	private int treeForceLOD = -1;

	public UnityMapManager()
	{
		mapRoot = new GameObject("UnityMap").transform;
		Object.DontDestroyOnLoad(mapRoot.gameObject);
	}

	public void AddActiveSwitcher(ActiveSwitcher switcher)
	{
		switchers.Add(switcher);
	}

	public void RemoveActiveSwitcher(ActiveSwitcher switcher)
	{
		switchers.Remove(switcher);
	}

	public void OnLateUpdate()
	{
		foreach (ActiveSwitcher s in switchers)
		{
			if (s.game_object != null)
				s.game_object.SetActive(s.active);
			s.active = false;
		}
	}

	// 木のLODを固定する（-1: 固定しない）
	public void SetTreeForceLOD(int lod)
	{
		treeForceLOD = lod;
	}

	// マップの Unity オブジェクトを作る（マップのモデルはマップ名のリソース）
	public iUnityMap MapLoad(SCN_LOADMAP_INFO2 info, bool load_bg)
	{
		GameObject obj = new GameObject(info.file_info.fname);
		obj.transform.parent = mapRoot;
		GameObject prefab = (GameObject)Resources.Load(info.file_info.fname);
		if (prefab != null)
		{
			GameObject model = (GameObject)Object.Instantiate(prefab);
			model.transform.parent = obj.transform;
		}
		iUnityMap map = obj.AddComponent<iUnityMap>();
		map.Init(info.map_id);
		map.IsBuilt = true;
		return map;
	}

	public void Delete(iUnityMap map)
	{
		Component c = (object)map as Component;
		if (c != null)
			Object.Destroy(c.gameObject);
	}
}
