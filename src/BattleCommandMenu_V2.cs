/*
 * Runs the per-character battle command menu as a status machine that UpdateStatus advances one
 * step per call. Begin loads six windows; Init, Init2 and Begin create them and wait until every
 * one exists, then WaitCommand waits for a Press* handler, BackButton or CloseButton. Each Press*
 * handler records a command through the shared BattleMenuProcess and leads to SetNext, which moves
 * targetPlayerOrder to the next character for whom BattleGUIMain.CanAction is true, using
 * v2CommandAnimeType to pick the transition. When no character is left, or on cancel,
 * PlayerCommandSelectEnd commits the inputs and EndProcess takes the menu down. SetPlayerIndex
 * sets the walked range [beginPlayerOrder, endPlayerOrder) and must run before Begin.
 */
using UnityEngine;

public class BattleCommandMenu_V2 : StateBattleFlowBase<BattleCommandMenu_V2, BattleCommandMenu_V2Status>
{
	/// <summary>
	/// Picks the transition SetNext uses for the next character. Normal goes through WindowClose
	/// and WindowOpen with a close-then-open animation. ForAttack and ForListSel go to statuses
	/// that refresh the menu within one update, with no close animation.
	/// </summary>
	private enum V2AnimType
	{
		Normal = 0,
		ForAttack = 1,
		ForListSel = 2
	}

	/// <summary>
	/// Key for the command input lock. LockInputForTapCommandButton and
	/// UnlockInputForTapCommandButton pass the same text as a literal, so all three must change
	/// together.
	/// </summary>
	private const string LOCK_INPUT_FOR_TAP_COMMAND_BUTTON_KEYWORD = "PressCommand";

	public BattleCommandMenu_V2_Window windowControl;

	public BattleCommandMenuTool toolCommandMenu;

	public BattleCommandMenuMagic magicCommandMenu;

	public BattleCommandMenuSkill skillCommandMenu;

	public BattleCommandMenuStrategy strategyCommandMenu;

	public BattleCommandMenuAttackRoutine attackRoutine;

	public BattleBackButtonWindow backButtonWindow;

	public BattleBackCloseButtonWindow backCloseButtonWindow;

	public MonsterSelectWindow monsterSelectWindow;

	public ListAndCharaSelectWindow listAndCharWindow;

	public CommonTitleScreen screenTitleWindow;

	/// <summary>
	/// Exclusive upper bound of the characters this menu walks. It is 4 until SetPlayerIndex
	/// replaces it.
	/// </summary>
	private int endPlayerOrder = 4;

	private int beginPlayerOrder;

	/// <summary>
	/// The character whose command is being chosen. It reaches endPlayerOrder only when SetNext
	/// runs past the last character.
	/// </summary>
	public int targetPlayerOrder { get; private set; }

	private BattleCommandMenu_V2.V2AnimType v2CommandAnimeType;

	/// <summary>
	/// Set by FinishPlayMove when a window animation ends. WindowClose clears it before its
	/// animation, and WindowOpen clears it again, so WaitWindow waits for the open animation's own
	/// callback.
	/// </summary>
	private bool isEndPlayMove;

	/// <summary>
	/// True while the PressCommand lock is held. This makes UnlockInputForTapCommandButton release
	/// the lock at most once per lock.
	/// </summary>
	private bool _lockInputForTapCommandButton;

	/// <summary>
	/// Set by the attack and list-style Press* handlers and cleared by the WhenEndSetAction
	/// callback. The Attack, Tool, Magic, Strategy and Skill statuses wait for it to clear before
	/// going to SetNext.
	/// </summary>
	private bool IsActionSetting;

	private void Awake()
	{
		// Creates a new routine on every Awake, which replaces any reference assigned in the
		// scene.
		attackRoutine = new BattleCommandMenuAttackRoutine();
		InitInstance(this);
	}

	private void Start()
	{
	}

	/// <summary>
	/// Example: begin 1 and playerNum 3 walk characters 1, 2 and 3, with endPlayerOrder 4.
	/// targetPlayerOrder starts at begin without a CanAction check.
	/// </summary>
	public void SetPlayerIndex(int begin, int playerNum)
	{
		beginPlayerOrder = begin;
		endPlayerOrder = begin + playerNum;
		targetPlayerOrder = beginPlayerOrder;
	}

