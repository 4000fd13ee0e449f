// Files of one map: its folder and name, the loaded pack and the map, config and sky data inside it.
public class MAP_FILE_INFO : CppClass
{
	public string		path;		// フォルダ
	public string		fname;		// ファイル名（拡張子なし）
	public bool			load_flag;	// 読み込む
	public bool			load_pak;	// パックから読み込む
	public FileBytePtr	pak_file = FileBytePtr.Null;
	public FileBytePtr	map_file = FileBytePtr.Null;
	public int			map_size;
	public FileBytePtr	cfg_file = FileBytePtr.Null;
	public int			cfg_size;
	public FileBytePtr	spack = FileBytePtr.Null;	// 空パック
	public int			sky_size;

	public void Clear()
	{
		path = string.Empty;
		fname = string.Empty;
		load_flag = false;
		load_pak = false;
		pak_file = FileBytePtr.Null;
		map_file = FileBytePtr.Null;
		map_size = 0;
		cfg_file = FileBytePtr.Null;
		cfg_size = 0;
		spack = FileBytePtr.Null;
		sky_size = 0;
	}

	// フォルダ＋ファイル名＋拡張子
	public string MakePath(string ext)
	{
		return path + fname + "." + ext;
	}
}
