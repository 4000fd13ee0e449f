/*
 * Serializable record holding an item number to make and two three-element arrays of recipe
 * values, with Initialize zeroing every field and CopyTo copying all values into another instance.
 */
using System.Collections.Generic;

/// ==================================================================================================================================
///	<summary>
///	錬金情報
///	</summary>
/// ==================================================================================================================================
[System.Serializable]
public class RENKIN_MAKINF
{
	/// ----------------------------------------------
	/// フィールド
	/// ----------------------------------------------
	public	int			item_no;				//作るアイテム番号
	/// <summary>
	/// Both arrays start with three elements.
	/// </summary>
	public	int[]		recipe_item_no	= new int[3];	//レシピ該当アイテム番号
	public	int[]		recipe_item_who	= new int[3];	//レシピ該当アイテム番号

	/// ----------------------------------------------
	/// 初期化
	/// ----------------------------------------------
	public	void	Initialize()
	{
		item_no = 0;
		Conversion.ZeroClear( recipe_item_no );
		Conversion.ZeroClear( recipe_item_who );
	}

	/// ----------------------------------------------
	// コピー
	/// ----------------------------------------------
	public	void	CopyTo( RENKIN_MAKINF other )
	{
		other.item_no	= this.item_no;
		// Array.CopyTo writes into the other instance's existing arrays instead of sharing these,
		// so each instance keeps its own arrays; the target arrays must be at least as long as
		// these.
		this.recipe_item_no.CopyTo( other.recipe_item_no, 0 );
		this.recipe_item_who.CopyTo( other.recipe_item_who, 0 );
	}
}

// end of file
