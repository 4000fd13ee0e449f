// A byte cursor over a loaded file's data, with the file's path and size kept beside it.
public class FileBytePtr
{
	public BytePtr	byteptr = BytePtr.Null;
	public string	filepath = string.Empty;
	public int		filesize;

	public static FileBytePtr Null { get { return new FileBytePtr(); } }

	public byte[] bytes { get { return byteptr.bytes; } }

	public bool isNull { get { return byteptr.isNull; } }

	public static implicit operator FileBytePtr(BytePtr p)
	{
		FileBytePtr fp = new FileBytePtr();
		fp.byteptr = p;
		return fp;
	}

	public static implicit operator BytePtr(FileBytePtr fp)
	{
		return (fp == null) ? BytePtr.Null : fp.byteptr;
	}

	public static explicit operator bool(FileBytePtr fp)
	{
		return fp != null && !fp.isNull;
	}
}
