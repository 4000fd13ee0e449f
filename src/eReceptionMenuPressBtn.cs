// Button pressed in the arena reception menu (high or low rank).
public enum eReceptionMenuPressBtn
{
	None,
	High,
	Low,
}
