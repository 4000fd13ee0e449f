/*
 * Creates one shared loader on demand, owning two managers on a single game object that survives
 * scene loads. A load goes to the manager chosen by the load type. Later queries and unloads go to
 * the Resources manager if it reports the path as loaded, and to the bundle manager otherwise.
 * CreateInstance must run before Instance is used.
 */
using UnityEngine;

// The UI prefab loader: asset bundle loads go to NGUIResourceManager, Resources loads to
// NGUIResourceManagerForResource; both managers live on one object kept across scenes.
public class NGUIResource
{
	public enum LoadType
	{
		AssetBundle,
		Resources,
	}

	private const string ROOT_DIR = "NGUI/";

	public static NGUIResource Instance { get; private set; }

	private NGUIResourceManagerBase bundleManager;
	private NGUIResourceManagerBase resourceManager;

	public static void CreateInstance()
	{
		// Later calls keep the first instance and create no second object.
		if (Instance != null) {
			return;
		}
		GameObject go = new GameObject("NGUIResource");
		Object.DontDestroyOnLoad(go);
		NGUIResource res = new NGUIResource();
		res.bundleManager = go.AddComponent<NGUIResourceManager>();
		res.resourceManager = go.AddComponent<NGUIResourceManagerForResource>();
		Instance = res;
	}

	// UI prefab paths are given under the NGUI folder
	public static string ReplacePath(string path)
	{
		// Empty or already-prefixed paths are returned as they are: "Menu/X" becomes
		// "NGUI/Menu/X", while "NGUI/Menu/X" is unchanged.
		if (string.IsNullOrEmpty(path) || path.StartsWith(ROOT_DIR)) {
			return path;
		}
		return ROOT_DIR + path;
	}

	private NGUIResourceManagerBase GetManager(string path)
	{
		// Only a path the Resources manager holds goes there; any other path, loaded or not, goes
		// to the bundle manager.
		if (resourceManager.IsLoaded(path)) {
			return resourceManager;
		}
		return bundleManager;
	}

	public void Load(string path)
	{
		// Uses the global NGUIResidentResource.LoadType.
		Load(NGUIResidentResource.LoadType, path);
	}

	public void Load(LoadType type, string path)
	{
		if (type == LoadType.AssetBundle) {
			bundleManager.RequestLoad(path);
		}
		else {
			resourceManager.Load(path);
		}
	}

	public void Unload(string path)
	{
		GetManager(path).Unload(path);
	}

	public bool IsLoaded(string path)
	{
		return GetManager(path).IsLoaded(path);
	}

	public bool IsExistFile(string path)
	{
		return ((NGUIResourceManager)bundleManager).IsExist(path) || resourceManager.IsLoaded(path);
	}

	public GameObject GetPrefabResource(string path)
	{
		return GetManager(path).GetPrefabResource(path);
	}
}
