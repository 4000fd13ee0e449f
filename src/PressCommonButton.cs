// Back and close buttons shared by the field menu screens.
public enum PressCommonButton
{
	None,
	Close,
	Back,
}
