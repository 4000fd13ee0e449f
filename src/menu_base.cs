//=============================================================================
/**
@brief	メニューのパーツ関連
*/
//=============================================================================
public static class menu_base
{
	// FONTPRIM_TBL の用途フラグ
	public const int DEF_FONTPRIM_CAP_BIG	= (1 <<  0);	// 大見出し
	/// <summary>
	/// Each flag occupies its own bit, so flags combine with | and are tested with &amp;.
	/// </summary>
	public const int DEF_FONTPRIM_CAP_BTL	= (1 <<  1);	// 戦闘見出し
	public const int DEF_FONTPRIM_FONTBIG	= (1 <<  2);	// 文字最大表示サイズ制限あり（ビッグ）
	public const int DEF_FONTPRIM_DEFCONV	= (1 <<  3);	// 文字列をDEF置き換えあり（文字列）
	public const int DEF_FONTPRIM_DEFCONVITEM = (1 <<  4);	// 文字列をDEF置き換えあり（アイテム名）
	public const int DEF_FONTPRIM_USEMES	= (1 <<  8);	// メッセージ描画かどうか
	//------------------------------------

	//-------------------------------------
	///	プリミティブ属性
	//=====================================
	public const int PRIMG_ATTR_NONE		= 	0;										// インデックスなし
	public const int PRIMG_ATTR_VIS			= 	(1 << 0);								// 表示インデックス
	public const int PRIMG_ATTR_APP			= 	(1 << 1);								// メッセージ回転準備インデックス
	public const int PRIMG_ATTR_SUB			= 	(1 << 2);								// ふきだし背景サブにおいて使用する
	public const int PRIMG_ATTR_LINEAR		= 	(1 << 3);								// 線形補完を使用する
	/// <summary>
	/// Bit 15, value 32768, marks the end of a parts table rather than a display attribute.
	/// </summary>
	public const int PRIMG_ATTR_TERMINATE	=	( 1 << 15 );							// パーツテーブルの終端
	public const int PRIMG_ATTR_DATA_DEF	=	0;										// プリセットされているデータテーブルの初期値
	
	//-------------------------------------
	///	メニュープリミティブ　足しこみフラグ
	//=====================================
	public const int MPARTS_ADD_DIRECT		= 		0;
	public const int MPARTS_ADD_SUB			= 		-1;
	public const int MPARTS_ADD_ADD			= 		1;

	public enum MPARTS_VALUE_ATTR
	{
		RLEFT	= 0,
		RSHIFT	= 1,
	};

	//-------------------------------------
	///	パーツテーブルの要素
	//=====================================
	public const int PARTS_TABLE_TERMINATE	=		-9999;



#region 2013/06/01 SmartPhone移植
	/// <summary>
	/// Group attribute bits 0, 1, 5, 6 and 7. CopyMPartsDefData always adds the VIS bit to copied
	/// groups.
	/// </summary>
	public const ushort MPRTS_GRP_ATTR_VIS			= ( 1 << 0 );		// 表示
	public const ushort MPRTS_GRP_ATTR_UNDEROFF_VIS	= ( 1 << 1 );		// このアトリビュートが付いていれば、裏が消えていても元になる座標が同じなら表が出る
	public const ushort MPRTS_GRP_ATTR_SHADOW		= ( 1 << 5 );		// シャドウ付与
	public const ushort MPRTS_GRP_ATTR_POS_CENT		= ( 1 << 6 );		// 中心座標基準で座標を変更する
	public const ushort MPRTS_GRP_ATTR_INACTIVE		= ( 1 << 7 );		// 非アクティブ状態なので、リストのCTRLフラグには反応しない
	/// <summary>
	/// 32*12 = 384 groups; the move-info count below is 32*6 = 192.
	/// </summary>
	public const int MENU_PARTS_GROUP_NUM			= (32*12);			// メニュー画面用のパーツグループの数
	public const int MENU_PARTS_MOVEINFO_NUM		= (32*6);			// メニュー
#endregion

