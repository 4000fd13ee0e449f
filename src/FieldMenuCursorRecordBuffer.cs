/*
 * Keeps one shared set of cursor-record arrays for the field menu: one array per menu family, each
 * indexed by the matching enum below. The first instance constructed becomes the static instance
 * that Get returns, and Dispose clears it so that another instance can register. The arrays stay
 * null until CreateBuffer builds them through GUIUtility.DimCreate, and DestroyBuffer sets them
 * back to null, so every getter needs CreateBuffer to have run first. The getters do no bounds
 * checks of their own.
 */
using UnityEngine;

public class FieldMenuCursorRecordBuffer {

	/// <summary>
	/// Values run from 0 to 45, and NUM is 46, the length of cursorDataBuffer. The equipment slots
	/// take five consecutive values per party member: P1 uses 23..27, and P4 uses 38..42.
	/// </summary>
	public enum CursorData : int{
		ActionCmd,
		ToolP1,
		ToolP2,
		ToolP3,
		ToolP4,
		MagicP1,
		MagicP2,
		MagicP3,
		MagicP4,
		MagicLura,
		ChangeTacticsP1,
		ChangeTacticsP2,
		ChangeTacticsP3,
		ChangeTacticsP4,
		ChangeTacticsALL,
		SkillDivideUpP1,
		SkillDivideUpP2,
		SkillDivideUpP3,
		SkillDivideUpP4,
		EquipmentTopP1,
		EquipmentTopP2,
		EquipmentTopP3,
		EquipmentTopP4,
		EquipmentP1WEAPON,
		EquipmentP1DRESS,
		EquipmentP1SHIELD,
		EquipmentP1HAT,
		EquipmentP1ACCES,
		EquipmentP2WEAPON,
		EquipmentP2DRESS,
		EquipmentP2SHIELD,
		EquipmentP2HAT,
		EquipmentP2ACCES,
		EquipmentP3WEAPON,
		EquipmentP3DRESS,
		EquipmentP3SHIELD,
		EquipmentP3HAT,
		EquipmentP3ACCES,
		EquipmentP4WEAPON,
		EquipmentP4DRESS,
		EquipmentP4SHIELD,
		EquipmentP4HAT,
		EquipmentP4ACCES,
		EquipActionCmd,
		RecordOfBattleHabitat,
		RecordOfBattleLineage,
		
		
		NUM,
	}

	public enum TabedCursorData : int{
		/// <summary>
		/// Because NUM is 0, tabedCursorDataBuffer is created with length 0, and
		/// GetTabedCursorRecordData has no index in range.
		/// </summary>
		NUM = 0,
	}

	public enum ToolPartyBagTabedCursorData : int{
		FreeAlchemyBag = 0,
		
		NUM = 1
	}

	/// <summary>
	/// The create entries take 0..8, and AlchemyRecipeCreateNum is 9. The note entries restart at 9
	/// and run to 16, so AllNum is 17 and one array covers both groups.
	/// </summary>
	public enum RecipeNoteCursorData : int
	{
		AlchemyRecipeCreateAll = 0,
		AlchemyRecipeCreateUnfinished,
		AlchemyRecipeCreateWeapon,
		AlchemyRecipeCreateArmor,
		AlchemyRecipeCreateShield,
		AlchemyRecipeCreateHelm,
		AlchemyRecipeCreateAccessory,
		AlchemyRecipeCreateItem,
		AlchemyFreeCreate,
		
		AlchemyRecipeCreateNum,
		
		AlchemyRecipeNoteAll = AlchemyRecipeCreateNum,
		AlchemyRecipeNoteUnfinished,
		AlchemyRecipeNoteWeapon,
		AlchemyRecipeNoteArmor,
		AlchemyRecipeNoteShield,
		AlchemyRecipeNoteHelm,
		AlchemyRecipeNoteAccessory,
		AlchemyRecipeNoteItem,
		
		AllNum,
	}
	
	public enum RecordOfBattleItemListCursorData : int
	{
		ItemListAll = 0,
		ItemListUnfinished,
		ItemListWeapon,
		ItemListArmor,
		ItemListShield,
		ItemListHelm,
		ItemListAccessory,
		ItemListItem,
		
		AllNum,
	}

