// Base of the classes ported from C++ structs: a reference tests true when it is set, as a pointer does.
// Sequential, as the structs that derive from it declare themselves (the runtime refuses a sequential class on an auto base).
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public class CppClass
{
	public static implicit operator bool(CppClass p)
	{
		return p != null;
	}

	public static bool operator !(CppClass p)
	{
		return p == null;
	}
}
