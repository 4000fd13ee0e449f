// The scene's cameras, an index into its camera table (None: no active camera).
public enum CameraID
{
	None = -1,
	MAIN,
	EVENT,
	BATTLE,
	EFFECT,
	Max,
}
