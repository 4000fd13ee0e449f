/// <summary>
/// Adds nothing to GameInputEvent; all behavior is inherited from it.
/// </summary>
public class FieldInputEvent : GameInputEvent
{
	public FieldInputEvent()
	{
	}
}
