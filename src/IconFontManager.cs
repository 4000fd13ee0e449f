/*
 * Loads, creates and destroys small icon prefabs. Each Type value indexes both SPRITE_NAME and
 * RESOURCE_PATH, so the two arrays must stay in enum order. Load requests every path from
 * NGUIResource, IsLoadEnd is true once all are loaded, and Create then instantiates the type's
 * prefab under a root, sets its sprite name and positions it. Unload releases every path. The
 * shared path is passed twice to both Load and Unload, so the calls stay balanced.
 */
using UnityEngine;


/// <summary>
/// アイコンフォント管理クラス
/// </summary>
public static class IconFontManager
{
	//===========================================================
	// 列挙型
	//===========================================================

	/// <summary>
	/// アイコンフォントの種別
	/// </summary>
	public enum Type
	{
		/// <summary>
		/// ゴールド
		/// </summary>
		Gold,

		/// <summary>
		/// コイン
		/// </summary>
		Coin,

		/// <summary>
		/// 音量
		/// </summary>
		Volume,

		/// <summary>
		/// 通信環境
		/// </summary>
		Network,
	}

	//===========================================================
	// 定数宣言
	//===========================================================

	private static readonly string[]	SPRITE_NAME =
	{
		"_localize_Gcoin",
		"_localize_Scoin",
		"_sound",
		"_iconLoula",
	};

	/// <summary>
	/// Same order as SPRITE_NAME and Type. Gold and Coin use one prefab and differ only by sprite
	/// name.
	/// </summary>
	private static readonly string[]	RESOURCE_PATH =
	{
		"NGUI/Common/GUnit_single",
		"NGUI/Common/GUnit_single",
		"NGUI/Common/Sound_single",
		"NGUI/Common/Communication_single",
	};

	//===========================================================
	// 静的関数群
	//===========================================================

	//------------------------------------------------------------
	/// <summary>
	/// アイコンフォントの読み込みを開始する.
	/// </summary>
	public static void Load()
	{
		foreach( string resource in RESOURCE_PATH )
		{
			NGUIResource.Instance.Load( resource );
		}
	}


	//------------------------------------------------------------
	/// <summary>
	/// ロードが完了したかを返す
	/// </summary>
	public static bool IsLoadEnd()
	{
		// Stops at the first path not yet loaded, so the result is true only when every entry is
		// loaded.
		foreach( string resource in RESOURCE_PATH )
		{
			if( !NGUIResource.Instance.IsLoaded( resource ) )
			{ 
				return false;
			}
		}
		return true;
	}

	//------------------------------------------------------------
	/// <summary>
	/// アイコンフォントを破棄する
	/// </summary>
	public static void Unload()
	{
		foreach( string resource in RESOURCE_PATH )
		{
			NGUIResource.Instance.Unload( resource );
		}
	}

	//------------------------------------------------------------
	/// <summary>
	/// アイコンフォント生成
	/// </summary>
	/// <returns>生成されたアイコンフォント</returns>
	/// <param name="type">アイコンフォント種別.</param>
	/// <param name="root">アイコンフォントフォントのトップ.</param>
	/// <param name="ofs">座標.</param>
	/// <param name="adjustOriginPos">Adjust origin position.</param>
	public static GameObject Create( Type type, GameObject root, Vector2 ofs, bool adjustOriginPos )
	{
		// The enum value is cast directly to an array index, so a Type outside the four defined
		// values throws IndexOutOfRangeException.
		GameObject gobj = GUIUtility.CreatePrefabUI( root, RESOURCE_PATH[ ( int )type ], null, true );
		//アイコンが描かれているSprite
		UISprite sprite = gobj.GetComponentInChildren<UISprite>();
		Debug.Assert( sprite != null );
		sprite.spriteName = GetSpriteName(type);
		if( adjustOriginPos )
		{
			// Adds half the sprite's local scale to the offset. Example: a scale of 40 by 20 moves
			// an offset of (0,0) to (20,10).
			ofs += new Vector2( sprite.transform.localScale.x / 2.0f, sprite.transform.localScale.y / 2.0f );
		}
		// z is set to zero, replacing any depth the prefab had.
		gobj.transform.localPosition = new Vector3( ofs.x, ofs.y );
		return gobj;
	}

	//------------------------------------------------------------
	/// <summary>
	/// アイコンフォント削除
	/// </summary>
	/// <param name="gobj">ゲームオブジェクト</param>
	public static void Destroy( GameObject gobj )
	{
		//本prefabのトップは、Panelを想定しているのでDestroyで問題はない
		Object.Destroy( gobj );
	}

	//------------------------------------------------------------
	/// <summary>
	/// スプライト名を取得する
	/// </summary>
	/// <param name="type">アイコンフォント種別</param>
	public static string GetSpriteName( Type type )
	{ 
		// Uses the same enum-to-index lookup as Create.
		return SPRITE_NAME[ ( int )type ];
	}
}
