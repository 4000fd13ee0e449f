/*
 * Runs the HP-full command of the field strategy menu as a short state machine with no window of
 * its own. Init selects the HpFull command, raises a pad button request and pins the main menu
 * cursor on that command. WaitCommand then polls until the "k_fld_main" key is ready to use.
 * Finish resets the character tab's close and back setup, and Exit calls the finish delegate once.
 */
using UnityEngine;

/// <summary>
/// フィールド作戦状態組込みコンポーネント(HPまんたん).
/// </summary>
public class StrategyHPFull : StateFieldFlowBase<StrategyHPFull, StrategyHPFullStatus> 
{
	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldCharacterTab.Get().SetOutCloseOutBackClose();

		Begin();
	}

	public override void Begin()
	{
		base.Begin();

		oldStatus = StrategyHPFullStatus.Idling;
		currentStatus = StrategyHPFullStatus.Init;
		updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();

		updateStatus = false;
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
			case StrategyHPFullStatus.Idling: { break; }
			case StrategyHPFullStatus.Init:
				{
					UIDebug.Log("HPF:" + currentStatus);
					FieldGUIManager.GUIMenu.SetMenuCommand(FieldMenuCommand.Main.HpFull);
					mloop.GetMainPadCtrl().SetBtnRequest(49, true);
					SetPS2SelectMainMenu(FieldMenuCommand.Main.HpFull);

					SetNextStatus(StrategyHPFullStatus.Begin);
				}
				break;

			case StrategyHPFullStatus.Begin:
				{
					UIDebug.Log("HPF:" + currentStatus);

					SetNextStatus(StrategyHPFullStatus.WaitCommand);
				}
				break;

			case StrategyHPFullStatus.WaitCommand:
				{
					// No status is queued until the check passes, so the machine polls here on
					// every update.
					if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_main"))
					{
						SetNextStatus(StrategyHPFullStatus.Finish);
					}
				}
				break;

			case StrategyHPFullStatus.End: break;

			case StrategyHPFullStatus.Finish:
				{
					UIDebug.Log("HPF:" + currentStatus);

					FieldCharacterTab.Get().SetOutCloseInBackClose();

					SetNextStatus(StrategyHPFullStatus.Exit);
				}
				break;

			case StrategyHPFullStatus.Exit:
				{
					if (!isRunFinishDelegate)
					{
						if (finishDelegate != null)
						{
							finishDelegate.Invoke();
						}

						// Exit stays current on later updates; the flag stops the delegate and the
						// log from repeating.
						isRunFinishDelegate = true;
						UIDebug.Log("HPF:" + currentStatus);
					}
				}
				break;

		}

		ChangeNextStatus();
	}

	/// <summary> メニューのカーソル位置を指定位置に固定.</summary>
	private void SetPS2SelectMainMenu(FieldMenuCommand.Main cmd)
	{
		MKEY_CTRL_ENV env = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_main");
		// The cursor's x position becomes the command's enum value, narrowed to short.
		env.pos.x = (short)(int)cmd;
	}
}
