/*
 * Queues one battle GUI request at a time and carries it out on the next Update, starting or
 * ending the top menu, the next turn and the after-battle menus. Request only stores the value;
 * UpdateBase runs it once and clears the flag. The static Get returns the first live instance.
 */
using UnityEngine;

public class BattleGUIController : MonoBehaviour
{
	public enum Req
	{
		None,
		StartBattleGUI,
		EndBattleGUI,
		StartAppearEnemy,
		StartBattleMenu,
		ReturnBattleMenuTop,
		StartSkillPointDivideUp,
		EndSkillPointDivideUp,
		ReturnBattleGUITop
	}

	public Camera guiCamera;

	private Req requestNextStatus;

	private bool isReq;

	private static BattleGUIController instance = null;

	public static BattleGUIController Get()
	{
		return instance;
	}

	private void OnDestroy()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			guiCamera = null;
		}
		// Clears the shared reference only when it points here, so destroying a second instance
		// leaves the first registered.
		if (instance == this) instance = null;
	}

	private void Awake()
	{
		// Only the first instance registers; later ones stay reachable only by direct reference.
		if (instance == null)
		{
			instance = this;
		}
	}

	public bool IsAllGUILoaded()
	{
		return MessageWindowManager.IsMessageWindowUsable();
	}

	private System.Collections.IEnumerator Start()
	{
		while (!IsAllGUILoaded())
		{
			yield return 0;
		}
	}

	private void Update()
	{
		UpdateBase();
	}

	public bool Request(Req req)
	{
		bool result = true;
		// Overwrites any request not yet processed, so of two calls in one frame only the last one
		// runs.
		requestNextStatus = req;
		isReq = true;
		return result;
	}

	private bool UpdateReq()
	{
		bool result = true;
		switch (requestNextStatus)
		{
		case Req.StartBattleGUI:
			BattleGUIMenu.Get().EnableUpdateGUI(true);
			StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().PreLoad();
			break;
		case Req.EndBattleGUI:
			StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().UnloadForPreLoad();
			BattleGUIMenu.Get().EnableUpdateGUI(false);
			break;
		case Req.StartAppearEnemy:
			break;
		case Req.StartBattleMenu:
			StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().StartMenu();
			break;
		case Req.ReturnBattleMenuTop:
			BattleGUIMenu.Get().SetNextTurn();
			break;
		case Req.StartSkillPointDivideUp:
			StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().StartMenu();
			break;
		case Req.EndSkillPointDivideUp:
			StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().End();
			break;
		case Req.ReturnBattleGUITop:
			break;
		}
		return result;
	}

	private void UpdateBase()
	{
		if (isReq)
		{
			UpdateReq();
			isReq = false;
		}
	}
}
