using System.Collections;

// The UI resources that stay loaded for the whole run: sets up the UI loader once at start.
public static class NGUIResidentResource
{
	// how the UI windows load their prefabs
	public static NGUIResource.LoadType LoadType = NGUIResource.LoadType.AssetBundle;

	public static bool IsLoaded { get; private set; }

	public static IEnumerator Load()
	{
		NGUIResource.CreateInstance();
		yield return null;
		IsLoaded = true;
	}
}
