// The spotlight of an event; Initialize switches it off.
public class Cspot
{
	private bool mEnable;

	public void Initialize()
	{
		mEnable = false;
	}
}
