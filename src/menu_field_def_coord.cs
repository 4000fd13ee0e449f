/// <summary>
/// Collects fixed values for the field item box and bag screens: cursor move rates, cell counts,
/// offsets, repeat steps and sizes, plus background bar and cursor adjustment values.
/// </summary>
public static class menu_field_def_coord {

	/* =ucoord.h= */
	/* 道具ボックスを使った時に上下した時のカーソル移動量デフォルト値 */
	public const float DEF_CURSOR_MOVERATE_DEF = 0.6f;
	/* 道具ボックスを使った時に上下した時のカーソル移動量低速度値 */
	public const float DEF_CURSOR_MOVERATE_SLOW = 0.28f;
	/* 道具ボックスを使った時に上下した時のカーソル移動量 */
	public const float DEF_CURSOR_MOVERATE = DEF_CURSOR_MOVERATE_DEF;

	/* アイテム道具描画必要関連情報 */
	public const int DEF_ITEMWIN_OFS_X = 4;
	public const int DEF_ITEMWIN_OFS_Y = 4;

	/* アイテムボックスを使った時の定義 */
	public const int ITEMBRD_TATENUM = 3;
	/// <summary>
	/// ITEMBRD_TATENUM times ITEMBRD_YOKONUM gives 12 item cells.
	/// </summary>
	public const int ITEMBRD_YOKONUM = 4;
	public const int DEF_CHRBAG_ITEMBRD_OFS_X = 32;
	public const int DEF_CHRBAG_ITEMBRD_OFS_Y = 22;
	public const int DEF_CHRBAG_ITEMBRD_REPW = 48;
	public const int DEF_CHRBAG_ITEMBRD_REPH = 48;

	/// <summary>
	/// Item put size 46 is 2 less than the 48 repeat step of the item board.
	/// </summary>
	public const int DEF_ITEMPUTSIZE_W = 46;
	public const int DEF_ITEMPUTSIZE_H = 46;

	/* ふくろを使った時の定義 */
	public const int HUKURO_TATENUM = 3;
	public const int HUKURO_YOKONUM = 4;
	/// <summary>
	/// 6 is half of the 12 cells given by HUKURO_TATENUM times HUKURO_YOKONUM.
	/// </summary>
	public const int HUKURO_ONEPAGEONE_NUM = 6;
	public const int DEF_HUKUROBRD_OFS_X = 24;
	public const int DEF_HUKUROBRD_OFS_Y = 20;
	public const int HUKURO_ITEMBRD_REPX = 48;
	public const int HUKURO_ITEMBRD_REPY = 48;

	//-----------------------------------------
	/* 背景描画定義 */
	public const int DEF_FIELD_UBAR_BASEX = 20;
	public const int DEF_FIELD_UBAR_BASEY = 60;
	public const int DEF_FIELD_UBAR_BASEH = 66;
	public const int DEF_FIELD_UBAR_PARAM_H = 86;

	/***********/
	/* カーソル */
	/***********/
	/* 矢印カーソル */
	/* テクスチャ描画定義 */
	public const int DEF_TEXCRD_ITEMBRD_NAMEBRDW = 16;
	/* カーソル移動描画調整用 */
	// An adjustment value when the cursor moves
	public const int DEF_CURSOR_OFS_ITEM_X = -30;
	public const int DEF_CURSOR_OFS_ITEM_Y = 8;

	/* アイテム名枠 */
	public const int DEF_PUTCRD_ITEMBRD_NAMEBRD_CENTERX = 114;	/* 枠の中央X位置 */

	//-----------------------------------------

}
