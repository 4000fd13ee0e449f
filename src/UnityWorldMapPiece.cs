using UnityEngine;



/// <summary>
/// ユニティ用ワールドマップ片クラス
/// </summary>
public class UnityWorldMapPiece : UnityMapPieceBase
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
        if (hasMaterialList == false)
        {
            CreateMaterialList();
        }
		draw = true;
		globalColor.a = 1;
	}
}
