/*
 * Shows the enemy-name window for a battle through a small status machine. Begin loads the window
 * and starts at Init. Each UpdateStatus pass waits for the load, starts window creation, and moves
 * to Wait once creation has finished. In Wait it clears updateStatus, which Begin had set to true.
 * BattleTopMenu_V2 reaches this window through Get() to fill in the names and move it in or out.
 * The other overrides are left empty.
 */
using UnityEngine;

public class BattleMonsterName :
StateBattleFlowBase<BattleMonsterName, BattleMonsterNameStatus> {
    public BattleMonsterNameWindow windowControl;

    // Use this for initialization
    private void Awake() {
        InitInstance(this);
    }

    public override void StartMenu() {
        Begin();
    }

    /// <summary>
    /// Resets the machine to Init. oldStatus is set to a different value, Idling, so the first pass
    /// sees a change of status. The window's Load runs again on every Begin.
    /// </summary>
    public override void Begin() {
        base.Begin();
        windowControl.Load();
        oldStatus = BattleMonsterNameStatus.Idling;
        currentStatus = BattleMonsterNameStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }

    public override void End() {
    }

    protected override void UpdateStatus() {
        switch (currentStatus) {
        case BattleMonsterNameStatus.Idling:
            {
            }
            break;

        case BattleMonsterNameStatus.Init:
            {
                // Stays in Init on later passes until the window's asset has loaded. Returning
                // here also skips ChangeNextStatus.
                if (windowControl.IsLoaded == false) {
                    return;
                }
                if (windowControl.IsCreateWindow == false) {
                    windowControl.CreateStart();
                }
                // Moves on right away, even though creation may finish later; Begin polls
                // IsCreateWindow until it does.
                SetNextStatus(BattleMonsterNameStatus.Begin);
            }
            break;

        case BattleMonsterNameStatus.Begin:
            {
                if (windowControl.IsCreateWindow) {
                    SetNextStatus(BattleMonsterNameStatus.Wait);
                }
            }
            break;

        case BattleMonsterNameStatus.Wait:
            { 
              // Nothing moves this machine out of Wait, so the window stays shown until
              // BattleTopMenu_V2 moves it away directly.
              updateStatus = false;
            }
            break;

        case BattleMonsterNameStatus.End:
            {
            }
            break;

        case BattleMonsterNameStatus.Finish:
            {
            }
            break;

        case BattleMonsterNameStatus.Exit:
            {
            }
            break;
        }
        ChangeNextStatus();
    }

    public override void BackButton() {
    }

    protected override void Quit() {
    }

    public override void CloseButton() {
    }

    private void MoveWindowAndDestroyFinish() {
        EnableUIPanel(false);
    }

    public override void BringInBack(int type) {
    }

    protected override void OnDestroyInner() { // by OnDestroy
        // References are dropped only when memory-leak measurement is turned on.
        if (UIDebug.IsMeasuresMemoryLeak) {
          windowControl = null;
        }
        base.OnDestroyInner();
    }
}
