using UnityEngine;

/// <summary>
/// マップ詳細クラスの仮想クラス
/// </summary>
public class GUIMapDetailBase : MonoBehaviour
{
	public const int FADE_FRAME_COUNT = 8;		// フェードで切り替わる時間

	void OnDestroy()
	{
		OnDestroyInner();
	}

	protected virtual void OnDestroyInner()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void OnInit(GUIMapWindow mapTopWindow, FieldCloseButtonWindow closeBtn)
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <returns>コマンド</returns>
	public virtual GUIMapUpdateRetCmd OnUpdate()
	{
		return GUIMapUpdateRetCmd.None;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual void OnClose()
	{
	}

	/// <summary>
	/// アイコンの表示を変更
	/// </summary>
	public virtual void OnSwitchIconVisible()
	{
	}

	/// <summary>
	/// アイコンの拡大
	/// </summary>
	public virtual void OnPlusMinus()
	{
	}

	/// <summary>
	/// 閉じるコマンドが存在するかを取得する
	/// </summary>
	/// <returns><c>true</c>, if close menu exist was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsThereCloseButton()
	{
		return true; //デフォルトで閉じるコマンドあり
	}
}
