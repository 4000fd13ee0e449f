/// <summary>
/// Base for battle state flows that switch a set of battle UI panels. EnableUIPanel shows or hides
/// every panel listed in targetPanelIndex and does nothing when no BattleUIPanelManager exists. On
/// destroy, the list is dropped only while UIDebug.IsMeasuresMemoryLeak is set.
/// </summary>
public class StateBattleFlowBase<TClass, TStatus> : StateFlowBaseTemplate<TClass, TStatus>
{
    public BattleUIPanelManager.BattlePanelIndex[] targetPanelIndex = new BattleUIPanelManager.BattlePanelIndex[0];

    protected override void EnableUIPanel(bool sw)
    {
        if (BattleUIPanelManager.Get() != null)
        {
            for (int i = 0; i < this.targetPanelIndex.Length; i++)
            {
                BattleUIPanelManager.Get().EnableBattlePanel(this.targetPanelIndex[i], sw);
            }
        }
    }

    protected override void OnDestroyInner()
    {
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            this.targetPanelIndex = null;
        }
        base.OnDestroyInner();
    }
}
