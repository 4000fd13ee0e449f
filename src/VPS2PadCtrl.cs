// Debug pad camera buttons.
public enum VPS2PadCtrl
{
	CTRL_UP,
	CTRL_DOWN,
	CTRL_LEFT,
	CTRL_RIGHT,
}
