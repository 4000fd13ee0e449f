// The save files on the device: the system record and one file a save slot under the persistent
// data path. A file is a header (mark, body size, check sum) and the body, every field of the
// record in declaration order; CheckFile finds a broken file by its header.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class StorageAccessor
{
	const uint FILE_MARK = 0x31565344;	// "DSV1"
	/// <summary>
	/// Mark, body size and check sum, four bytes each.
	/// </summary>
	const int HEADER_SIZE = 12;

	public static string getBinaryFilename()
	{
		return Path.Combine(Application.persistentDataPath, "system.bin");
	}

	public static string getBinaryFilenameFromSlot(eSaveCommonProcess slot)
	{
		return Path.Combine(Application.persistentDataPath, "save" + (int)slot + ".bin");
	}

	// システムセーブ
	public static bool exist()
	{
		return File.Exists(getBinaryFilename());
	}

	public static bool save(CSystemSaveData data)
	{
		return Write(getBinaryFilename(), data);
	}

	public static bool load(CSystemSaveData data)
	{
		return Read(getBinaryFilename(), data);
	}

	public static bool delete()
	{
		return Delete(getBinaryFilename());
	}

	// 通常セーブ
	public static bool exist(eSaveCommonProcess slot)
	{
		return File.Exists(getBinaryFilenameFromSlot(slot));
	}

	public static bool save(eSaveCommonProcess slot, CDqSaveData data)
	{
		return Write(getBinaryFilenameFromSlot(slot), data);
	}

	public static bool load(eSaveCommonProcess slot, CDqSaveData data)
	{
		return Read(getBinaryFilenameFromSlot(slot), data);
	}

	public static bool delete(eSaveCommonProcess slot)
	{
		return Delete(getBinaryFilenameFromSlot(slot));
	}

	// ヘッダとチェックサムが合っているか
	public static bool CheckFile(FileStream fs)
	{
		// Reads from the stream's current position; the stream is not closed here.
		return GetBody(new BinaryReader(fs)) != null;
	}

	//------------------------------------------------------------------------//
	static bool Write(string filename, object data)
	{
		try {
			// The body is built in memory first, so its size and check sum are known before the
			// header is written.
			MemoryStream body = new MemoryStream();
			WriteFields(new BinaryWriter(body), data);
			byte[] bytes = body.ToArray();
			// Makes the folder if it is missing; File.Create then overwrites any older file.
			Directory.CreateDirectory(Path.GetDirectoryName(filename));
			using (BinaryWriter w = new BinaryWriter(File.Create(filename))) {
				w.Write(FILE_MARK);
				w.Write(bytes.Length);
				w.Write(CheckSum(bytes));
				w.Write(bytes);
			}
			return true;
		}
		catch (Exception e) {
			// Any failure, whether in building the body or in writing, is logged and reported as
			// false.
			Debug.Log(e);
			return false;
		}
	}

	static bool Read(string filename, object data)
	{
		try {
			byte[] bytes;
			using (FileStream fs = File.OpenRead(filename)) {
				// The file is closed before the fields are parsed. A bad header, size or sum
				// returns false without touching data.
				bytes = GetBody(new BinaryReader(fs));
			}
			if (bytes == null) {
				return false;
			}
			// Fields are read into the existing object, so its current field values serve as the
			// starting objects for nested records.
			ReadFields(new BinaryReader(new MemoryStream(bytes)), data);
			return true;
		}
		catch (Exception e) {
			Debug.Log(e);
			return false;
		}
	}

	static bool Delete(string filename)
	{
		try {
			File.Delete(filename);
			return true;
		}
		catch (Exception e) {
			Debug.Log(e);
			return false;
		}
	}

	static byte[] GetBody(BinaryReader r)
	{
		// A file shorter than the header, or one with another mark, counts as broken.
		if (r.BaseStream.Length < HEADER_SIZE || r.ReadUInt32() != FILE_MARK) {
			return null;
		}
		int size = r.ReadInt32();
		uint sum = r.ReadUInt32();
		// The size must match the bytes after the header exactly, so a cut or padded file fails.
		if (size < 0 || size != r.BaseStream.Length - HEADER_SIZE) {
			return null;
		}
		byte[] bytes = r.ReadBytes(size);
		return CheckSum(bytes) == sum ? bytes : null;
	}

	static uint CheckSum(byte[] bytes)
	{
		uint sum = 0;
		foreach (byte b in bytes) {
			// Computes sum × 33 + b, wrapping on overflow. For example, bytes {1, 2} give 1, then
			// 33 + 2 = 35.
			sum = (sum << 5) + sum + b;
		}
		return sum;
	}

	// 記録するフィールド（デリゲートとエンジンのオブジェクトは除く）
	static FieldInfo[] Fields(Type t)
	{
		System.Collections.Generic.List<FieldInfo> list = new System.Collections.Generic.List<FieldInfo>();
		// Walks from the type up through its base types, taking only each level's own fields, so a
		// derived class's fields come before its base's. Write and read both use this list, so
		// adding, removing, retyping or reordering a field changes the layout and older files no
		// longer read in step.
		for (; t != null && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) {
					continue;
				}
				list.Add(f);
			}
		}
		return list.ToArray();
	}

	// 記録をそのままコピーする（CDqSaveData.CopyTo）
	public static void CopyFields(object src, object dst)
	{
		// Makes a round trip through the same format as the files. dst ends up holding only its
		// own or newly made arrays, lists and records, none taken from src.
		MemoryStream ms = new MemoryStream();
		WriteFields(new BinaryWriter(ms), src);
		ms.Position = 0;
		ReadFields(new BinaryReader(ms), dst);
	}

	static void WriteFields(BinaryWriter w, object obj)
	{
		foreach (FieldInfo f in Fields(obj.GetType())) {
			WriteValue(w, f.FieldType, f.GetValue(obj));
		}
	}

	static void ReadFields(BinaryReader r, object obj)
	{
		foreach (FieldInfo f in Fields(obj.GetType())) {
			f.SetValue(obj, ReadValue(r, f.FieldType, f.GetValue(obj)));
		}
	}

	static void WriteValue(BinaryWriter w, Type t, object v)
	{
		// Enums are stored as 8 bytes whatever their underlying type.
		if (t.IsEnum) {
			w.Write(Convert.ToInt64(v));
			return;
		}
		switch (Type.GetTypeCode(t)) {
		case TypeCode.Boolean:	w.Write((bool)v); return;
		case TypeCode.Char:		w.Write((ushort)(char)v); return;
		case TypeCode.SByte:	w.Write((sbyte)v); return;
		case TypeCode.Byte:		w.Write((byte)v); return;
		case TypeCode.Int16:	w.Write((short)v); return;
		case TypeCode.UInt16:	w.Write((ushort)v); return;
		case TypeCode.Int32:	w.Write((int)v); return;
		case TypeCode.UInt32:	w.Write((uint)v); return;
		case TypeCode.Int64:	w.Write((long)v); return;
		case TypeCode.UInt64:	w.Write((ulong)v); return;
		case TypeCode.Single:	w.Write((float)v); return;
		case TypeCode.Double:	w.Write((double)v); return;
		}
		if (!t.IsValueType) {
			// Every reference, strings included, is preceded by a flag; a null writes just false.
			w.Write(v != null);
			if (v == null) {
				return;
			}
		}
		if (t == typeof(string)) {
			w.Write((string)v);
		}
		else if (t.IsArray) {
			Array a = (Array)v;
			// Rank and each dimension length go first. foreach walks a multi-dimensional array
			// with the last index fastest, which is the order ReadValue rebuilds.
			w.Write(a.Rank);
			for (int i = 0; i < a.Rank; i++) {
				w.Write(a.GetLength(i));
			}
			foreach (object e in a) {
				WriteValue(w, t.GetElementType(), e);
			}
		}
		else if (v is IList && t.IsGenericType) {
			IList l = (IList)v;
			w.Write(l.Count);
			foreach (object e in l) {
				WriteValue(w, t.GetGenericArguments()[0], e);
			}
		}
		else {
			WriteFields(w, v);
		}
	}

	static object ReadValue(BinaryReader r, Type t, object old)
	{
		if (t.IsEnum) {
			return Enum.ToObject(t, r.ReadInt64());
		}
		switch (Type.GetTypeCode(t)) {
		case TypeCode.Boolean:	return r.ReadBoolean();
		case TypeCode.Char:		return (char)r.ReadUInt16();
		case TypeCode.SByte:	return r.ReadSByte();
		case TypeCode.Byte:		return r.ReadByte();
		case TypeCode.Int16:	return r.ReadInt16();
		case TypeCode.UInt16:	return r.ReadUInt16();
		case TypeCode.Int32:	return r.ReadInt32();
		case TypeCode.UInt32:	return r.ReadUInt32();
		case TypeCode.Int64:	return r.ReadInt64();
		case TypeCode.UInt64:	return r.ReadUInt64();
		case TypeCode.Single:	return r.ReadSingle();
		case TypeCode.Double:	return r.ReadDouble();
		}
		// Value types carry no null flag, matching WriteValue.
		if (!t.IsValueType && !r.ReadBoolean()) {
			return null;
		}
		if (t == typeof(string)) {
			return r.ReadString();
		}
		if (t.IsArray) {
			int[] lengths = new int[r.ReadInt32()];
			for (int i = 0; i < lengths.Length; i++) {
				lengths[i] = r.ReadInt32();
			}
			Array a = Array.CreateInstance(t.GetElementType(), lengths);
			int[] index = new int[lengths.Length];
			// Turns flat position n back into indices with the last dimension fastest. For
			// example, lengths {2, 3} and n = 4 give [1, 1].
			for (int n = 0; n < a.Length; n++) {
				int rest = n;
				for (int i = lengths.Length - 1; i >= 0; i--) {
					index[i] = rest % lengths[i];
					rest /= lengths[i];
				}
				Array oldArray = old as Array;
				// An old element is reused only when the old array has the same rank, so nested
				// records keep their existing objects.
				object oldElem = (oldArray != null && oldArray.Rank == a.Rank && n < oldArray.Length) ? oldArray.GetValue(index) : null;
				a.SetValue(ReadValue(r, t.GetElementType(), oldElem), index);
			}
			return a;
		}
		// Reuses the old object when there is one. Otherwise a parameterless constructor, public
		// or not, is run; with none, the object is made without any constructor and its fields
		// come only from the file.
		object obj = old ?? (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
		if (obj is IList && t.IsGenericType) {
			IList l = (IList)obj;
			// The list is emptied and refilled, so its count matches the file; elements are read
			// with no old value.
			l.Clear();
			int count = r.ReadInt32();
			for (int i = 0; i < count; i++) {
				l.Add(ReadValue(r, t.GetGenericArguments()[0], null));
			}
			return l;
		}
		ReadFields(r, obj);
		return obj;
	}
}
