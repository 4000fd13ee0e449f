// Button pressed in the name input window.
public enum eNameInputPressBtn
{
	None,
	DesideBtn,
}
