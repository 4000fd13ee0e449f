// Battle action script compiler: turns the script text of action, weapon and armour effects into stored code.
using System.Text;

public static class btl_actspt
{
	static int compile_count;

	public static void bactSptCompileStart()
	{
		compile_count = 0;
	}

	public static void bactSptCompileEnd()
	{
	}

	// Writes the script as a zero-terminated string at dest (at most size bytes); returns the bytes used.
	public static int bactSptCompile(string str, ref BytePtr dest, int size)
	{
		byte[] code = Encoding.UTF8.GetBytes(str);
		int len = code.Length + 1;
		if (len > size) return 0;
		System.Array.Copy(code, 0, dest.bytes, dest.pos, code.Length);
		dest.bytes[dest.pos + code.Length] = 0;
		compile_count++;
		return len;
	}
}
