// Base of one battle command's process (attack, tool, spell, skill, tactics): the member it is for
// and the delegates the command menu gave it, called when its window moves, it decides and it ends.
public class BattleMenuBaseProcess
{
	// forward: true when the process's window comes in
	public delegate void WhenProcessMoveWindowDelegate(bool forward);
	public delegate void WhenProcessEndDelegate();
	public delegate void WhenProcessDecideDelegate();

	protected BattleMenuProcess Outer { get; private set; }
	protected int PartyOrder { get; set; }

	private WhenProcessMoveWindowDelegate processMoveWindow;
	private WhenProcessEndDelegate processEnd;
	private WhenProcessDecideDelegate processDecide;
	// the target selection's own window and end
	private WhenProcessMoveWindowDelegate actionMoveWindow;
	private WhenProcessEndDelegate whenActionEnd;

	public BattleMenuBaseProcess(BattleMenuProcess outer)
	{
		Outer = outer;
	}

	protected BattleCommandMenu_V2 GetCommandMenu()
	{
		return StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get();
	}

	public void SetProcessMoveWindowDelegate(WhenProcessMoveWindowDelegate d)	{ processMoveWindow = d; }
	public void SetProcessEndDelegate(WhenProcessEndDelegate d)				{ processEnd = d; }
	public void SetProcessDecideDelegate(WhenProcessDecideDelegate d)			{ processDecide = d; }
	public void SetActionMoveWindowDelegate(WhenProcessMoveWindowDelegate d)	{ actionMoveWindow = d; }
	public void SetWhenActionEndDelegate(WhenProcessEndDelegate d)				{ whenActionEnd = d; }

	public void CallProcessMoveWindowDelegate(bool forward)
	{
		if (processMoveWindow != null) {
			processMoveWindow(forward);
		}
	}

	public void CallActionMoveWindowDelegate(bool forward)
	{
		if (actionMoveWindow != null) {
			actionMoveWindow(forward);
		}
	}

	public void CallWhenActionEndDelegate()
	{
		if (whenActionEnd != null) {
			whenActionEnd();
		}
	}

	// the command is decided: its window goes out, then the decide and end delegates run once
	public virtual void End()
	{
		CallProcessMoveWindowDelegate(false);
		if (processDecide != null) {
			processDecide();
		}
		if (processEnd != null) {
			processEnd();
		}
		processMoveWindow = null;
		processEnd = null;
		processDecide = null;
		actionMoveWindow = null;
		whenActionEnd = null;
	}
}
