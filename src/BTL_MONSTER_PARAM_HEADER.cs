/// <summary>
/// Holds the header of a monster parameter block. Load fills it from the shared read position in a
/// fixed order: a version record, a 32-byte version string, then four 32-bit integers. Each read
/// advances the position.
/// </summary>
public class BTL_MONSTER_PARAM_HEADER : CppClass
{
	public const int VERSION_STR_LEN = 32;

	public CVersionInfo VersionInfo;
	public string Version;

	public int monster_num;				//!< 格納キャラ数
	public int monster_param_offset;	//!< 格納キャラパラメータへのオフセット
	public int table_num;				//!< テーブル数
	public int table_offset;			//!< テーブルへのオフセット

	/***/
	public BTL_MONSTER_PARAM_HEADER()
	{
	}

	/// <summary>
	/// 生データの読込
	/// </summary>
	/// <param name="rawData">読込位置</param>
	public void Load(ref BytePtr rawData)
	{
		// The reads follow the binary layout field by field. Reordering or dropping one would
		// shift every later value.
		VersionInfo = new CVersionInfo();
		VersionInfo.Load(ref rawData);	// バージョン

		Version = rawData.GetString(VERSION_STR_LEN, false);
		monster_num = rawData.GetInt32();
		monster_param_offset = rawData.GetInt32();
		table_num = rawData.GetInt32();
		table_offset = rawData.GetInt32();
	}
}
