// States of the map screen.
public enum GUIMapStatus
{
	Init,
	Update,
	Term,
}
