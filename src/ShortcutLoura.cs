// The Rula (teleport) started from the field's settings button: it raises FieldGUIManager's Rula
// request and is done once the main loop has taken the request.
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
