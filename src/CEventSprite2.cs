// A sprite an event shows on the screen; Initialize hides it.
public class CEventSprite2
{
	private bool mDisp;

	public void Initialize()
	{
		mDisp = false;
	}
}