	#region 2013/07/08 SmartPhone移植
	public const float HEAL_DRAW_PUTW = 42.0f;					// 1つの回復エフェクト分のユーザー用の幅
	public const float HEAL_EFF_W = 24.0f;						// 1つの回復エフェクトの幅
	#endregion


#region 2013/06/01 SmartPhone移植
	// メニューパーツ管理マネージャの宣言
	private static CMenuPartsGroupManager MenuPartsMan = new CMenuPartsGroupManager();
	public static CMenuPartsGroupManager GetMenuPartsMan()
	{
		return MenuPartsMan;
	}
#endregion

#region【2013/06/01】追加（移植Mark）

	public const int MSTS_ERR_NUM = 3;	// エラー位置表示用のタッチサークル数
	//-------------------------------------
	///	影関
	//=====================================
	public static float DEF_MPARTSGRP_SDHADOW_OFS_XY	= 3.0f;				// 影の位置のずれ
	public static float DEF_MPARTSGRP_SHADOW_RATE		= 0.6f;				// ドロップシャドウで使用する濃さ

	public const bool _isdraw_check_flag			= false;							// この定数によって、描画が死んでいる場所を締める

	public static void MenuDataInit()
	{
		// Returns at once and performs no initialization.
		return;
	}

	//----------------------------------------------------------------------------
	/**
	 *	MPARTS_PRIM_GROUPの定義の値をコピーする
	 *	
	 *	@param	MPARTS_PRIM_GROUP_DEF const&	src		コピー元
	 *	@param	MPARTS_PRIM_GROUP& dst		コピー先
	 */
	//-----------------------------------------------------------------------------
	public static void CopyMPartsDefData( MPARTS_PRIM_GROUP_DEF src, MPARTS_PRIM_GROUP dst )
	{
		// A null source or destination leaves dst unchanged.
		if( src == null || dst == null )
			return;

		
		dst.name_id				= src.name_id;
		dst.parent_name_id		= src.parent_name_id;

		// The copy starts unlinked; only the parent's id is carried over, in parent_name_id.
		dst.lpParentGroup		= null;
		dst.lpBrotherGroup		= null;
		dst.lpChildGroup		= null;
		
		dst.x = src.x;
		dst.y = src.y;
		
		dst.m_g_attr			= src.m_g_attr;

		dst.m_prim_type			= src.m_prim_type;

		// Assigns the reference, so source and destination share one primitive table.
		dst.prim_address		= src.prim_address;

		// プリミィブがない場合は消しておかないと、
		// 登録の時にバグる
		if( src.prim_address == null && dst.m_prim_type != eMPRIMTYPE_.NONE )
			dst.m_prim_type = eMPRIMTYPE_.NONE;
		
		//-------------------------------------------------
		// 描画に関するデータ（ちょっと処理重い気がする）
		if( dst.m_prim_type == eMPRIMTYPE_.FONT ){
			// フォントプリミティブのインデックスのカウントをとる
			MPARTS_FONT_PRIM[]	pPrim = (MPARTS_FONT_PRIM[])src.prim_address;
			
			// 終端コードが来ればするーする
			int count = 0;
			
			// Walks entries until it reaches a null slot or one whose x is PARTS_TABLE_TERMINATE.
			// For example, three entries followed by a terminator leave count at 3.
			while( true ){
				if( pPrim[count] == null ||
				    pPrim[count].x == PARTS_TABLE_TERMINATE ){
					break;
				}
				count++;
			}
		}
		else if( dst.m_prim_type == eMPRIMTYPE_.FONT2 ){
		}

		dst.m_pMoveInfo			= null;
		
		// パレットは初期化後、アルファを設定する
		dst.m_pallet.Init();
		dst.m_pallet.SetAlpha( src.alpha );

		// OR adds the visible bit while keeping any attribute bits that came from src.
		dst.m_g_attr |= MPRTS_GRP_ATTR_VIS;
	}
}
#endregion
