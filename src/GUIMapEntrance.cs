// From where the map screen was opened.
public enum GUIMapEntrance
{
	None,
	Item,
	Field,
}
