using UnityEngine;

public static class PathManager
{
	public static string GetPrefixPath()
	{
		string   path = string.Empty;

		path = "jar:file://";

		return path;
	}
	
	public static string GetAssetPrefixPath()
	{
		if (IsAssetHttpDownload ()) {
			return "http://";
		}
		else {
			return GetPrefixPath ();
		}
	}
	
	public static string GetDataCommonPath()
	{
		string   path = Application.dataPath + "!/assets/Data/";
		
		return path;
	}
	
	public static string GetDataStandAlonePath()
	{
		if (IsAssetHttpDownload ()) {
			return DebugDefs.ASSET_ADDRESS + "/";
		}
		else {
			return GetDataCommonPath ();
		}
	}

	/// <summary>
	/// ストリーミングアセットパスを取得
	/// ストリーミングアセットは、Resources.LoadResourceでは、参照できないため,URL参照で行う
	/// ※ストリーミングアセットから、Resources.LoadResourceが参照できるように改良したverがあるので、
	/// 可能であれば対応した方がいいかもしれない
	/// 関連項目：NormalMasterPack
	/// </summary>
	/// <returns>The stream assets path.</returns>
	public static string GetStreamingAssetsPath()
	{
		string path;
		path = Application.dataPath + "!/assets/";
		return path;
	}

	public static string GetDataPS2Path()
	{
		return GetDataCommonPath();
	}

	/// <summary>
	/// データパスの取得
	/// </summary>
	/// <returns>The relative path separator.</returns>
	public static string[] GetRelativePathSeparator()
	{
		string[]    tempSeparator;
		
		tempSeparator = new string[1] {"assets/Data/"};
		
		return tempSeparator;
	}
	
	public static bool IsExist(string path)
	{
		bool isExist  = false;

		//フレームワーク対応
		WWW www = new WWW(GetPrefixPath() + path);
		
		if (www != null) {
			// Spins the calling thread until the request finishes; a null error is taken to mean
			// the file exists.
			while (!www.isDone) { }
			isExist = www.error == null;
			www.Dispose ();
		}
		
		return isExist;
	}

	public static bool IsExistAsset(string path)
	{
		var isHttp = IsAssetHttpDownload ();

		if (isHttp)
		{
			// Both branches make the same call, so the result never depends on the download mode.
			return debugIsExistsAssetBundle(path);
		}
		else
		{
			return debugIsExistsAssetBundle(path);
		}
	}

	private static bool debugIsExistsAssetBundle(string path)
	{
		// モバイル申請では回避してたので、サポート対応として回避
		if (path.IndexOf ("blur") >= 0) {
			return false;
		}
		if (path.IndexOf ("chara/dead.unity3d") >= 0) {
			return false;
		}
		if (path.IndexOf ("chara/battle_ika_oti.unity3d") >= 0) {
			return false;
		}
		
		if (path.IndexOf ("effect/renkin_bowan.unity3d") >= 0) {
			return false;
		}
		
		if (path.IndexOf ("effect/renkin_kotokoto.unity3d") >= 0) {
			return false;
		}
		
		if (path.IndexOf ("effect/maho_ageru_bl.unity3d") >= 0) {
			return false;
		}

		return true;
	}
	
	private static bool IsAssetHttpDownload()
	{
		return !string.IsNullOrEmpty (DebugDefs.ASSET_ADDRESS);
	}
}
