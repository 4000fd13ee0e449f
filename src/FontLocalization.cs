// The UI font of the current language: loaded in the background as a font prefab named after the
// language, and set as the replacement of the font the labels use.
using UnityEngine;

public class FontLocalization
{
	private const string FONT_PATH = "Font/font_";		// + 言語の3文字

	private string	mLoadPath;

	public void Load()
	{
		Unload();
		mLoadPath = NGUIResource.ReplacePath(FONT_PATH + xglobal.LANG_TRIGRAPH[TouchGUILocalizeParams.languageCode]);
		NGUIResource.Instance.Load(mLoadPath);
	}

	public bool IsLoadEnd()
	{
		return mLoadPath == null || NGUIResource.Instance.IsLoaded(mLoadPath);
	}

	public void Unload()
	{
		if (mLoadPath != null) {
			NGUIResource.Instance.Unload(mLoadPath);
			mLoadPath = null;
		}
	}

	// 読み込んだフォントに差し替える
	public void Replace(UIFont origFont)
	{
		if (mLoadPath == null || !NGUIResource.Instance.IsLoaded(mLoadPath)) {
			return;
		}
		GameObject prefab = NGUIResource.Instance.GetPrefabResource(mLoadPath);
		if (prefab != null) {
			origFont.replacement = prefab.GetComponent<UIFont>();
		}
	}
}
