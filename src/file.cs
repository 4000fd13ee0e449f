// File access of the game: reads data files from the StreamingAssets folder, pack files (a pack is a folder of its member files),
// background reads (done at once and kept by name until cleared), and path helpers.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Every data path here is relative to the StreamingAssets folder, and a path that names a folder
/// is read as a pack whose members are the files inside it.
/// </summary>
public static class @file
{
	/// <summary>
	/// LoadFileLocal joins this to a path by plain concatenation with no separator added, and null
	/// leaves paths as given.
	/// </summary>
	static string							current_dir	= null;		// LoadFileLocal の基準ディレクトリ
	/// <summary>
	/// Entries made by LoadFileBG, keyed by the path as passed, so a second read of the same path
	/// replaces the first entry.
	/// </summary>
	static Dictionary<string, BG_READ_INFO>	bg_read		= new Dictionary<string, BG_READ_INFO>();
	static bool								bg_thread	= false;
	static bool								bg_break	= false;
	static BytePtr							cache_buff	= BytePtr.Null;
	static int								cache_size	= 0;

	// StreamingAssets 内のフルパス
	static string FullPath(string path)
	{
		return Path.Combine(Application.streamingAssetsPath, path);
	}

	static FileBytePtr MakeFileBytePtr(byte[] data, string path)
	{
		FileBytePtr fp = new FileBytePtr(data);
		fp.filepath = path;
		fp.filesize = data.Length;
		return fp;
	}

	// ファイル（パックならフォルダ）を読み込む
	static bool ReadFile(string path, ref FileBytePtr buff, out int size)
	{
		string full = FullPath(path);
		// A file is read whole into memory in one call.
		if (File.Exists(full)) {
			byte[] data = File.ReadAllBytes(full);
			buff = MakeFileBytePtr(data, path);
			size = data.Length;
			return true;
		}
		// A folder counts as a pack: the result is an empty buffer that carries only the path,
		// which GetPackFile and GetPackFileExt then use to reach its members.
		if (Directory.Exists(full)) {
			buff = MakeFileBytePtr(new byte[0], path);
			size = 0;
			return true;
		}
		// On failure buff keeps the caller's value, so callers must test the return rather than
		// the buffer.
		size = 0;
		LoadLogOut("LoadFile", null, path);
		return false;
	}

	public static bool LoadFile2(string path, ref FileBytePtr buff, out int size)
	{
		return ReadFile(path, ref buff, out size);
	}

	public static bool LoadFile2(string path, ref FileBytePtr buff)
	{
		int size;
		return ReadFile(path, ref buff, out size);
	}

	// カレントディレクトリから読む
	public static bool LoadFileLocal(string path, ref FileBytePtr buff, out int size)
	{
		// Example: with current_dir "map/" and path "a.bin" the read is of "map/a.bin".
		if (current_dir != null) {
			path = current_dir + path;
		}
		return ReadFile(path, ref buff, out size);
	}

	public static bool LoadFileLocal(string path, ref BytePtr buff, out int size)
	{
		FileBytePtr fp = (FileBytePtr)BytePtr.Null;
		bool ret = LoadFileLocal(path, ref fp, out size);
		// On failure buff is left as the caller passed it.
		if (ret) {
			buff = (BytePtr)fp;
		}
		return ret;
	}

	public static void ChangeDir(string dir)
	{
		current_dir = dir;
	}

	public static void SetCurrentDir(string dir)
	{
		current_dir = dir;
	}

	public static void LoadLogOut(string func, string mes, string path)
	{
		// A null mes is left out, giving for example "LoadFile: foo.bin".
		Debug.LogWarning(func + ": " + (mes != null ? mes + " " : "") + path);
	}

	public static void InitFileCache(BytePtr buff, int size, int mode)
	{
		cache_buff = buff;
		cache_size = size;
	}

	//----------------------------------------------------------------
	// バックグラウンド読み込み（その場で読み終え、名前で引けるように残す）
	//----------------------------------------------------------------
	public static void CreateReadBGThread()
	{
		bg_thread = true;
		bg_read.Clear();
	}

	public static void DeleteReadBGThread()
	{
		bg_thread = false;
		bg_read.Clear();
	}

	public static void StartReadBG()
	{
		bg_break = false;
	}

	public static void BreakReadBG()
	{
		bg_break = true;
	}

	public static void ClearReadBG()
	{
		bg_read.Clear();
	}

	// 読み込み中なら true
	public static bool ReadBGSync()
	{
		// Only entries marked as read but not yet ended count as in progress, and an empty table
		// gives false.
		foreach (BG_READ_INFO info in bg_read.Values) {
			if (info.read_flag && !info.end_flag) {
				return true;
			}
		}
		return false;
	}

