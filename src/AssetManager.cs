// Loads asset bundles from the StreamingAssets folder, one AssetLoader a path, shares them through
// AssetAccessors and drops them when nobody holds them any more (or their group is removed).
using System.Collections.Generic;
using UnityEngine;

public class AssetManager
{
	public enum Group
	{
		System,
		Default,
		Villager,
		MapJump,
	}

	public int	forceDeleteCounter;		// >0: 強制削除期間

	private Dictionary<string, AssetLoader>	loaders = new Dictionary<string, AssetLoader>();
	private List<KeyValuePair<AssetLoader, WWW>>	loading = new List<KeyValuePair<AssetLoader, WWW>>();
	private Stack<Group>	groupStack = new Stack<Group>();
	private Group			nowGroup = Group.Default;

	public void PushGroup(Group group)
	{
		groupStack.Push(nowGroup);
		nowGroup = group;
	}

	public void PopGroup()
	{
		nowGroup = groupStack.Count > 0 ? groupStack.Pop() : Group.Default;
	}

	public bool IsAssetExist(string filepath)
	{
		return loaders.ContainsKey(filepath);
	}

	// a new holder of an asset already asked for
	public AssetAccessor GetAssetAccessor(string filepath)
	{
		AssetLoader loader;
		if (!loaders.TryGetValue(filepath, out loader)) {
			return null;
		}
		return new AssetAccessor(loader);
	}

	// starts loading a bundle (or shares the one loading); isScene: dropped with the scene whoever holds it
	public AssetAccessor LoadDataAsync(string filepath, bool isScene = false)
	{
		AssetLoader loader;
		if (!loaders.TryGetValue(filepath, out loader)) {
			loader = new AssetLoader(filepath, isScene ? AssetLoader.Flag.Scene : 0, (int)nowGroup);
			loaders.Add(filepath, loader);
			string path = System.IO.Path.Combine(Application.streamingAssetsPath, filepath);
			loading.Add(new KeyValuePair<AssetLoader, WWW>(loader, new WWW("file://" + path)));
		}
		return new AssetAccessor(loader);
	}

	public void RemoveAsset(AssetLoader loader)
	{
		if (loaders.ContainsKey(loader.filepath) && loaders[loader.filepath] == loader) {
			loaders.Remove(loader.filepath);
		}
		loading.RemoveAll(l => l.Key == loader);
		loader.Destroy();
	}

	public void RemoveAsset(Group group)
	{
		List<AssetLoader> list = new List<AssetLoader>();
		foreach (AssetLoader loader in loaders.Values) {
			if (loader.group == (int)group) list.Add(loader);
		}
		foreach (AssetLoader loader in list) RemoveAsset(loader);
	}

	// finishes the loads that are done and drops the loaders nobody holds
	public void Update()
	{
		for (int i = loading.Count - 1; i >= 0; i--) {
			WWW www = loading[i].Value;
			if (!www.isDone) continue;
			if (www.error != null) {
				UnityEngine.Debug.LogError("AssetManager: " + loading[i].Key.filepath + " " + www.error);
			}
			loading[i].Key.Done(www.assetBundle);
			www.Dispose();
			loading.RemoveAt(i);
		}
		List<AssetLoader> dead = new List<AssetLoader>();
		foreach (AssetLoader loader in loaders.Values) {
			if (!loader.Update()) dead.Add(loader);
		}
		foreach (AssetLoader loader in dead) RemoveAsset(loader);
	}
}
