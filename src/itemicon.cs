// Item icons outside the menus (the item found in an event): loads the icon atlas prefab and hands out an item's sprite name and texture rectangle.
using UnityEngine;

public static class itemicon
{
	const string ITEM_ICON_PREFAB = "UI/ItemIconAtlas";

	static GameObject	prefab;
	static GameObject	instance;
	static UIAtlas		atlas;

	public static void GetIconSpriteName(ref string name, int item_no)
	{
		name = ItemUtility.GetIconNameByItemNo((short)item_no);
	}

	public static void LoadItemIconPrefab()
	{
		prefab = Resources.Load(ITEM_ICON_PREFAB) as GameObject;
	}

	public static bool IsLoadItemIconPrefab()
	{
		return prefab != null;
	}

	public static void CreateItemIconPrefab()
	{
		instance = (GameObject)Object.Instantiate(prefab);
		atlas = instance.GetComponent<UIAtlas>();
	}

	public static void DestroyItemIcon()
	{
		if (instance != null)
		{
			Object.Destroy(instance);
		}
		instance = null;
		atlas = null;
	}

	public static void UnloadItemIconPrefab()
	{
		prefab = null;
	}

	// アイコンのテクスチャと UV（左下が原点）
	public static Texture GetItemIconTexXYWH(int item_no, out float u0, out float v0, out float u1, out float v1)
	{
		string name = string.Empty;
		GetIconSpriteName(ref name, item_no);
		Texture tex = atlas.texture;
		Rect rc = atlas.GetSprite(name).outer;
		u0 = rc.xMin / tex.width;
		u1 = rc.xMax / tex.width;
		v0 = 1 - (rc.yMax / tex.height);
		v1 = 1 - (rc.yMin / tex.height);
		return tex;
	}
}
