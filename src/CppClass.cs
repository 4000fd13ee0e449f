// Base of the classes ported from C++ structs: a reference tests true when it is set, as a pointer does.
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
