/*
 * Scene component that exposes itself through the static instance and keeps debug start settings
 * from the inspector. TestSettings writes the start map, previous map, progress, chapter and
 * map-counter values into the current init argument. When the map name is recognized, it uses that
 * field map's block position.
 */
using System.Collections;
using UnityEngine;

public class main : MonoBehaviour
{
	public const int MainThreadPriority = 40;

	public static main instance { get; private set; }

	// デバッグ設定マップ & ブロック
	public string dbgStartMap;
	public string dbgOldMap;

	// おまけ以外のゲーム進行
	public int dbgProgress;

	// メインストーリー進行度
	public int dbgChapterCh;
	public int dbgChapterCnt;

	// 位置
	public int dbgMapCounterID;
	public int dbgMapCounterCnt;

	// 自動セーブ何秒経ったら出すか
	public int dbgAutoSaveTime;

	public GameObject shadowPrefab;
	public GameObject ringPrefab;
	public GameObject sepiaPrefab;

	/// <summary>
	/// インスタンシエイト
	/// </summary>
	void Awake()
	{
		instance = this;
	}

    IEnumerator Start()
    {
		yield break;
    }

	/// <summary>
	/// 破壊
	/// </summary>
	void OnDestroy()
	{
		// instance is null once this object is destroyed, so callers must check before use.
		instance = null;
	}

	/// <summary>
	/// ユーザデバッグ用データ
	/// </summary>
	public void TestSettings()
	{
		var initArg = mloop.GetNowInitArg();

		bool bMapIsValid = false;
		Vector3 startPosition = new Vector3();

		// For an unrecognized map, the start position stays at zero and the map is passed as
		// invalid. The height is always 1000 and the angle 0.
		if (dq_mapinfo.CheckFieldMapName(dbgStartMap) != 0)
		{
			dq_fieldmap.GetFieldMapBlockPosition(dbgStartMap, out startPosition, MAPBG.MAPBG_FIELD);

			bMapIsValid = true;
		}

		DebugSetting.GameSettings(ref initArg,
									dbgStartMap,
									dbgOldMap,
									startPosition.x,
									1000,
									startPosition.z,
									0.0f,
									bMapIsValid,
									dbgProgress,
									dbgChapterCh,
									dbgChapterCnt,
									dbgMapCounterID,
									dbgMapCounterCnt);
		// Zero leaves the existing save reminder delay unchanged.
		if (dbgAutoSaveTime != 0) {
			UrgeSaving.BEGIN_DISP_ELAPSE_TIME = dbgAutoSaveTime;	// the save reminder shows this many seconds after the last save
		}
	}
}
