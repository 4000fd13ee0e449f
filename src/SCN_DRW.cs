// Draw attributes of the scene (bits of SceneDrawAttr).
public static class SCN_DRW
{
	public const int DIS_OFF = 1;	// no distance clip
}
