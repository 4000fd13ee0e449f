// Bit fields of 64-bit register values: reads and writes len bits at bit pos.
public static class bitf
{
	public static ulong get(ulong v, int pos, int len)
	{
		return (v >> pos) & ((1ul << len) - 1ul);
	}

	public static ulong set(ulong v, int pos, int len, ulong value)
	{
		ulong mask = ((1ul << len) - 1ul) << pos;
		return (v & ~mask) | ((value << pos) & mask);
	}
}
