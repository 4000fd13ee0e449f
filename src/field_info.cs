// Field map information: which field maps have a script of their own instead of the common field script.
public static class field_info
{
	// フィールドマップ固有のスクリプト field/<map>.stb（ないときは false：共通の field.stb を使う）
	public static bool GetFieldScriptFileName(out string script, string map_name)
	{
		dq_fieldmap.GetFieldDataPath(map_name + ".stb", out script, MAPBG.MAPBG_NONE);
		return System.IO.File.Exists(System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, script));
	}
}
