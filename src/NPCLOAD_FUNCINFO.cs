/*
 * Per-load execution state for NPC loading: permission and pause flags, a load option, stack ids,
 * a distance-check counter and a load stack. The constructor leaves every field except LoadStack
 * at its default.
 */
using UnityEngine;

public class NPCLOAD_FUNCINFO : CppClass
{
	/*
	 * 実行処理情報
	 */
	public bool		exeflag;			// 実行を許可するか
	public bool		nowload;			// ロード中か
	public sbyte	exe_option;			// ロード時のオプション指定
	public bool		pauseflag;			// デバッグモードで停止するか
	public bool		script_pause;			// スクリプトによる一時停止になるか
	public int		fix_stack_id;
	public int		build_stack_id;
	public int		dist_check_cnt;
	public mgCStack	LoadStack = new mgCStack();


	public NPCLOAD_FUNCINFO()
	{

	}
}
