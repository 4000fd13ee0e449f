/*
 * Holds a fire spawn position, width, and a frame-based spawn cycle counter and period.
 */
using UnityEngine;

public class CFireRasterData : CppClass {

	///< 発生位置
	public Vector3 pos;

	///< 横幅(x)[m]
	public float width;

	///< 生成周期カウント（フレーム）
	public int cnt;
	///< 生成周期（フレーム）
	public int max_cnt;

	public CFireRasterData()
	{
		Initialize();
	}
	
	public void Initialize() {
	}
}
