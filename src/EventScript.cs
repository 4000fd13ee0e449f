// The main event: the script machine of the map's event script with the data its functions share.
public class EventScript : CEvent
{
	public ScriptFunctionData	mScriptData = new ScriptFunctionData();

	// touch pad state the script waits on (1 : the player tapped to go on)
	public int					actExit;

	// sets the notice (head turn) mode of an event character from the script's next argument
	public void SetNoticeMode(ref ScriptStack stack, int argc, CTurnHead head)
	{
		if (argc < 2) {
			return;
		}
		head.SetAutoMode((CTurnHead.CTURN_TYPE)ScriptFunc.GetStackInt(stack++));
	}
}
