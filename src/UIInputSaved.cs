/*
 * NGUI input field that restores its text from PlayerPrefs under the key in playerPrefsField
 * during Awake. It writes the text back on submit and on application quit, and an empty key turns
 * both off.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// UIInputが保存を行わないようになった代わりに実装
/// PlayerPrefsFieldが空白の場合は何もしない。
/// </summary>

[AddComponentMenu("NGUI/UI/Input (Saved)")]
public class UIInputSaved : UIInput
{
	public string playerPrefsField;

	void Awake()
	{
		onSubmit = SaveToPlayerPrefs;

		if (!string.IsNullOrEmpty(playerPrefsField) && PlayerPrefs.HasKey(playerPrefsField))
		{
			text = PlayerPrefs.GetString(playerPrefsField);
		}
	}

	void SaveToPlayerPrefs(string val)
	{
		if (!string.IsNullOrEmpty(playerPrefsField))
			PlayerPrefs.SetString(playerPrefsField, val);
	}

	void OnApplicationQuit()
	{
		SaveToPlayerPrefs(text);
	}
}
