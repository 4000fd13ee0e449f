// The bone animation an event plays on a character; Initialize stops it.
public class CBoneAnime
{
	private bool mPlay;

	public void Initialize()
	{
		mPlay = false;
	}
}
