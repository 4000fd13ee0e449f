// One holder of a loaded asset bundle: it counts as a reference of its AssetLoader until disposed.
using UnityEngine;

public class AssetAccessor
{
	private AssetLoader	loader;

	public AssetAccessor(AssetLoader loader)
	{
		this.loader = loader;
		loader.RentAccessor();
	}

	public bool isLoaded
	{
		get { return loader != null && loader.isLoaded; }
	}

	public Object getMainObject
	{
		get { return loader != null ? loader.getMainObject : null; }
	}

	public Object[] getSubObjects()
	{
		return loader != null ? loader.getSubObjects<Object>() : null;
	}

	public AnimationClip[] getAnimationClips()
	{
		return loader != null ? loader.getSubObjects<AnimationClip>() : null;
	}

	public AssetAccessor CopyAccessor()
	{
		return new AssetAccessor(loader);
	}

	public bool EqualAsset(AssetAccessor other)
	{
		return other != null && loader == other.loader;
	}

	public bool IsCorrectFilePath(string filepath)
	{
		return loader != null && loader.filepath == filepath;
	}

	public void SetDeleteLock(bool flg)
	{
		loader.SetDeleteLock(flg);
	}

	// lets the asset go; the accessor holds nothing afterwards
	public void Dispose()
	{
		if (loader != null) {
			loader.BorrowAccessor();
			loader = null;
		}
	}

	public static void Dispose(ref AssetAccessor accessor)
	{
		if (accessor != null) {
			accessor.Dispose();
			accessor = null;
		}
	}
}
