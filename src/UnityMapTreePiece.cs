using UnityEngine;



/// <summary>
/// ユニティ用マップ木片クラス
/// </summary>
public class UnityMapTreePiece : UnityMapPieceBase
{
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(Transform t)
	{
		InitObject(t);
	}
	
	/// <summary>
	/// 描画開始
	/// </summary>
	public void Draw()
	{
		draw = true;
		globalColor.a = 1;
	}
}
