// Main view mode of the field.
public enum MAINVIEW
{
	MAINVIEW_EYE,
	MAINVIEW_TOPO,
}
