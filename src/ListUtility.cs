/*
 * Each Apply method follows the same path: it counts or collects the source entries, turns the
 * count into a page total with GetNeedPage, creates a ListPageData with a factory for one row, and
 * hands that data to a page setter that fills each row through a getter delegate. Each setter is
 * given its source array before SetListPageData runs, because the getter passed with it reads from
 * that array. The lists tied to a character return null when charIndex is not a player index. The
 * nested enums choose which magic or skill category is fetched.
 */
using System;
using UnityEngine;

public class ListUtility
{

	/// <summary>
	/// ページ数を計算して返す
	/// </summary>
	/// <param name="totalDataCount">総データ数</param>
	/// <param name="numPerPage">一ページに表示する数</param>
	private int GetNeedPage( int totalDataCount, int numPerPage )
	{
		// Ceiling division: 13 entries at 6 per page gives 2 + 1 = 3 pages, 12 entries gives
		// exactly 2, and 0 entries gives 0 pages. A numPerPage of 0 throws DivideByZeroException.
		int page = totalDataCount / numPerPage + (( totalDataCount % numPerPage == 0 ) ? 0 : 1 );

		return	page;
	}

	// アイテムリスト
	public ListPageData ApplyItemList( int charIndex, int numPerPage )
	{
		int dataNum = 0;
		
		// The buffer is fixed at 12 entries here, while the count returned below is paged by
		// numPerPage.
		PICKUP_ITEMINFO[] itemArray = ItemUtility.DimCreate<PICKUP_ITEMINFO>( 12 );

		// ユーザーINFOセーブ領域からバッグの情報を取得
		dataNum = ItemUtility.GetUserItemDataForPass( ref itemArray, charIndex, numPerPage );

		int page = GetNeedPage( dataNum, numPerPage );

		ListPageData data = ListPageData.Create( page, numPerPage, ListItemOne.Create );

		ToolItemListPage setter = new ToolItemListPage();
		setter.SetUserItemList( charIndex, itemArray );
		// dataNum tells the setter how many rows hold real data; rows past it on the last page are
		// filled as empty.
		setter.SetListPageData( data, setter.GetPickUpItemData, dataNum );

		return data;

	}

	// アイテムリスト(パス用)
	public ListPageData ApplyItemListForPass( int charIndex, int numPerPage )
	{
		int dataNum = 0;
		
		PICKUP_ITEMINFO[] itemArray = ItemUtility.DimCreate<PICKUP_ITEMINFO>( numPerPage );

		// ユーザーINFOセーブ領域からバッグの情報を取得
		dataNum = ItemUtility.GetUserItemDataForPass( ref itemArray, charIndex, numPerPage );

		int page = GetNeedPage( dataNum, numPerPage );

		ListPageData data = ListPageData.Create( page, numPerPage, LisItemForPassOne.Create );

		ItemForPassListPage setter = new ItemForPassListPage();
		setter.SetUserItemList( charIndex, itemArray );
		setter.SetListPageData( data, setter.GetPickUpItemData, dataNum );

		return data;

	}

	// 預けられアイテムリスト(パス用) ※キャラにアイテムを渡すのではなく、預けられたアイテムを確認して取得する
	public ListPageData ApplyPartyBagForPass( int numPerPage )
	{
		int dataNum = 0;
		
		dataNum = 1;	// PS2ではユーザーINFOセーブ領域が１つしか取れなかったため。

		int page = GetNeedPage( dataNum, numPerPage );

		ListPageData data = ListPageData.Create( page, numPerPage, LisItemForPassOne.Create );

		ItemForPassToBagListPage setter = new ItemForPassToBagListPage();
		// No getter delegate is passed; with dataNum fixed at 1, GetNeedPage gives exactly one
		// page holding one row for any numPerPage of 1 or more.
		setter.SetListPageData( data, null, dataNum );

		return data;

	}

