/*
 * Constants for village NPC loading, plus a fixed table of 32 built-model slots keyed by
 * unique_id, where a negative id marks a free slot. InitVillageModelInfo must run before the other
 * methods: it allocates the table once and clears every slot. SearchVillageModelSpace finds a free
 * slot and SearchVillageModelInfo finds the slot holding an id. DeleteVillageModelInfo deletes
 * that slot's character and frees the slot.
 */
using UnityEngine;
using System;
using Random = System.Random;
using System.Collections;	// Queueを使う




public static class vill_manager
{
	// アンロードチェックフレーム数
	public const int VILLAGER_LOADCHECK_FRMCNT	= 30;
	// ３Ｄモデルのサイズ
	public const int VILLAGER_POLYHIGH_SIZE		= 34560;	// 高ポリ（画面に近い距離に表示する為のモデルのサイズ）
	public const int VILLAGER_POLYLOW_SIZE		= 21120;	// 低ポリ（画面から遠くに表示する為のモデルのサイズ）
	public const int VILLAGER_LOAD_WAITCHECK	= 5;

	/// <summary>
	/// 村人の属性定義
	/// </summary>
	public const int NPC_ATTRIB_PARTYENABLE		= 0x0001;	//  パーティに配置される可能性
	public const int NPC_ATTRIB_MAINC			= 0x0002;	// 主人公orいとこの強制モデル装備

	/// <summary>
	/// 描画情報関係
	/// </summary>
	public const int DRAWNPC_MIRROR				= 0x1;		// 描画する座標を反転させる
	public const int NPCSCRIPT_PAUSE			= 1;

	public const int VILLAGE_TOP_ID				= 64;
	public const int VILLAGE_NPC_NUM			= 32;
	public const int VILLAGE_NPC_STACK			= 32;

	public const int VILGER_BIT_RESETFADE		= (1 << 0);

	private const int VILLAGE_BUILD_MODELINFO_NUM	= 32;
	private static VILLAGE_BUILD_MODELINFO[] village_build_modelinfo = null;

	public static void InitVillageModelInfo()
	{
		if (village_build_modelinfo == null)
		{
			// The table is allocated only on the first call; later calls reuse it and just clear
			// it.
			village_build_modelinfo	= mg_memory.NEW_TABLE<VILLAGE_BUILD_MODELINFO>(null, VILLAGE_BUILD_MODELINFO_NUM);
		}

		for (int i = 0; i < VILLAGE_BUILD_MODELINFO_NUM; i++) {
			VILLAGE_BUILD_MODELINFO buildinfo = village_build_modelinfo[i];
			buildinfo.m_chara	= null;
			buildinfo.scene_id = -1;
			buildinfo.unique_id = -1;
		}
	}

	public static VILLAGE_BUILD_MODELINFO SearchVillageModelInfo(int unique_id)
	{
		for (int i = 0; i < VILLAGE_BUILD_MODELINFO_NUM; i++) {
			VILLAGE_BUILD_MODELINFO buildinfo = village_build_modelinfo[i];
			// Returns the first match, so a negative id matches a free slot.
			if (buildinfo.unique_id == unique_id) {
				return buildinfo;
			}
		}

		return null;
	}

	public static VILLAGE_BUILD_MODELINFO SearchVillageModelSpace()
	{
		for (int i = 0; i < VILLAGE_BUILD_MODELINFO_NUM; i++) {
			VILLAGE_BUILD_MODELINFO buildinfo = village_build_modelinfo[i];
			// Any negative unique_id counts as free, not only -1.
			if (buildinfo.unique_id < 0) {
				return buildinfo;
			}
		}

		return null;
	}

	public static void DeleteVillageModelInfo(int unique_id)
	{
		VILLAGE_BUILD_MODELINFO info = SearchVillageModelInfo(unique_id);
		if (info) {
			// The character is deleted before the slot is cleared. Afterwards
			// SearchVillageModelSpace can hand the slot out again.
			info.m_chara.DeleteChara();
			info.m_chara = null;

			info.scene_id = -1;
			info.unique_id = -1;
		}
	}
};
