/*
 * Static front for language and font changes. ChangeLanguage sets NGUI's current language from the
 * trigraph table and stores the numeric code, while font loading, polling, unloading and
 * replacement all go to one shared FontLocalization.
 */
using System;
using UnityEngine;

public static class TouchGUILocalization
{
	private static FontLocalization _fontLocalization = new FontLocalization();

	public static void ChangeLanguage(eDQ_LANG_CODE langCode)
	{
		Localization instance = Localization.instance;
		instance.currentLanguage = xglobal.LANG_TRIGRAPH[(int)langCode];
		TouchGUILocalizeParams.languageCode = (int)langCode;
	}

	public static void LoadAsyncFont()
	{
		TouchGUILocalization._fontLocalization.Load();
	}

	public static bool IsFontLoadEnd()
	{
		return TouchGUILocalization._fontLocalization.IsLoadEnd();
	}

	public static void UnloadFont()
	{
		TouchGUILocalization._fontLocalization.Unload();
	}

	public static void ReplaceFont(UIFont origFont)
	{
		Debug.Assert(origFont != null);
		TouchGUILocalization._fontLocalization.Replace(origFont);
	}
}
