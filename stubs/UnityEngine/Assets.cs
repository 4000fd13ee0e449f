// Stand-in for the Unity engine: asset loading (no assets are built in), bundles, WWW, the download cache.
using System;
using System.IO;

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	// assets of the Resources folders: none are built in; the host puts in those a run needs (EngineHost.AddResource)
	public static class Resources
	{
		internal static System.Collections.Generic.Dictionary<string, Object> s_assets = new System.Collections.Generic.Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return path != null && s_assets.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static void UnloadUnusedAssets() { }
	}

	// a bundle holds the main asset that the host put in for its path (EngineHost.AddAssetBundle); none are built in
	public sealed class AssetBundle : Object
	{
		internal static System.Collections.Generic.Dictionary<string, Object> s_built = new System.Collections.Generic.Dictionary<string, Object>();
		internal Object m_main;
		public Object mainAsset { get { return m_main; } }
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

	// a local path or file:// url (jar:file:// too: the device's StreamingAssets in its package) is read at once;
	// anything else answers with an error
	public sealed class WWW : IDisposable
	{
		public WWW(string url)
		{
			if (url.StartsWith("jar:file://")) url = url.Substring(4);
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			Object built;
			if (AssetBundle.s_built.TryGetValue(Path.GetFullPath(path), out built)) { assetBundle = new AssetBundle { m_main = built }; return; }
			if (url.Contains("://") && !url.StartsWith("file://")) error = "no network: " + url;
			else if (!File.Exists(path)) error = "file not found: " + path;
			else bytes = File.ReadAllBytes(path);
		}
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public AssetBundle assetBundle { get; private set; }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public void Dispose() { }
	}
}
