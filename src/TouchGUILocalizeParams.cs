/*
 * Holds per-language label scale and line width settings, one Param per language index.
 * currentParam picks the entry matching the static languageCode, which all instances share. The
 * constructor creates ten entries named from xglobal.LANG_TRIGRAPH and marks some of them as
 * unused.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/CALLETIA/UILocalizeParams")]
public class TouchGUILocalizeParams : MonoBehaviour
{
	public enum LabelScaleSetting
	{
		AutoAdjust,
		NoChange,
		Manual,
		TakeOver,
	}

	public enum LineWidthSetting
	{
		NoChange,
		Manual,
	}

	[Serializable]
	public class Param
	{
		[HideInInspector]
		public string langName;
		public TouchGUILocalizeParams.LabelScaleSetting labelScaleSetting;
		public float labelScale;
		public TouchGUILocalizeParams.LineWidthSetting lineWidthSetting;
		public int lineWidth;
	}

	public TouchGUILocalizeParams.Param[] _params;

	private static int _languageCode;

	public static int languageCode
	{
		get
		{
			return TouchGUILocalizeParams._languageCode;
		}
		set
		{
			TouchGUILocalizeParams._languageCode = value;
		}
	}

	public TouchGUILocalizeParams.Param currentParam
	{
		get
		{
			// languageCode must lie within the array bounds (0 to 9 with the default ten entries);
			// changing it affects every instance.
			return this._params[TouchGUILocalizeParams.languageCode];
		}
	}

	public TouchGUILocalizeParams()
	{
		this._params = new TouchGUILocalizeParams.Param[10];
		for (int i = 0; i < this._params.Length; i++)
		{
			this._params[i] = new TouchGUILocalizeParams.Param();
		}
		for (int j = 0; j < this._params.Length; j++)
		{
			// LANG_TRIGRAPH needs at least ten entries to fill every slot.
			this._params[j].langName = xglobal.LANG_TRIGRAPH[j];
		}
		this._params[0].langName = "DUMMY (no use)";
		this._params[2].langName += " (no use)";
		this._params[4].langName += " (no use)";
		this._params[5].langName += " (no use)";
		// Only entry 6 defaults both settings to NoChange; the others start with the first enum
		// member, AutoAdjust for label scale and NoChange for line width.
		this._params[6].labelScaleSetting = TouchGUILocalizeParams.LabelScaleSetting.NoChange;
		this._params[6].lineWidthSetting = TouchGUILocalizeParams.LineWidthSetting.NoChange;
	}
}
