// Layers of the menu parts.
public enum eMPARTS_LAYER
{
	MPTS_LAYER_EXT,
}
