/*
 * Serializable holder for one UISprite reference named exist.
 */
using System;

/// <summary>
/// @brief NGUIメニュー画面上ヘッダーアイコン制御
/// </summary>
[Serializable]
public class LulaDrawIcon{
	public UISprite exist;			// 存在
}
