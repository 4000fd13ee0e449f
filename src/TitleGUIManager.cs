/*
 * Keeps a singleton for the title screen UI and wraps NGUIResource calls that load, poll, unload
 * and instantiate the title prefab.
 */
using UnityEngine;

/// <summary>
/// タイトルUI管理
/// </summary>
public class TitleGUIManager : MonoBehaviour
{
	//----------------------------------------------------------
	// 定数
	const string ENTRANCE_PREFAB_PATH = "NGUI/Field/Title/iTitleUI";
	
	#region singleton
	/// <summary>
	/// Awake sets this and OnDestroy clears it, so it is null before the first Awake and after
	/// destruction. A later Awake overwrites an earlier one.
	/// </summary>
	static TitleGUIManager _instance = null;  //インスタンス
	public static TitleGUIManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}
	#endregion

	public eTitleUIReturnCord ReturnCord { get; set; }

	#region MonoBehavior method
	void Awake()
	{
		//シングルトンのインスタンス登録
		Instance = this;
	}
	
	void OnDestroy() 
	{
		//シングルトンのインスタンスを削除
		Instance = null;
	}
	#endregion
	
	/// <summary>
	/// タイトルプレハブの読み込み(分割呼び出し)
	/// </summary>
	public void LoadTitlePrefab()
	{
		//既に読み込んでいたら何もしない
		if (NGUIResource.Instance.IsExistFile(ENTRANCE_PREFAB_PATH))
			return;
		
		// Skipped when IsExistFile already reports the path, so repeated calls start no second
		// load. IsTitlePrefabLoadEnd polls the result.
		NGUIResource.Instance.Load(ENTRANCE_PREFAB_PATH);
	}
	
	/// <summary>
	/// プレハブの読み込みがすべて完了してるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsTitlePrefabLoadEnd()
	{
		return NGUIResource.Instance.IsLoaded(ENTRANCE_PREFAB_PATH);
	}
	
	/// <summary>
	/// タイトルプレハブの破棄
	/// </summary>
	public void UnloadTitlePrefab()
	{
		NGUIResource.Instance.Unload(ENTRANCE_PREFAB_PATH);
	}
	
	
	/// <summary>
	/// タイトル用のGUIを開き、呼ぶ
	/// </summary>
	public void OpenTitle( )
	{
		GUIUtility.CreatePrefabUI(TitlePrefabs.instance.titleRoot, TitlePrefabs.instance.titleUIPath, null, true );
	}
	
	// タイトル用背景カメラの取得
	private Camera GetBgCamera()
	{
		return App.cameraManager.menuBgCamera;
	}
}
