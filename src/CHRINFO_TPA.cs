/// <summary>
/// 表情アニメ管理
/// </summary>
public class CHRINFO_TPA
{
	public AssetAccessor texAnimAsset;
	

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CHRINFO_TPA()
	{
		texAnimAsset = null;
		tpa = null;
		data_id = 0;
		bind = false;
		name = null;
		count = 0;
	}
	

	/// <summary>
	/// テクスチャパターンアニメ
	/// </summary>
	public TexPatternAnime tpa { get; set; }
	/// <summary>
	/// データID
	/// </summary>
	public	int				data_id { get; set; }
	/// <summary>
	/// バインドされているか
	/// </summary>
	public bool				bind { get; set; }
	/// <summary>
	/// 名前
	/// </summary>
	public	string			name { get; set; }
	/// <summary>
	/// 参照数
	/// </summary>
	public	int				count { get; set; }
	
	
	/// <summary>
	/// テクスチャアニメ削除
	/// </summary>
	public void DeleteTexAnime()
	{
		if (bind)
		{// バインドされていれば
			tpa.Unbind();
			bind = false;
		}
		// テクスチャパターンアニメ解放
		tpa = null;
		// テクスチャ解放
		AssetAccessor.Dispose(ref texAnimAsset);
		DebugDefs.CharaLog("[face anime]delete tex anim : " + name);		
	}

}
