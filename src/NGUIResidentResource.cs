using System.Collections;

// The UI resources that stay loaded for the whole run: sets up the UI loader once at start and loads the
// menu backgrounds that BackGroundUI waits for.
public static class NGUIResidentResource
{
	// how the UI windows load their prefabs
	public static NGUIResource.LoadType LoadType = NGUIResource.LoadType.AssetBundle;

	public static bool IsLoaded { get; private set; }

	public static IEnumerator Load()
	{
		NGUIResource.CreateInstance();
		NGUIResource.Instance.Load(BackGroundUI.DEFAULT_PREFAB_PATH);
		NGUIResource.Instance.Load(BackGroundUI.PARTYTALK_PREFAB_PATH);
		yield return null;
		IsLoaded = true;
	}
}
