// Debug pad left direction buttons.
public enum VPS2PadLeft
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
}
