// What a map's update asks the map screen to do next.
public enum GUIMapUpdateRetCmd
{
	None,
	OpenFadeOut,
	PostOpenFadeOut,
	CloseFadeOut,
	PostCloseFadeOut,
	End,
}
