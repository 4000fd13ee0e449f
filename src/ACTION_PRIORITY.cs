// Priorities of the monster AI's turn lists; END is the tail's, past every character.
public static class ACTION_PRIORITY
{
	public const ushort END = 0xFFFF;
}
