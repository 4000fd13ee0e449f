// Flow of the quit dialog opened by the physical back button: the live instance is found through Get; the dialog is the
// device's (through its plug-in, as the download scene opens it), whose OK calls back OnAppQuitMessageOK and ends the game.
using UnityEngine;

public class QuitDialogFlow : MonoBehaviour
{
	private static QuitDialogFlow instance;

	public static QuitDialogFlow Get()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public void OpenQuitDialog()
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass("com.lanritix.android_googleplay.dq8j.DQ8RuntimePermission");
		pluginClass.CallStatic("ShowAppQuitDialog", lang_func.GetPermissionLanguageCode(), gameObject.name, "OnAppQuitMessageOK");
	}

	public void OnAppQuitMessageOK(string mes)
	{
		App.Quit();
	}
}
