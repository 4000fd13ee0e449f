// Flow of the quit dialog opened by the physical back button: the live instance is found through Get, and opening it ends the game through App.Quit.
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
		App.Quit();
	}
}
