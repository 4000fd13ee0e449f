// Buttons of the inn top menu.
public enum eInnPressBtn
{
	None,
	Stay,
	Rest,
}
