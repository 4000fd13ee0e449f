// Button pressed on the shop top menu.
public enum TopMenuPressBtn
{
	None,
	Buy,
	Sell,
}
