/// <summary>
/// 村人NPCロードのメモリスタック情報です
/// </summary>
public class VILLAGE_MEM_DATA : CppClass
{
	// memstackで何を取ったのか( VILGER_MEMTYPE_ ... )
	public sbyte stack_type	= 0;
	public bool not_used;
	// 読み込んでいるキャラクターのID（キャラロード時に NPC_UNIQUE_ID_NONE に設定しておく
	public short chara_id;

	// ロード先のスタック
	public mgCStack stack = new mgCStack();
}