	/// <summary>
	/// Slime shares 0 with LineageHead, so the lineage entries take 0..13. The habitat entries run
	/// from HabitatHead (14) to AlterOfHeaven (56). MonsterListAll is 57, and AllNum is 58, which
	/// sizes the array.
	/// </summary>
	public enum RecordOfBattleMonsterListCursorData : int
	{
		MonsterListLineageHead = 0,
		MonsterListSlime = 0,
		MonsterListDragon,
		MonsterListBird,
		MonsterListMaterial,
		MonsterListZombie,
		MonsterListElemental,
		MonsterLisAquatic,
		MonsterListBeast,
		MonsterListBug,
		MonsterListPlant,
		MonsterListMachine,
		MonsterListDemon,
		MonsterListHumanoid,
		MonsterListQuestion,
		
		MonsterListHabitatHead = MonsterListQuestion + 1,
		MonsterListTorapetta = MonsterListHabitatHead,
		MonsterListWaterfallCave,
		MonsterListRizasu,
		MonsterListRizasuTower,
		MonsterListMaella,
		MonsterListOldMonastery,
		MonsterListAscantha,
		MonsterListWishersPeak,
		MonsterListBeneathAscantha,
		MonsterListParumido,
		MonsterListSwordmanCave,
		MonsterListTrodain,
		MonsterListTrodainCastle,
		MonsterListBerugarakku,
		MonsterListWestSazanBiku,
		MonsterListEastSazanBiku,
		MonsterListRoyalHuntingGround,
		MonsterListDesert,
		MonsterListDragonGraveyard,
		MonsterListRiburuachi,
		MonsterListRydonsTower,
		MonsterListBlizzardPeaks,
		MonsterListHerbCave,
		MonsterListNorthwestIsle,
		MonsterListDarkRuins,
		MonsterListHolyIsleGorudo,
		MonsterListSavella,
		MonsterListWestParumido,
		MonsterListMoleLand,
		MonsterListMoleHole,
		MonsterListIsolatedPlateau,
		MonsterListGodbirdsEyrie,
		MonsterListUntroddenGroves,
		MonsterListUnnamedIsles,
		MonsterListOcean,
		MonsterListCaveOfPirate,
		MonsterListDarkWorld,
		MonsterListDarkGodbirdsEyrie,
		MonsterListPlaceOfPersonWithWings,
		MonsterListLabyrinthOfTroll,
		MonsterListDarkMagicCastleCity,
		MonsterListWayOfDragon,
		MonsterListAlterOfHeaven,

		MonsterListAllHead,
		MonsterListAll = MonsterListAllHead,

		AllNum,
	}

	private CursorRecordData[] cursorDataBuffer = null;
	private TabedCursorRecordData[] tabedCursorDataBuffer = null;
	private ToolPartyBagTabedCursorRecordData[] toolPartyBagTabedCursorDataBuffer = null;
	private RecipeNoteCursorRecordData[] recipeNoteCursorRecordDataBuffer = null;
	private RecordOfBattleItemListCursorRecordData[] recordOfBattleItemListCursorRecordDataBuffer = null;
	private RecordOfBattleMonsterListCursorRecordData[] recordOfBattleMonsterListCursorRecordDataBuffer = null;

	/// <summary>
	/// Set by the first constructor call only. Later instances still hold their own buffers but are
	/// never returned by Get.
	/// </summary>
	private static FieldMenuCursorRecordBuffer instance = null;

	public FieldMenuCursorRecordBuffer() {
		if( instance == null )
		{
			instance = this;
		}
		else
		{
			Debug.LogWarning("FieldMenuCursorRecordBuffer is Exist.");
		}
	}
	
	/// <summary>
	/// Clears the static reference whichever instance calls it, even one that never registered. The
	/// buffers are left as they are.
	/// </summary>
	public void Dispose()
	{
		instance = null;
	}
	
	public static FieldMenuCursorRecordBuffer Get()
	{
		return instance;
	}

