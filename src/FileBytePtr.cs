// A byte cursor over a loaded file's data, with the file's path and size kept beside it.
public class FileBytePtr
{
	public BytePtr	byteptr = BytePtr.Null;
	public string	filepath = string.Empty;
	public int		filesize;

	public static FileBytePtr Null { get { return new FileBytePtr(); } }

	public FileBytePtr()
	{
	}

	// a buffer to load a file into
	public FileBytePtr(byte[] buff)
	{
		byteptr = new BytePtr(buff);
	}

	public FileBytePtr(BytePtr p, string path, int size)
	{
		byteptr = p;
		filepath = path;
		filesize = size;
	}

	public byte[] bytes { get { return byteptr.bytes; } }

	public bool isNull { get { return byteptr.isNull; } }

	public static implicit operator FileBytePtr(BytePtr p)
	{
		return new FileBytePtr(p, string.Empty, 0);
	}

	public static implicit operator BytePtr(FileBytePtr fp)
	{
		return ((object)fp == null) ? BytePtr.Null : fp.byteptr;
	}

	public static explicit operator bool(FileBytePtr fp)
	{
		return (object)fp != null && !fp.isNull;
	}

	public static bool operator true(FileBytePtr fp)	{ return (bool)fp; }
	public static bool operator false(FileBytePtr fp)	{ return !(bool)fp; }
	public static bool operator !(FileBytePtr fp)		{ return !(bool)fp; }
}
