/// <summary>
/// Adds nothing to GUIDelayWindow; all behavior is inherited from it.
/// </summary>
public class TutorialLeticeWindow : GUIDelayWindow
{
	public TutorialLeticeWindow()
	{
	}
}