	/// <summary>
	/// Each block checks its array for null first, so calling this before CreateBuffer, or twice in
	/// a row, does nothing more. Slots are cleared before the array reference is dropped.
	/// </summary>
	public void DestroyBuffer()
	{
		if( cursorDataBuffer != null )
		{
			for( int i=0; i<cursorDataBuffer.Length; i++ )
			{
				cursorDataBuffer[i] = null;
			}
			cursorDataBuffer = null;
		}
		
		if( tabedCursorDataBuffer != null )
		{
			for( int i=0; i<tabedCursorDataBuffer.Length; i++ )
			{
				tabedCursorDataBuffer[i] = null;
			}
			tabedCursorDataBuffer = null;
		}
		
		if( toolPartyBagTabedCursorDataBuffer != null )
		{
			for( int i=0; i<toolPartyBagTabedCursorDataBuffer.Length; i++ )
			{
				toolPartyBagTabedCursorDataBuffer[i] = null;
			}
			toolPartyBagTabedCursorDataBuffer = null;
		}

		if( recipeNoteCursorRecordDataBuffer != null )
		{
			for( int i=0; i<recipeNoteCursorRecordDataBuffer.Length; i++ )
			{
				recipeNoteCursorRecordDataBuffer[i] = null;
			}
			recipeNoteCursorRecordDataBuffer = null;
		}
		
		if( recordOfBattleItemListCursorRecordDataBuffer != null )
		{
			for( int i=0; i<recordOfBattleItemListCursorRecordDataBuffer.Length; i++ )
			{
				recordOfBattleItemListCursorRecordDataBuffer[i] = null;
			}
			recordOfBattleItemListCursorRecordDataBuffer = null;
		}
		
		if( recordOfBattleMonsterListCursorRecordDataBuffer != null )
		{
			for( int i=0; i<recordOfBattleMonsterListCursorRecordDataBuffer.Length; i++ )
			{
				recordOfBattleMonsterListCursorRecordDataBuffer[i] = null;
			}
			recordOfBattleMonsterListCursorRecordDataBuffer = null;
		}
		
	}
	
	/// <summary>
	/// Replaces all six arrays on every call, which discards earlier records even if DestroyBuffer
	/// was not called.
	/// </summary>
	public void CreateBuffer()
	{
		cursorDataBuffer = GUIUtility.DimCreate<CursorRecordData>((int)CursorData.NUM);
		tabedCursorDataBuffer = GUIUtility.DimCreate<TabedCursorRecordData>((int)TabedCursorData.NUM);
		// Sized as TabedCursorData.NUM + 1, that is 0 + 1 = 1, the same as
		// ToolPartyBagTabedCursorData.NUM, so only index 0 (FreeAlchemyBag) is valid.
		toolPartyBagTabedCursorDataBuffer = GUIUtility.DimCreate<ToolPartyBagTabedCursorRecordData>((int)TabedCursorData.NUM + 1);
		recipeNoteCursorRecordDataBuffer = GUIUtility.DimCreate<RecipeNoteCursorRecordData>((int)RecipeNoteCursorData.AllNum);
		// Sized by RecipeNoteCursorData.AllNum, which is 17, so all eight
		// RecordOfBattleItemListCursorData indexes (0..7) fit.
		recordOfBattleItemListCursorRecordDataBuffer = GUIUtility.DimCreate<RecordOfBattleItemListCursorRecordData>((int)RecipeNoteCursorData.AllNum);
		recordOfBattleMonsterListCursorRecordDataBuffer = GUIUtility.DimCreate<RecordOfBattleMonsterListCursorRecordData>((int)RecordOfBattleMonsterListCursorData.AllNum);
	}

	/// <summary>
	/// Throws NullReferenceException while the buffers are null and IndexOutOfRangeException for an
	/// index past the array length. The five getters below behave the same way.
	/// </summary>
	public CursorRecordData GetCursorRecordData(int index)
	{
		return cursorDataBuffer[index];
	}
	
	public TabedCursorRecordData GetTabedCursorRecordData(int index)
	{
		return tabedCursorDataBuffer[index];
	}
	
	public ToolPartyBagTabedCursorRecordData GetToolPartyBagTabedCursorRecordData(int index)
	{
		return toolPartyBagTabedCursorDataBuffer[index];
	}
	
	public RecipeNoteCursorRecordData GetRecipeNoteCursorRecordData(int index)
	{
		return recipeNoteCursorRecordDataBuffer[index];
	}
	
	public RecordOfBattleItemListCursorRecordData GetRecordOfBattleItemListCursorRecordData(int index)
	{
		return recordOfBattleItemListCursorRecordDataBuffer[index];
	}
	
	public RecordOfBattleMonsterListCursorRecordData GetRecordOfBattleMonsterListCursorRecordData(int index)
	{
		return recordOfBattleMonsterListCursorRecordDataBuffer[index];
	}
	
}
