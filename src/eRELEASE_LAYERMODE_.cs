// How ReleaseGroupLayer picks the layers it releases.
public enum eRELEASE_LAYERMODE_
{
	RELEASE_LAYER_OVER,
}