	/// <summary>
	/// Starts loading all six windows ahead of Begin. UnloadForPreLoad releases the same six.
	/// </summary>
	public void PreLoad()
	{
		windowControl.Load();
		backButtonWindow.Load();
		backCloseButtonWindow.Load();
		monsterSelectWindow.Load();
		listAndCharWindow.Load();
		screenTitleWindow.Load();
	}

	public void UnloadForPreLoad()
	{
		windowControl.Unload();
		backButtonWindow.Unload();
		backCloseButtonWindow.Unload();
		monsterSelectWindow.Unload();
		listAndCharWindow.Unload();
		screenTitleWindow.Unload();
	}

	/// <summary>
	/// Registers BackButton, CloseButton and BringInBack as this flow's handlers with the battle
	/// GUI menu, then starts the status machine.
	/// </summary>
	public override void StartMenu()
	{
		BattleGUIMenu.Get().SetStateFlow(base.gameObject.name, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	/// <summary>
	/// Load is called on every window again, even after PreLoad. Status is forced to Init with
	/// updateStatus on, so the next update starts the load-and-create sequence.
	/// </summary>
	public override void Begin()
	{
		base.Begin();
		windowControl.Load();
		backButtonWindow.Load();
		backCloseButtonWindow.Load();
		monsterSelectWindow.Load();
		listAndCharWindow.Load();
		screenTitleWindow.Load();
		oldStatus = BattleCommandMenu_V2Status.Idling;
		currentStatus = BattleCommandMenu_V2Status.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	/// <summary>
	/// Each case does its work and may queue a status with SetNextStatus; ChangeNextStatus at the
	/// end applies it. Init returns early without reaching ChangeNextStatus while any window is
	/// still loading.
	/// </summary>
	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case BattleCommandMenu_V2Status.Idling:
			break;
		case BattleCommandMenu_V2Status.Init:
			// Returns on each update until all six windows report IsLoaded.
			if (!windowControl.IsLoaded || !backButtonWindow.IsLoaded || !backCloseButtonWindow.IsLoaded || !monsterSelectWindow.IsLoaded || !listAndCharWindow.IsLoaded || !screenTitleWindow.IsLoaded)
			{
				return;
			}
			// CreateStart is called for four windows here and for the other two in Init2, on the
			// following update.
			if (!windowControl.IsCreateWindow)
			{
				windowControl.CreateStart();
			}
			if (!backButtonWindow.IsCreateWindow)
			{
				backButtonWindow.CreateStart();
			}
			if (!backCloseButtonWindow.IsCreateWindow)
			{
				backCloseButtonWindow.CreateStart();
			}
			if (!listAndCharWindow.IsCreateWindow)
			{
				listAndCharWindow.CreateStart();
			}
			SetNextStatus(BattleCommandMenu_V2Status.Init2);
			break;
		case BattleCommandMenu_V2Status.Init2:
			if (!monsterSelectWindow.IsCreateWindow)
			{
				monsterSelectWindow.CreateStart();
			}
			if (!screenTitleWindow.IsCreateWindow)
			{
				screenTitleWindow.CreateStart();
			}
			SetNextStatus(BattleCommandMenu_V2Status.Begin);
			break;
		case BattleCommandMenu_V2Status.Begin:
			// Stays in Begin until every window exists. It then prepares the first character:
			// clears its target history, colours its symbol, fills both action texts and shows
			// only its character tab, with tab input off.
			if (windowControl.IsCreateWindow && backButtonWindow.IsCreateWindow && backCloseButtonWindow.IsCreateWindow && listAndCharWindow.IsCreateWindow && monsterSelectWindow.IsCreateWindow && screenTitleWindow.IsCreateWindow)
			{
				monsterSelectWindow.ClearHistory(targetPlayerOrder);
				windowControl.SetCharacterSymbolColor(targetPlayerOrder);
				GetProcess().SetPlayerActionText(targetPlayerOrder);
				GetProcess().SetCurrentActionText(targetPlayerOrder);
				windowControl.ResetCommandMenuBrightness();
				windowControl.MoveDelayPlayWindow(true);
				StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.InputEnabled(false);
				StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.DisableCharacterTab();
				StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.EnableCharacterTab(targetPlayerOrder);
				StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().windowControl.MoveCharacterTab(true);
				SetCancelAreaActive(true);
				SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			}
			break;
		// Normal transition. Starts the close animation, whose end calls FinishPlayMove, and moves
		// straight to WindowOpen, which waits for that flag.
		case BattleCommandMenu_V2Status.WindowClose:
			isEndPlayMove = false;
			windowControl.ResetCommandMenuBrightness();
			windowControl.PlayGroup(true, BattleCommandMenu_V2_Window.GroupIndex.CloseAction, "FinishPlayMove");
			SetNextStatus(BattleCommandMenu_V2Status.WindowOpen);
			break;
		// After the close finishes, plays the open animation and refreshes the display for the new
		// targetPlayerOrder.
		case BattleCommandMenu_V2Status.WindowOpen:
			if (isEndPlayMove)
			{
				isEndPlayMove = false;
				windowControl.ResetCommandMenuBrightness();
				windowControl.PlayGroup(true, BattleCommandMenu_V2_Window.GroupIndex.OpenAction, "FinishPlayMove");
				windowControl.SetCharacterSymbolColor(targetPlayerOrder);
				GetProcess().SetPlayerActionText(targetPlayerOrder);
				GetProcess().SetCurrentActionText(targetPlayerOrder);
				StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.EnableCharacterTab(targetPlayerOrder);
				SetCancelAreaActive(true);
				SetNextStatus(BattleCommandMenu_V2Status.WaitWindow);
			}
			break;
		// Input locked by PressKeep, PressDefense or PressCharge is released only once the open
		// animation has finished.
		case BattleCommandMenu_V2Status.WaitWindow:
			if (isEndPlayMove)
			{
				UnlockInputForTapCommandButton();
				SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			}
			break;
		// Attack path: refreshes the new character's display and moves the menu back in within
		// this single update.
		case BattleCommandMenu_V2Status.ForAttack:
			windowControl.SetCharacterSymbolColor(targetPlayerOrder);
			GetProcess().SetPlayerActionText(targetPlayerOrder);
			GetProcess().SetCurrentActionText(targetPlayerOrder);
			StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.EnableCharacterTab(targetPlayerOrder);
			SetCancelAreaActive(true);
			windowControl.ResetCommandMenuBrightness();
			windowControl.MoveDelayPlayWindow(true);
			UnlockInputForTapCommandButton();
			SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			break;
		// List path: same single-update refresh as ForAttack; the two differ only in the status
		// name.
		case BattleCommandMenu_V2Status.ForListSel:
			windowControl.SetCharacterSymbolColor(targetPlayerOrder);
			GetProcess().SetPlayerActionText(targetPlayerOrder);
			GetProcess().SetCurrentActionText(targetPlayerOrder);
			StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.EnableCharacterTab(targetPlayerOrder);
			SetCancelAreaActive(true);
			windowControl.ResetCommandMenuBrightness();
			windowControl.MoveDelayPlayWindow(true);
			UnlockInputForTapCommandButton();
			SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			break;
		// Nothing happens here except the debug auto command. Leaving this status is driven by
		// Press* handlers, BackButton, CloseButton or BringInBack.
		case BattleCommandMenu_V2Status.WaitCommand:
			DebugAutoCommandType();
			break;
		case BattleCommandMenu_V2Status.SetNext:
		{
			// Skips characters that cannot act. Example: end 4, target 1, character 2 cannot act:
			// target becomes 2 and is skipped, then becomes 3 and is chosen. If target reaches
			// endPlayerOrder, selection ends and the break leaves the while loop with flag still
			// false.
			bool flag = false;
			while (!flag)
			{
				targetPlayerOrder++;
				if (targetPlayerOrder >= endPlayerOrder)
				{
					PlayerCommandSelectEnd();
					EndProcess();
					UnlockInputForTapCommandButton();
					SetNextStatus(BattleCommandMenu_V2Status.End);
					break;
				}
				if (!BattleGUIMain.CanAction(targetPlayerOrder))
				{
					continue;
				}
				monsterSelectWindow.ClearHistory(targetPlayerOrder);
				// The stored animation type from the last Press* picks the path. Any value other
				// than ForAttack or ForListSel falls to WindowClose.
				switch (v2CommandAnimeType)
				{
				case BattleCommandMenu_V2.V2AnimType.ForAttack:
					SetNextStatus(BattleCommandMenu_V2Status.ForAttack);
					break;
				case BattleCommandMenu_V2.V2AnimType.Normal:
				default:
					SetNextStatus(BattleCommandMenu_V2Status.WindowClose);
					break;
				case BattleCommandMenu_V2.V2AnimType.ForListSel:
					SetNextStatus(BattleCommandMenu_V2Status.ForListSel);
					break;
				}
				flag = true;
			}
			break;
		}
		// Waits until WhenEndSetAction clears IsActionSetting, then advances to the next
		// character.
		case BattleCommandMenu_V2Status.Attack:
			if (!IsActionSetting)
			{
				SetNextStatus(BattleCommandMenu_V2Status.SetNext);
			}
			break;
		// No transition here. PressDefense goes to SetNext directly.
		case BattleCommandMenu_V2Status.Defence:
			break;
		case BattleCommandMenu_V2Status.Tool:
			if (!IsActionSetting)
			{
				SetNextStatus(BattleCommandMenu_V2Status.SetNext);
			}
			break;
		case BattleCommandMenu_V2Status.Magic:
			if (!IsActionSetting)
			{
				SetNextStatus(BattleCommandMenu_V2Status.SetNext);
			}
			break;
		case BattleCommandMenu_V2Status.Strategy:
			if (!IsActionSetting)
			{
				SetNextStatus(BattleCommandMenu_V2Status.SetNext);
			}
			break;
		case BattleCommandMenu_V2Status.Skill:
			if (!IsActionSetting)
			{
				SetNextStatus(BattleCommandMenu_V2Status.SetNext);
			}
			break;
		case BattleCommandMenu_V2Status.End:
			break;
		case BattleCommandMenu_V2Status.Finish:
			UIDebug.Log("Finish!");
			SetNextStatus(BattleCommandMenu_V2Status.Exit);
			break;
		// Calls finishDelegate at most once, guarded by isRunFinishDelegate, and then stays in
		// Exit.
		case BattleCommandMenu_V2Status.Exit:
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	/// <summary>
	/// In WaitCommand, steps back to the nearest earlier character who can act and replays the
	/// close/open transition. From the first acting character it ends the whole selection instead.
	/// In Attack, it undoes the attack choice and returns to WaitCommand.
	/// </summary>
	public override void BackButton()
	{
		UIDebug.Log("BattleCommandMenu_V2.BackButton():" + currentStatus.ToString());
		SetCancelAreaActive(false);
		switch (currentStatus)
		{
		case BattleCommandMenu_V2Status.WaitCommand:
			// Reapplies the saved target history of the character being left before
			// targetPlayerOrder changes.
			RestoreAttackHistory();
			if (IsEnableBackPlayer(targetPlayerOrder))
			{
				targetPlayerOrder = GetPreviousPlayer(targetPlayerOrder);
				monsterSelectWindow.ClearHistory(targetPlayerOrder);
				SetNextStatus(BattleCommandMenu_V2Status.WindowClose);
			}
			else
			{
				PlayerCommandSelectEnd();
				EndProcess();
				SetNextStatus(BattleCommandMenu_V2Status.End);
			}
			break;
		case BattleCommandMenu_V2Status.Attack:
			RestoreAttackHistory();
			GetProcess().BackBattleCommandAttack();
			SetCancelAreaActive(true);
			SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			break;
		case BattleCommandMenu_V2Status.Skill:
		case BattleCommandMenu_V2Status.Strategy:
		case BattleCommandMenu_V2Status.Magic:
		case BattleCommandMenu_V2Status.Tool:
		case BattleCommandMenu_V2Status.Defence:
			Debug.Assert(false, true);
			break;
		}
	}

	/// <summary>
	/// Ends command selection only from WaitCommand. Every other status ignores it.
	/// </summary>
	public override void CloseButton()
	{
		switch (currentStatus)
		{
		case BattleCommandMenu_V2Status.WaitCommand:
			UIDebug.Log("Cancel: WaitCommand Press!");
			RestoreAttackHistory();
			PlayerCommandSelectEnd();
			EndProcess();
			SetNextStatus(BattleCommandMenu_V2Status.End);
			break;
		}
	}

	/// <summary>
	/// Returns true only if some index from targetPlayer-1 down to beginPlayerOrder can act. At or
	/// below beginPlayerOrder there is nobody earlier.
	/// </summary>
	private bool IsEnableBackPlayer(int targetPlayer)
	{
		if (targetPlayer <= beginPlayerOrder)
		{
			return false;
		}
		for (int num = targetPlayer - 1; num >= beginPlayerOrder; num--)
		{
			if (BattleGUIMain.CanAction(num))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns -1 when no earlier character can act. BackButton calls it only after
	/// IsEnableBackPlayer returned true.
	/// </summary>
	private int GetPreviousPlayer(int index)
	{
		for (int num = index - 1; num >= beginPlayerOrder; num--)
		{
			if (BattleGUIMain.CanAction(num))
			{
				return num;
			}
		}
		return -1;
	}

	protected override void Quit()
	{
	}

	public void StartMonsterSelect()
	{
		windowControl.MoveWindow(false);
	}

	public void EndMonsterSelect(bool decide)
	{
		monsterSelectWindow.EndMonsterSelect(targetPlayerOrder, decide);
	}

	public MonsterSelectWindow GetMonsterSelectWindow()
	{
		return monsterSelectWindow;
	}

	/// <summary>
	/// Does nothing until the monster select window has been created.
	/// </summary>
	public void ClearAttackHistory()
	{
		if (monsterSelectWindow.IsCreateWindow)
		{
			monsterSelectWindow.ClearHistory();
			monsterSelectWindow.DeactiveAllHistories();
		}
	}

	public void RestoreAttackHistory()
	{
		RestoreAttackHistory(targetPlayerOrder);
	}

	/// <summary>
	/// Returns unchanged unless the window exists, the character can act and a command is set.
	/// Guard, Store and Strategy commands also leave the history alone. Otherwise the history is
	/// set only for group ids from GROUP_ALLY through GROUP_PLAYER in enum order, or NONE.
	/// </summary>
	public void RestoreAttackHistory(int order)
	{
		if (!monsterSelectWindow.IsCreateWindow)
		{
			return;
		}
		if (!BattleGUIMain.CanAction(order))
		{
			return;
		}
		BattlePlayerCommand validPlayerMovesInputing = GetProcess().GetValidPlayerMovesInputing(order);
		if (!validPlayerMovesInputing.isSetted)
		{
			return;
		}
		if (validPlayerMovesInputing.command == BattleCommand.Guard || validPlayerMovesInputing.command == BattleCommand.Store || validPlayerMovesInputing.command == BattleCommand.Strategy)
		{
			return;
		}
		if ((validPlayerMovesInputing.targetGroupId >= GROUP_ID.GROUP_ALLY && validPlayerMovesInputing.targetGroupId <= GROUP_ID.GROUP_PLAYER) || validPlayerMovesInputing.targetGroupId == GROUP_ID.NONE)
		{
			monsterSelectWindow.SetHistory(order, validPlayerMovesInputing.targetGroupId, validPlayerMovesInputing.targetGroupListId);
		}
	}

	private void MoveWindowAndDestroyFinish()
	{
		EnableUIPanel(false);
	}

	/// <summary>
	/// Lets the process react, then returns to WaitCommand whatever the current status.
	/// </summary>
	public override void BringInBack(int type)
	{
		GetProcess().WhenBringInBack();
		SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
	}

	/// <summary>
	/// Passed by name as the finish callback to PlayGroup. It sets isEndPlayMove for WindowOpen and
	/// WaitWindow.
	/// </summary>
	private void FinishPlayMove()
	{
		isEndPlayMove = true;
	}

	/// <summary>
	/// True when no later index below endPlayerOrder can act. Attack, Magic, Skill and Strategy
	/// pass an extra decide callback only in that case.
	/// </summary>
	private bool IsLastSelectPlayer()
	{
		for (int num = targetPlayerOrder + 1; num < endPlayerOrder; num++)
		{
			if (BattleGUIMain.CanAction(num))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Asserts that no lock is held, so lock and unlock calls must alternate.
	/// </summary>
	private void LockInputForTapCommandButton()
	{
		Debug.Assert(!_lockInputForTapCommandButton);
		UICamera.LockInput("PressCommand");
		_lockInputForTapCommandButton = true;
	}

	private void UnlockInputForTapCommandButton()
	{
		if (_lockInputForTapCommandButton)
		{
			UICamera.UnlockInput("PressCommand");
			_lockInputForTapCommandButton = false;
		}
	}

	/// <summary>
	/// Commands with no selection step lock input until the next character's window is open.
	/// WaitWindow releases the lock, or SetNext releases it if selection ends.
	/// </summary>
	private void PressKeep()
	{
		LockInputForTapCommandButton();
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.Normal;
		GetProcess().BattleCommandKeep();
		SetNextStatus(BattleCommandMenu_V2Status.SetNext);
	}

	/// <summary>
	/// Hands the process a window-move callback, WhenEndSetAction to clear IsActionSetting, and a
	/// decide handler chosen by IsLastSelectPlayer. The Attack status then waits for
	/// IsActionSetting to clear.
	/// </summary>
	private void PressAttack()
	{
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.ForAttack;
		IsActionSetting = true;
		SetCancelAreaActive(false);
		if (IsLastSelectPlayer())
		{
			GetProcess().BattleCommandAttack(attackRoutine.AttackActionMoveWindow, WhenEndSetAction, attackRoutine.WhenAttackDecideLastPlayer);
		}
		else
		{
			GetProcess().BattleCommandAttack(attackRoutine.AttackActionMoveWindow, WhenEndSetAction, attackRoutine.WhenAttackDecide);
		}
		SetNextStatus(BattleCommandMenu_V2Status.Attack);
	}

	/// <summary>
	/// Tool selection passes no decide callback. The ForListSel type sends the next character
	/// through the single-update refresh.
	/// </summary>
	private void PressTool()
	{
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.ForListSel;
		IsActionSetting = true;
		SetCancelAreaActive(false);
		if (IsLastSelectPlayer())
		{
			GetProcess().BattleCommandTool(toolCommandMenu.ActionMoveWindow, WhenEndSetAction);
		}
		else
		{
			GetProcess().BattleCommandTool(toolCommandMenu.ActionMoveWindow, WhenEndSetAction);
		}
		SetNextStatus(BattleCommandMenu_V2Status.Tool);
	}

	private void PressMagic()
	{
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.ForListSel;
		IsActionSetting = true;
		SetCancelAreaActive(false);
		if (IsLastSelectPlayer())
		{
			GetProcess().BattleCommandMagic(magicCommandMenu.ActionMoveWindow, WhenEndSetAction, magicCommandMenu.WhenDecide);
		}
		else
		{
			GetProcess().BattleCommandMagic(magicCommandMenu.ActionMoveWindow, WhenEndSetAction);
		}
		SetNextStatus(BattleCommandMenu_V2Status.Magic);
	}

	private void PressSkill()
	{
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.ForListSel;
		IsActionSetting = true;
		SetCancelAreaActive(false);
		if (IsLastSelectPlayer())
		{
			GetProcess().BattleCommandSkill(skillCommandMenu.ActionMoveWindow, WhenEndSetAction, skillCommandMenu.WhenDecide);
		}
		else
		{
			GetProcess().BattleCommandSkill(skillCommandMenu.ActionMoveWindow, WhenEndSetAction);
		}
		SetNextStatus(BattleCommandMenu_V2Status.Skill);
	}

	/// <summary>
	/// Same flow as PressKeep, with the defence command recorded.
	/// </summary>
	private void PressDefense()
	{
		LockInputForTapCommandButton();
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.Normal;
		GetProcess().BattleCommandDefence();
		SetNextStatus(BattleCommandMenu_V2Status.SetNext);
	}

	/// <summary>
	/// Same flow as PressKeep, with the store command recorded.
	/// </summary>
	private void PressCharge()
	{
		LockInputForTapCommandButton();
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.Normal;
		GetProcess().BattleCommandStore();
		SetNextStatus(BattleCommandMenu_V2Status.SetNext);
	}

	private void PressStrategy()
	{
		v2CommandAnimeType = BattleCommandMenu_V2.V2AnimType.ForListSel;
		IsActionSetting = true;
		SetCancelAreaActive(false);
		if (IsLastSelectPlayer())
		{
			GetProcess().BattleCommandStrategy(strategyCommandMenu.ActionMoveWindow, WhenEndSetAction, strategyCommandMenu.WhenDecide);
		}
		else
		{
			GetProcess().BattleCommandStrategy(strategyCommandMenu.ActionMoveWindow, WhenEndSetAction);
		}
		SetNextStatus(BattleCommandMenu_V2Status.Strategy);
	}

	private void WhenFinishSetTitleBar()
	{
		screenTitleWindow.EnableBattleCommandLabel(true);
	}

	private void WhenFinishMonsterSelect()
	{
		screenTitleWindow.EnableBattleCommandLabel(true);
	}

	public CommonTitleScreen GetTitleScreen()
	{
		return screenTitleWindow;
	}

	/// <summary>
	/// Moves the two back windows in opposite directions. Active passes false to backButtonWindow
	/// and true to backCloseButtonWindow; inactive does the reverse.
	/// </summary>
	public void SetCancelAreaActive(bool active)
	{
		if (active)
		{
			backButtonWindow.MoveWindow(false);
			backCloseButtonWindow.MoveWindow(true);
		}
		else
		{
			backButtonWindow.MoveWindow(true);
			backCloseButtonWindow.MoveWindow(false);
		}
	}

	/// <summary>
	/// With sw true, the command window moves and WhenFinishSetTitleBar is sent to this object when
	/// done, re-enabling the title label. With false, the label is hidden at once. The list window
	/// follows sw, and the cancel area takes the opposite value.
	/// </summary>
	public void MoveWindowCommonForProcess(bool sw)
	{
		if (sw)
		{
			windowControl.MoveWindowAndFinished(false, base.gameObject, "WhenFinishSetTitleBar");
		}
		else
		{
			windowControl.MoveWindowAndFinished(true, null, string.Empty);
			screenTitleWindow.EnableBattleCommandLabel(false);
		}
		listAndCharWindow.MoveWindow(sw);
		SetCancelAreaActive(!sw);
	}

	private void WhenEndSetAction()
	{
		IsActionSetting = false;
	}

	/// <summary>
	/// Commits the inputs by copying them to the decided set, then refreshes the action text for
	/// every party member, not just the walked range.
	/// </summary>
	private void PlayerCommandSelectEnd()
	{
		BattleMenuProcess process = GetProcess();
		process.CopyInputingToDecide();
		for (int i = 0; i < GUIUtility.GetCurrentPartyPlayerNum(); i++)
		{
			process.SetPlayerActionText(i);
		}
	}

	/// <summary>
	/// The command window's move sends EndPlayerBattleCommand to the top menu object when finished.
	/// Both back windows end moved with false, after SetCancelAreaActive(false) has moved them in
	/// opposite directions.
	/// </summary>
	private void EndProcess()
	{
		UIDebug.Log("BattleCommandMenu_V2.EndProcess()");
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.ResetCharacterTabDefaultColor();
		windowControl.MoveDelayPlayWindow(false, StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().gameObject, "EndPlayerBattleCommand");
		SetCancelAreaActive(false);
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.InputEnabled(false);
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.DisableCharacterTab();
		GetProcess().CallEndDelegate();
		backButtonWindow.MoveWindow(false);
		backCloseButtonWindow.MoveWindow(false);
	}

	/// <summary>
	/// References are nulled only when the memory-leak measurement switch is on.
	/// </summary>
	protected override void OnDestroyInner()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			windowControl = null;
			toolCommandMenu = null;
			magicCommandMenu = null;
			skillCommandMenu = null;
			strategyCommandMenu = null;
			attackRoutine = null;
			backButtonWindow = null;
			backCloseButtonWindow = null;
			monsterSelectWindow = null;
			listAndCharWindow = null;
			screenTitleWindow = null;
		}
		base.OnDestroyInner();
	}

	private BattleMenuProcess GetProcess()
	{
		return BattleGUIMenu.Get().Process;
	}

	/// <summary>
	/// True when either created back window's move factor has reached 1.
	/// </summary>
	public bool IsThereBackOrBackClose()
	{
		bool result = false;
		if (backButtonWindow.IsCreateWindow)
		{
			float moveWindowFactor = backButtonWindow.GetMoveWindowFactor();
			if (moveWindowFactor >= 1f)
			{
				result = true;
			}
		}
		if (!result && backCloseButtonWindow.IsCreateWindow)
		{
			float moveWindowFactor2 = backCloseButtonWindow.GetMoveWindowFactor();
			if (moveWindowFactor2 >= 1f)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// When the debug auto command switch is on and input is not blocked, presses Keep, Defense or
	/// Charge on each WaitCommand update. Other auto types do nothing.
	/// </summary>
	private void DebugAutoCommandType()
	{
		if (!UICamera.IsBlockInput() && DebugDefs.BATTLE_AUTO_COMMAND)
		{
			switch (BattleDebug.AutoBattleCmdType)
			{
			case btl_cmn.AUTO_CMD_TYPE.OK:
				PressKeep();
				break;
			case btl_cmn.AUTO_CMD_TYPE.DEFENSE:
				PressDefense();
				break;
			case btl_cmn.AUTO_CMD_TYPE.CHARGE:
				PressCharge();
				break;
			}
		}
	}
}
