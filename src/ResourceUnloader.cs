using UnityEngine;

// Unloads the assets nothing uses any more: at once (CallDirect), or every so often from the
// application loop (Exec).
public static class ResourceUnloader
{
	private const float UNLOAD_INTERVAL = 60.0f;	// sec
	private static float lastUnloadTime;

	public static void Exec()
	{
		if (Time.realtimeSinceStartup - lastUnloadTime >= UNLOAD_INTERVAL) {
			CallDirect();
		}
	}

	public static void CallDirect()
	{
		Resources.UnloadUnusedAssets();
		lastUnloadTime = Time.realtimeSinceStartup;
	}
}
