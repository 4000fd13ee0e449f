// The Rula (teleport) started from the field's settings button: it raises FieldGUIManager's Rula
// request while the menu's destination list waits, and is done once the pick (or back) takes it.
public class ShortcutLoura
{
	private bool started;

	public void StartShortcutLoura()
	{
		FieldGUIManager.Get().RequestShortcutLoura(true);
		started = true;
	}

	// 0: 実行中 1: 終了
	public int CheckLouraWindowStatus()
	{
		if (started && !FieldGUIManager.Get().IsRequestShortcutLoura())
			return 1;
		return 0;
	}
}