	public static bool LoadFileBG(string path, ref FileBytePtr buff, out int size)
	{
		BG_READ_INFO info = new BG_READ_INFO();
		info.Init();
		info.fname		= path;
		info.load_fname	= path;
		info.read_flag	= true;
		// The read happens here and now, and the entry is stored already finished with flag_
		// holding the success, so ReadBGSync never waits on it.
		bool ret		= ReadFile(path, ref buff, out size);
		info.adr		= buff;
		info.size		= size;
		info.read_size	= size;
		info.end_flag	= true;
		info.flag_		= ret;
		bg_read[path]	= info;
		return ret;
	}

	public static bool LoadFileBG(string path, ref FileBytePtr buff)
	{
		int size;
		return LoadFileBG(path, ref buff, out size);
	}

	public static BG_READ_INFO GetReadBGFile(string path)
	{
		BG_READ_INFO info;
		if (path != null && bg_read.TryGetValue(path, out info)) {
			return info;
		}
		return null;
	}

	public static void ResetReadBGFile(string path)
	{
		bg_read.Remove(path);
	}

	//----------------------------------------------------------------
	// パックファイル
	//----------------------------------------------------------------
	public static FileBytePtr GetPackFile(FileBytePtr pack, string name, out int size)
	{
		FileBytePtr buff = (FileBytePtr)BytePtr.Null;
		size = 0;
		// A null pack and a missing member both give a null pointer and size 0.
		if (pack.isNull || !ReadFile(pack.filepath + "/" + name, ref buff, out size)) {
			size = 0;
			return (FileBytePtr)BytePtr.Null;
		}
		return buff;
	}

	public static FileBytePtr GetPackFile(FileBytePtr pack, string name)
	{
		int size;
		return GetPackFile(pack, name, out size);
	}

	// 拡張子 ext のファイルを start 番目から max 個取り出し、その数を返す
	public static int GetPackFileExt(FileBytePtr pack, string ext, FileBytePtr[] files, int max, int[] sizes, string[] names, int start = 0)
	{
		if (pack.isNull || !Directory.Exists(FullPath(pack.filepath))) {
			return 0;
		}
		string[] list = Directory.GetFiles(FullPath(pack.filepath), "*." + ext);
		// The ordinal sort gives a fixed order whatever order the folder listing returns, so for
		// a.tm2, b.tm2 and c.tm2 with start 1 and max 5 the result is b and c, with a count of 2.
		System.Array.Sort(list, System.StringComparer.Ordinal);
		int count = 0;
		// files and sizes must hold at least max entries, while names may be null.
		for (int i = start; i < list.Length && count < max; i++) {
			string name = Path.GetFileName(list[i]);
			// A member that fails to read still takes its slot as a null pointer and is counted.
			files[count] = GetPackFile(pack, name, out sizes[count]);
			if (names != null) {
				names[count] = name;
			}
			count++;
		}
		return count;
	}

	//----------------------------------------------------------------
	// パス
	//----------------------------------------------------------------
	public static void DivPathName(string path, out string dir, out string name)
	{
		// With no slash idx is -1, so dir is empty and name is the whole path, while "a/b/c.txt"
		// gives "a/b/" and "c.txt".
		int idx = path.LastIndexOf('/');
		dir		= path.Substring(0, idx + 1);
		name	= path.Substring(idx + 1);
	}

	public static void DivPathNameExt(string path, out string dir, out string name, out string ext)
	{
		DivPathName(path, out dir, out name);
		// The last dot splits, so "b.c.txt" gives name "b.c" and ext "txt", and a name with no dot
		// leaves ext empty.
		int idx = name.LastIndexOf('.');
		if (idx < 0) {
			ext = "";
		} else {
			ext		= name.Substring(idx + 1);
			name	= name.Substring(0, idx);
		}
	}

	// パスのファイル名部分を差し替える
	public static string ReplaceFilename(string path, string name)
	{
		string dir, old;
		DivPathName(path, out dir, out old);
		// Example: "a/b.txt" with "c.txt" gives "a/c.txt".
		return dir + name;
	}

	// StreamingAssets 内のフルパスからデータパスに（外なら null）
	public static string FullpathToDatapath(string fullpath)
	{
		// Both sides use forward slashes and the root ends in exactly one slash, so
		// "<root>/font/a.tm2" gives "font/a.tm2".
		string root = Application.streamingAssetsPath.Replace('\\', '/').TrimEnd('/') + "/";
		fullpath = fullpath.Replace('\\', '/');
		if (!fullpath.StartsWith(root)) {
			return null;
		}
		return fullpath.Substring(root.Length);
	}

	public static string GetDevAssetPath(string path)
	{
		return FullPath(path);
	}

	public static void GetDevFullPath(string path, out string full)
	{
		full = FullPath(path);
	}

	public static string ReadAllText(string path)
	{
		string full = FullPath(path);
		// Unlike ReadFile, a missing file returns null without a warning, and a folder is not read
		// as a pack.
		if (!File.Exists(full)) {
			return null;
		}
		return File.ReadAllText(full);
	}
}
