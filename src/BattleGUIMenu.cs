using UnityEngine;

// Root of the battle menus: keeps their state flows (back / close / bring-back stack), the process
// that records the party's orders and the enemy selector, and lets a decided target through each frame.
public class BattleGUIMenu : StateMenu
{
	public EnemySelectManager enemySelectManager;

	// debug: fight goes to the skill-point screen
	public bool enableDebugSkillPointDebug = false;

	private static BattleGUIMenu instance = null;

	private bool updateGUIMenu;

	public BattleMenuProcess Process { get; private set; }

	public EnemySelectManager EnemySelectMngr
	{
		get { return this.enemySelectManager; }
	}

	public static BattleGUIMenu Get()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		this.InitFlowParam();
		this.Process = new BattleMenuProcess(this.enemySelectManager);
	}

	private void OnDestroy()
	{
		this.TermFlowParam();
		instance = null;
	}

	private void Update()
	{
		if (this.updateGUIMenu) {
			this.Process.UpdateShowMonster();
		}
	}

	// battle start / end: the flows start empty, the party's input anew and the enemy names' window is built
	public void EnableUpdateGUI(bool sw)
	{
		this.updateGUIMenu = sw;
		this.ResetFlowParam();
		if (sw) {
			this.Process.InitPlayerPartyInput();
			StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().StartMenu();
		}
	}

	// the next turn's command input
	public void SetNextTurn()
	{
		this.ResetFlowParam();
		this.Process.SetNextTurn();
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().SetNextTurn();
	}
}
