//-----------------------------------------------------------------------------    
//
//  simul_main単位で使用される固有の条件などを定義します
//
//-----------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Static home for the player-side snapshot that CBattleConditionManager pushes and pops: an 8-slot
/// table, the count of valid slots and a pushed flag, next to the single manager instance
/// btlConditionMan.
/// </summary>
public static class dq_battle_cond
{
	//-------------------------------
	// クラス内 定数
	//-------------------------------
	public const int mc_PushedCharaInfoMax = 8;

	//-------------------------------
	// システム変数
	//-------------------------------
	static public BTL_CHARA_INFO [] m_PushedCharaInfo = mg_memory.NEW_TABLE< BTL_CHARA_INFO >( null, mc_PushedCharaInfoMax );
	static public int m_PushedCharaInfoNum = 0;
	/// <summary>
	/// Set by PushPlayerSideStatus and cleared by PopPlayerSideStatus and by the manager's
	/// Initialize.
	/// </summary>
	static public bool m_IsPushedCharaInfo = false;

	/// <summary>
	/// バトル・コンディション・マネージャー
	/// </summary>
	static public CBattleConditionManager btlConditionMan = new CBattleConditionManager();

	//-------------------------------
	// システム関数
	//-------------------------------

	/// <summary>
	///  現在のバトルの回数を返す
	/// </summary>
	/// <returns></returns>
	public static int GetCurrentBattleRound()
	{
		return ( dq_battle.monsterAI.getRoundCount() + 1 );	// getRoundCount()は０から始まるので１加算
	}
}
