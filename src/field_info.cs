// Field map information: which field maps have a script of their own instead of the common field script.
public static class field_info
{
	// フィールドマップ固有のスクリプト（ないときは false：共通の field.stb を使う）
	public static bool GetFieldScriptFileName(out string script, string map_name)
	{
		script = null;
		return false;
	}
}
