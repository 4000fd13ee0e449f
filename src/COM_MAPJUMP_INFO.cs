/// <summary>
/// マップジャンプ情報データ
/// </summary>
public class COM_MAPJUMP_INFO : CppClass
{
	public int	tree_block;					//木ブロック
	public int	grass_block;				//芝ブロック
	public int	sky_block;					//空ブロック

	/// <summary>
	/// シャローコピーを返す
	/// </summary>
	public COM_MAPJUMP_INFO ShallowCopy()
	{
		return (COM_MAPJUMP_INFO)MemberwiseClone();
	}
}
