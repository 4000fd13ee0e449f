/*
 * Root object for the battle GUI. Awake records the single instance, and the Start coroutine waits
 * frame by frame until every battle GUI is loaded before registering it as App.GUIRoot, which
 * IsAlready checks by reference.
 */
using System.Collections;
using UnityEngine;

public class BattleNGUI : MonoBehaviour, INGUIRoot
{
	private static BattleNGUI _insntace;

	public static bool IsValid()
	{
		return _insntace != null;
	}

	private void Awake()
	{
		_insntace = this;
		MessageWindowManager.Instance.MoveWindowOnHierarchy();
		GUISound.Setup();
	}

	private IEnumerator Start()
	{
		while (!BattleGUIController.Get().IsAllGUILoaded())
		{
			yield return 0;
		}
		App.GUIRoot = this;
	}

	private void OnDestroy()
	{
		_insntace = null;
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			RadioButtonGroup.RemoveAllGroup();
		}
	}

	public bool IsAlready()
	{
		return (object)App.GUIRoot == (object)this;
	}

	public void Destroy()
	{
		MessageWindowManager.Instance.ResetWindowPosOnHierarchy();
		Object.Destroy(gameObject);
	}
}
