// Which scene info GetSceneInfo returns.
public enum SCENE_INFO
{
	SCENE_INFO_ALL,
}