	// 預けられアイテムリスト
	public ListPageData ApplyItemListForBag(PARTYBAG_USER_ITEM_DATA[]  shiborikomiDat, int numPerPage, ITEMTYPE[] narrowDownType)
	{
		int dataNum = 0;

		// narrowDownType must hold at least one element; ITEMTYPE_NONE in its first slot means no
		// filter, so null is passed instead of the type list.
		if(narrowDownType[0] != ITEMTYPE.ITEMTYPE_NONE)
		{
			// The returned count drives paging, and shiborikomiDat is then read row by row by the
			// setter's getter.
			dataNum = ItemUtility.HUKURO_SHIBORIKOMI_EXE(shiborikomiDat, narrowDownType);
		}
		else
		{
			dataNum = ItemUtility.HUKURO_SHIBORIKOMI_EXE(shiborikomiDat, null);
		}

		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListPartyBagItemOne.Create );

		PartyBagListPage setter = new PartyBagListPage();
		setter.SetNarrowDownItemData(shiborikomiDat);
		setter.SetListPageData( data, setter.GetPartyBagNarrowDownItemData, dataNum );

		return data;

	}

	// 作戦リスト
	public ListPageData ApplyBattleTacticsList( int numPerPage )
	{
		// One row per PLAYER_AI_TYPE value.
		int dataNum = Enum.GetValues(typeof(PLAYER_AI_TYPE)).Length;

		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListDataOne.Create );

		BattleTacticsListPage setter = new BattleTacticsListPage();
		setter.SetListPageData( data, setter.GetAITypeListData, dataNum );
		
		return data;
		
	}
	
	// 作戦リスト(戦闘時限定) ※なしは含まない
	public ListPageData ApplyBattleTacticsListForBattle( int numPerPage )
	{
		// Uses the same setter and getter as ApplyBattleTacticsList; only the row count is one
		// smaller, so the setter pages one entry fewer.
		int dataNum = Enum.GetValues(typeof(PLAYER_AI_TYPE)).Length - 1;
		
		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListDataOne.Create );
		
		BattleTacticsListPage setter = new BattleTacticsListPage();
		setter.SetListPageData( data, setter.GetAITypeListData, dataNum );

		return data;
		
	}

	// 魔法・呪文リスト
	public ListPageData ApplyMagicSpellList( MagicListType sortType, int charIndex, int numPerPage )
	{
		if( GUIUtility.IsPlayerIndex( charIndex ) == false )
		{
			return null;
		}

		int dataNum = 0;

		// Starts as an empty array so that a sortType matching no case gives dataNum 0 and zero
		// pages instead of failing on list.Length.
		ACTION_LIST_E[] list = new ACTION_LIST_E[0];

		switch( sortType )
		{
		case MagicListType.Default:
			// 魔法・呪文リスト取得(カテゴリ関係なく)
			list = GUIUtility.GetUsableMagicList( charIndex, ACTION_RADIUS.ALL );
			break;
		case MagicListType.Field:
			// 魔法・呪文リスト取得(フィールド魔法限定)
			list = GUIUtility.GetUsableMagicList( charIndex, ACTION_RADIUS.FIELD );
			break;
		case MagicListType.Battle:
			// 魔法・呪文リスト取得(戦闘魔法限定)
			list = GUIUtility.GetUsableMagicList( charIndex, ACTION_RADIUS.BATTLE );
			break;
		}

		dataNum = list.Length;

		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListMagicSpellOne.Create );

		MagicSpellNoTouchEmptyListPage setter = new MagicSpellNoTouchEmptyListPage();
		setter.SetPlayerMagicList( charIndex, list );
		setter.SetListPageData( data, setter.GetPlayerMagicListData, dataNum );

		return data;

	}

	// ものまね・特技リスト
	public ListPageData ApplySkillList( SkillListType sortType, int charIndex, int numPerPage )
	{
		if( GUIUtility.IsPlayerIndex( charIndex ) == false )
		{
			return null;
		}

		int dataNum = 0;
		
		ACTION_LIST_E[] list = new ACTION_LIST_E[0];
		
		switch( sortType )
		{
		case SkillListType.Default:
			// ものまね・特技リスト取得(カテゴリ関係なく)
			list = GUIUtility.GetUsableSkillList( charIndex, ACTION_RADIUS.ALL );
			break;
		case SkillListType.Field:
			// ものまね・特技リスト取得(フィールド技限定)
			list = GUIUtility.GetUsableSkillList( charIndex, ACTION_RADIUS.FIELD );
			break;
		case SkillListType.Battle:
			// ものまね・特技リスト取得(戦闘技限定)
			list = GUIUtility.GetUsableSkillList( charIndex, ACTION_RADIUS.BATTLE );
			break;
		}
		
		dataNum = list.Length;
		
		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListAbilityOne.Create );
		
		AbilityListPage setter = new AbilityListPage();
		setter.SetPlayerAbilityList( charIndex, list );
		setter.SetListPageData( data, setter.GetPlayerAbilityListData, dataNum );
		
		return data;

	}

	// ルラムーン行き先リスト
	public ListPageData ApplyRulaDestinationList( int numPerPage )
	{
		int dataNum = 0;

		// The returned destination count only sizes the list; the setter fetches each destination
		// through its own getter.
		dataNum = MagicSpellUtility.CheckRulaDestination( 258, 0 );

		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListRulaDestinationOne.Create );

		RulaDestinationListPage setter = new RulaDestinationListPage();
		setter.SetListPageData( data, setter.GetRulaDestinationData, dataNum );

		return data;

	}

	// 装備画面リスト
	public ListPageData ApplyCharacterEquipmentList( int charIndex )
	{
		if( GUIUtility.IsPlayerIndex( charIndex ) == false )
		{
			return null;
		}

		int dataNum = 0;

		// One slot per equipment position; the loop index is passed as the slot number to
		// GetNowEquipNo.
		PICKUP_ITEMINFO[] itemArray = ItemUtility.DimCreate<PICKUP_ITEMINFO>( 5 );

		// ユーザーINFOセーブ領域からキャラの装備アイテム情報を取得
		int nPartyOrder = dq_main.SaveData.UserData.GetPartyOrder( charIndex );
		CUserData nUserData = dq_main.SaveData.UserData;
		for( int i = 0; i < 5; ++i )
		{
			itemArray[i].Init();
			int id = nUserData.GetNowEquipNo( nPartyOrder, i );
			itemArray[i].item_no = (short)id;
			// Empty slots keep their Init values but still take a row, which is why dataNum is
			// always 5.
			if( itemArray[i].item_no > 0 )
			{
				itemArray[i].equip = 1;			// 装備している情報をセット
				itemArray[i].num = 1;			// 装備しているのでひとつ
			}
		}

		dataNum = itemArray.Length;				// 装備数５固定


		int numPerPage = itemArray.Length;		// 1ページ辺り装備数５に固定
		// GetNeedPage(5, 5) is 1, so the equipment list is always one page of five rows.
		int page = GetNeedPage( 5, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListItemOne.Create );

		CharacterEquipmentList setter = new CharacterEquipmentList();
		setter.SetUserItemList( charIndex, itemArray );
		setter.SetListPageData( data, setter.GetPickUpItemData, dataNum );

		return data;
	}

	// 装備画面可能な装備品リスト
	public ListPageData ApplyCharacterEquipableItemList( int charIndex, int itemtype )
	{
		if( GUIUtility.IsPlayerIndex( charIndex ) == false )
		{
			return null;
		}

		// The list and its count come from fldcmd_item's static fields, so they must be filled
		// before this call; at 6 rows per page, 7 entries give 2 pages.
		PICKUP_ITEMINFO[] itemArray = fldcmd_item.g_PickUpList;
		int dataNum = fldcmd_item.g_PickUpListNum;

		int numPerPage = 6;
		int page = GetNeedPage( dataNum, numPerPage );
		ListPageData data = ListPageData.Create( page, numPerPage, ListItemOne.Create );

		CharacterEquipableItemNoTouchEmptyListPage setter = new CharacterEquipableItemNoTouchEmptyListPage();
		setter.SetUserItemList( charIndex, itemArray );
		setter.SetListPageData( data, setter.GetPickUpItemData, dataNum );

		return data;

	}

	public enum SortType
	{
		NoSort,
		OneBlankSort,
	}
	
	public enum CursorPosType
	{
		Top,
		Blank,
		Bottom,
		ValidTop,
		ValidBottom,
	}

	/// <summary>
	/// Each value is mapped to an ACTION_RADIUS filter in ApplyMagicSpellList, and SkillListType is
	/// mapped the same way in ApplySkillList.
	/// </summary>
	public enum MagicListType
	{
		Default,
		Field,
		Battle,
	}
	public enum SkillListType
	{
		Default,
		Field,
		Battle,
	}
}
