// Stand-in for the Unity engine: asset loading (no assets are built in), bundles, WWW, the download cache.
using System;
using System.IO;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	// the project's Resources folder: only what the host placed there (EngineHost.AddResource)
	public static class Resources
	{
		internal static readonly System.Collections.Generic.Dictionary<string, Object> s_assets = new System.Collections.Generic.Dictionary<string, Object>();
		public static Object Load(string path) { Object o; s_assets.TryGetValue(path, out o); return o; }
		public static Object Load(string path, Type systemTypeInstance) { return Load(path); }
		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }
		public Object Load(string name, Type type) { return null; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool CleanCache() { return true; }
	}

	// a local path or file:// url is read at once; anything else answers with an error
	public sealed class WWW : IDisposable
	{
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://")) error = "no network: " + url;
			else if (!File.Exists(path)) error = "file not found: " + path;
			else bytes = File.ReadAllBytes(path);
		}
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public AssetBundle assetBundle { get { return null; } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public void Dispose() { }
	}
}
