// One battle message text entry of an action effect list, found by its message id.
public class ACTION_MESSAGE_TEXT
{
	public BTLMES_ID	message_id;
}
