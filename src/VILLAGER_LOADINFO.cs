/*
 * Per-map settings for village NPC loading. Initialize sets the defaults: no map (-1), three
 * parallel loads, eight models kept, near_disp_num of -1, and the check count and draw size taken
 * from vill_manager. It also calls SetBuffer(null, 0) on both stacks.
 */
using UnityEngine;

/// <summary>
/// 村人NPCロード情報を格納した構造体
/// </summary>
public class VILLAGER_LOADINFO : CppClass
{
	// 現在アクティブなＭＡＰ（村人NPCの位置情報を参照しましょう）番号
	public int map_no;
	public string map_name;

	public int check_dist_count;
	// 並列にＬＯＡＤ出来る村人モデルの最大数
	public int load_file_num;
	// メモリ上に保持する村人モデルの最大数
	public int near_num;
	// 通常描画処理される村人モデルの最大数
	public int near_disp_num;
	public int high_model_size;


	public mgCStack basestack		= new mgCStack();
	public mgCStack loadstack		= new mgCStack();
	public VILLAGER_LOADINFO()
	{
		Initialize();
	}

	public void Initialize()
	{
		map_no	= -1;
		map_name	= null;

		// 毎フレーム全員の距離チェックを行わず、分散してＳＰの負荷を下げる
		check_dist_count	= vill_manager.VILLAGER_LOADCHECK_FRMCNT;
		// 並列ロード数
		load_file_num		= 3;
		// メモリ上に保持する数（メモリに余裕があれば、この数を増やして更に保持できます）
		near_num			= 8;
		// 描画更新以上の距離にいるモデルの保持数（近くエリアへ入ってくる予定のモデルの予め更新しておき、チラつきを抑える為）
		// 今は特に使用していない
		near_disp_num		= -1;
		// 村人の描画距離
		high_model_size		= vill_manager.VILLAGER_POLYHIGH_SIZE;

		basestack.SetBuffer(null, 0);
		loadstack.SetBuffer(null, 0);
	}

	/// <summary>
	/// Field-by-field copy, so basestack and loadstack are shared with the copy rather than
	/// duplicated.
	/// </summary>
	public VILLAGER_LOADINFO ShallowCopy()
	{
		return (VILLAGER_LOADINFO)MemberwiseClone();
	}
}
