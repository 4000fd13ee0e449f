/*
 * Holds plain data for a village transition and for an NPC talk-range candidate, which sorts by
 * delegating CompareTo to npcload.cmpTALK_ENABLE_NPC.
 */
using System;
using UnityEngine;

public class VILL_DISP_INFO : CppClass
{
	public int		id;				// 村ID
	public int		time;			// 遷移時間
	public int		skip_flag;		// 遷移時強制スキップ
	public int		check_mode;		// ムービーで判断が必要なもの(必要ない時はVILLAGE_CHECK_NONE)
	public bool		time_check_off;	// ムービーで判断で制限時間でも遷移しない場合trueにセットする
	public bool		replace;
};

/// <summary>
/// CompareTo casts its argument directly, so only other TALK_ENABLE_NPC objects may be compared.
/// </summary>
public class TALK_ENABLE_NPC : CppClass, IComparable
{
	public int npc_id;
	public float width; // 矩形幅
	public float dist; // 円柱長さ
	public float inner; // 他のNPCまでの最小距離
	public int counter; // NPC会話可能判定内にいるフレーを数える
	public sceVu0FVECTOR m_pos;

	// 優先順位を決めるソートの際に使用する
	public int CompareTo( object obj )
	{
		// NPC会話判定優先順ソート メソッド
		return npcload.cmpTALK_ENABLE_NPC( this, ( TALK_ENABLE_NPC )obj );
	}
};
