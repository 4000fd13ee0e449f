// A C pointer into a byte array: a cursor that reads and writes little-endian values and moves on.
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds a byte array and a read/write position. Each getter reads at the position and moves it
/// past the value, and each Set writes and moves on. Because this is a struct, a copy shares the
/// array but has its own position, so reading from a copy leaves the original where it was. The +
/// and - operators return new pointers and never change the operand.
/// </summary>
public struct BytePtr
{
	public byte[]	bytes;
	public int		pos;

	/// <summary>
	/// Its array is null, so isNull is true and the bool conversion gives false.
	/// </summary>
	public static readonly BytePtr Null = new BytePtr();

	public BytePtr(byte[] b)
	{
		bytes = b;
		pos = 0;
	}

	public BytePtr(byte[] b, int p)
	{
		bytes = b;
		pos = p;
	}

	public BytePtr(BytePtr p)
	{
		bytes = p.bytes;
		pos = p.pos;
	}

	public bool isNull { get { return bytes == null; } }

	// bytes left from the cursor to the end of the buffer
	public int remain { get { return bytes == null ? 0 : bytes.Length - pos; } }

	public bool CanAlloc(int size)
	{
		// With a null buffer remain is 0, so only a size of zero or less passes.
		return remain >= size;
	}

	public static BytePtr operator +(BytePtr p, int n)
	{
		return new BytePtr(p.bytes, p.pos + n);
	}

	public static BytePtr operator -(BytePtr p, int n)
	{
		return new BytePtr(p.bytes, p.pos - n);
	}

	public static BytePtr operator ++(BytePtr p)
	{
		return new BytePtr(p.bytes, p.pos + 1);
	}

	public static implicit operator bool(BytePtr p)
	{
		return p.bytes != null;
	}

	public byte GetByte()
	{
		return bytes[pos++];
	}

	public byte GetUInt8()
	{
		return bytes[pos++];
	}

	public sbyte GetSByte()
	{
		return (sbyte)bytes[pos++];
	}

	public short GetInt16()
	{
		// BitConverter reads in the machine's byte order. Each multi-byte getter moves the
		// position by the size of its value.
		short v = BitConverter.ToInt16(bytes, pos);
		pos += 2;
		return v;
	}

	public ushort GetUInt16()
	{
		ushort v = BitConverter.ToUInt16(bytes, pos);
		pos += 2;
		return v;
	}

	public int GetInt32()
	{
		int v = BitConverter.ToInt32(bytes, pos);
		pos += 4;
		return v;
	}

	public uint GetUInt32()
	{
		uint v = BitConverter.ToUInt32(bytes, pos);
		pos += 4;
		return v;
	}

	public float GetFloat()
	{
		float v = BitConverter.ToSingle(bytes, pos);
		pos += 4;
		return v;
	}

	public Vector3 GetVector3()
	{
		float x = GetFloat();
		float y = GetFloat();
		float z = GetFloat();
		return new Vector3(x, y, z);
	}

	public Vector4 GetVector4()
	{
		float x = GetFloat();
		float y = GetFloat();
		float z = GetFloat();
		float w = GetFloat();
		return new Vector4(x, y, z, w);
	}

	public void GetByteArray(byte[] a)
	{
		Array.Copy(bytes, pos, a, 0, a.Length);
		pos += a.Length;
	}

	public void GetInt16Array(short[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = GetInt16();
	}

	public void GetUInt16Array(ushort[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = GetUInt16();
	}

	public void GetInt32Array(int[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = GetInt32();
	}

	public void GetFloatArray(float[] a)
	{
		for (int i = 0; i < a.Length; i++) a[i] = GetFloat();
	}

	// a fixed field of count bytes: block takes the whole field as text, else it ends at the first 0
	public string GetString(int count, bool block = false)
	{
		int len = 0;
		// For example, with a 6-byte field of 2 text bytes, 1 zero, 1 text byte and 2 zeros, block
		// mode keeps 4 bytes and the other mode keeps 2.
		if (block) {
			len = count;
			while (len > 0 && bytes[pos + len - 1] == 0) len--;
		} else {
			while (len < count && bytes[pos + len] != 0) len++;
		}
		string s = Encoding.UTF8.GetString(bytes, pos, len);
		// Moves past the whole field whatever length was decoded.
		pos += count;
		return s;
	}

	// a text file of size bytes
	public string GetFileString(int size)
	{
		string s = Encoding.UTF8.GetString(bytes, pos, size);
		pos += size;
		return s;
	}

	// the next size bytes as a buffer of their own; the position stays
	public BytePtr PeekBytePtr(int size)
	{
		// The copy gives the new pointer a buffer of its own, starting at position 0.
		byte[] b = new byte[size];
		Array.Copy(bytes, pos, b, 0, size);
		return new BytePtr(b);
	}

	public void Set(BytePtr p)
	{
		bytes = p.bytes;
		pos = p.pos;
	}

	public void Set(int v)
	{
		BitConverter.GetBytes(v).CopyTo(bytes, pos);
		pos += 4;
	}

	public void Set(string s, int count, bool block)
	{
		// A null string is written as empty. Text longer than count is cut at count bytes, even in
		// the middle of a multi-byte character.
		byte[] b = Encoding.UTF8.GetBytes(s ?? "");
		int n = Math.Min(b.Length, count);
		Array.Copy(b, 0, bytes, pos, n);
		// Zeros fill the rest of the field, so the position always moves exactly count bytes.
		Array.Clear(bytes, pos + n, count - n);
		pos += count;
	}
}
