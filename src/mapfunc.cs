// Map function helpers.
public static class mapfunc
{
	// 時間 t が有効時間 st〜et に入っているか（st > et は日をまたぐ、st == et は常に有効）
	public static bool CheckTime(float t, float st, float et)
	{
		if (st == et)
			return true;
		if (st < et)
			return (st <= t && t < et);
		return (st <= t || t < et);
	}
}
