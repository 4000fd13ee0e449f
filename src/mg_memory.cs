// Memory helpers of the mg library: object and table creation (the heap argument is kept for the original calls) and size rounding.
public static class mg_memory
{
	// 確保するヒープの属性
	public class HEAP_ATTR
	{
	}

	// 64バイト境界に切り上げたサイズ
	public static int algn64_size(int size)
	{
		return (size + 63) & ~63;
	}

	// 元のサイズをこちらで確保するサイズに変換する
	public static int GetConvertSize(int size)
	{
		return size;
	}

	public static T NEW<T>(object heap) where T : new()
	{
		return new T();
	}

	public static T mgNEW<T>(object heap) where T : new()
	{
		return new T();
	}

	public static T mg_new<T>(object heap) where T : new()
	{
		return new T();
	}

	// 要素を一つずつ作ったテーブル
	public static T[] NEW_TABLE<T>(object heap = null, int num = 0) where T : new()
	{
		T[] tbl = new T[num];
		for (int i = 0; i < num; i++) {
			tbl[i] = new T();
		}
		return tbl;
	}

	// 構造体のテーブル
	public static T[] NEW_sTABLE<T>(object heap, int num)
	{
		return new T[num];
	}
}
