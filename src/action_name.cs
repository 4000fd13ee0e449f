// Names of battle actions: ids from 2000 up are the game's own (extra) actions.
public static class action_name
{
	private const int ACTION_EX_TOP = 2000;

	public static string GetActionNameEx(ACTION_LIST_E action_id)
	{
		string name = ((int)action_id >= ACTION_EX_TOP) ? lang_func.GetSystemActionExWord(action_id) : lang_func.GetSystemActionWord(action_id);
		return (name != null) ? name : string.Empty;
	}
}
