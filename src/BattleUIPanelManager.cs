using UnityEngine;

// Turns the battle screen's UI panels on and off by their index.
public class BattleUIPanelManager : NGUIUIPanelManager
{
	public enum BattlePanelIndex
	{
		Panel_None = 0,
	}

	private static BattleUIPanelManager instance = null;
	public static BattleUIPanelManager Get() { return instance; }

	void OnDestroy() { if (instance == this) instance = null; }
	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Debug.LogError("BattleUIPanelManager is Exist.");
		}
	}

	public void EnableBattlePanel(BattlePanelIndex index, bool sw)
	{
		EnablePanel((int)index, sw);
	}
}
