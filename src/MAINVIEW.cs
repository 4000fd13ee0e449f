// Main view mode of the field.
public enum MAINVIEW
{
	MAINVIEW_NORMAL,	// the usual view behind the chara (dq_ctrl's start value: 0 was the eye view, and the field started in it)
	MAINVIEW_EYE,
	MAINVIEW_TOPO,
}
