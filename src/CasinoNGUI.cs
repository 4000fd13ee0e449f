/*
 * Builds and tears down one casino game's UI, either slot, roulette or bingo, as chosen by _kind.
 * Awake registers the static Instance and Validate. The Start coroutine then waits for the camera
 * manager and loads the resident UI. For bingo it also loads language-specific textures. It then
 * loads and places the root prefab, shows the background and sets up the casino camera. Last of
 * all it assigns App.GUIRoot, which IsSetupEnd and IsAlready test. Destroy undoes these steps and
 * destroys the object, and OnDestroy then clears the static state.
 */
using System.Collections;
using UnityEngine;


public class CasinoNGUI : MonoBehaviour, INGUIRoot
{
	public enum Kind
	{
		Slot,
		Roulette,
		Bingo,
	}


	/// <summary>シーンに設置されているカジノであるか</summary>
	public static bool Validate{ get; set; }

	public Kind _kind;


	public static CasinoNGUI Instance
	{
		get{ return _instance; }
		private set{ _instance = value; }
	}
	private static CasinoNGUI _instance = null;


    /// <summary>目を覚ますことができるか</summary>
    public bool IsSetupEnd()
    {
        // True only once Start has run to its end, so callers can poll this to wait for setup.
        bool result = (App.GUIRoot == this);
        return result;
    }


	void Awake ()
	{
		UIDebug.Log("CasinoNGUI.Awake()");

		// Validate and Instance are set here, before the Start coroutine's loading begins.
		MessageWindowManager.Instance.MoveWindowOnHierarchy();
		Validate = true;
		Instance = this;
	}


	IEnumerator Start ()
	{
		while( ! App.cameraManager.IsStartEnd() ) yield return null;

		// Each MoveNext step of the resident-UI loader costs one frame here, and the values it
		// yields are dropped.
		IEnumerator it = App.LoadResidentUI();
		while( it.MoveNext() ) yield return null;

		// Destroy picks the textures to unload with the same switch, so the language code must not
		// change in between. Language codes not listed load no extra textures.
		if (_kind == Kind.Bingo) {
			switch (lang_func.GetLanguageCode()) {
				case eDQ_LANG_CODE.LANG_USA:
				case eDQ_LANG_CODE.LANG_KOR:
					NGUIResource.Instance.Load(BingoMachine.TEXTURE_PATH_USA_BINGO03);
					NGUIResource.Instance.Load(BingoMachine.TEXTURE_PATH_USA_BINGO12);
					while( !NGUIResource.Instance.IsLoaded(BingoMachine.TEXTURE_PATH_USA_BINGO03) || !NGUIResource.Instance.IsLoaded(BingoMachine.TEXTURE_PATH_USA_BINGO12) ) yield return null;
					break;

				case eDQ_LANG_CODE.LANG_FRA:
					NGUIResource.Instance.Load(BingoMachine.TEXTURE_PATH_FRE_BINGO03);
					NGUIResource.Instance.Load(BingoMachine.TEXTURE_PATH_FRE_BINGO12);
					while( !NGUIResource.Instance.IsLoaded(BingoMachine.TEXTURE_PATH_FRE_BINGO03) || !NGUIResource.Instance.IsLoaded(BingoMachine.TEXTURE_PATH_FRE_BINGO12) ) yield return null;
					break;
			}
		}

		// Loading only starts here and is polled below, since CreateRootPrefab needs the resource
		// already loaded.
		LoadRootPrefab();
		while( !IsRootPrefabLoaded() ) yield return null;

		CreateRootPrefab();
		while( !BackGroundUI.IsPrepareEnd() ) yield return null;
		// Runs only after BackGroundUI reports it is prepared.
		BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");

		PrepareCamera();
		// Assigned last, so IsSetupEnd and IsAlready turn true only after the camera is set.
		App.GUIRoot = this;
	}


	void OnDestroy()
	{
		// Clears the statics even when the object is destroyed without going through Destroy().
		Validate = false;
		Instance = null;
	}


	// -------------------------------------------------------------------
	private void PrepareCamera()
	{
		// NONE stays only for an unknown kind, which also fails the assert.
		casino.CSL csl = casino.CSL.NONE;
		switch( _kind ){
			case Kind.Slot:
				csl = casino.CSL.SLOT;
				break;

			case Kind.Roulette:
				csl = casino.CSL.ROULETTE;
				break;

			case Kind.Bingo:
				csl = casino.CSL.BINGO;
				break;

			default:
				Debug.AssertMsg(false, "invalid kind: "+_kind);
				break;
		}

		// CleanupCamera undoes these two steps in reverse order.
		App.cameraManager.SetCasinoCamera(csl);
		App.cameraManager.menuBgCamera.gameObject.SetActive(true);
	}


	private void CleanupCamera()
	{
		App.cameraManager.menuBgCamera.gameObject.SetActive(false);
		App.cameraManager.RestoreCasinoCamera();
	}


	/// <summary>ルートオブジェクトプレハブをロードし始める</summary>
	private void LoadRootPrefab()
	{
		// The path is indexed by (int)_kind, so Slot gives 0, Roulette 1 and Bingo 2.
		NGUIResource.Instance.Load(ROOT_PREFAB_PATH[(int)_kind]);
	}


	/// <summary>ルートオブジェクトプレハブのロードを解除する</summary>
	private void UnloadRootPrefab()
	{
		NGUIResource.Instance.Unload(ROOT_PREFAB_PATH[(int)_kind]);
	}


	/// <summary>ルートオブジェクトプレハブがロードされたか</summary>
	private bool IsRootPrefabLoaded()
	{
		bool result = NGUIResource.Instance.IsLoaded(ROOT_PREFAB_PATH[(int)_kind]);
		return result;
	}


	/// <summary>ルートオブジェクトプレハブをシーンに配置する</summary>
	private void CreateRootPrefab()
	{
		// Repeated calls leave the single existing instance in place.
		if (_rootPrefabObj != null) return;

		GameObject prefabObj = NGUIResource.Instance.GetPrefabResource(ROOT_PREFAB_PATH[(int)_kind]);
		_rootPrefabObj = NGUITools.AddChild(gameObject, prefabObj, true);
	}


	/// <summary>ルートオブジェクトプレハブのゲームオブジェクトを破棄する</summary>
	private void DestroyRootPrefab()
	{
		if (_rootPrefabObj != null) {
			Destroy (_rootPrefabObj);
			_rootPrefabObj = null;
		}
	}


	private GameObject _rootPrefabObj = null;

	/// <summary>
	/// The order of entries must match the Kind enum, since it is indexed by (int)_kind.
	/// </summary>
	private static readonly string[] ROOT_PREFAB_PATH = new string[]
	{
		"NGUI/Casino/SlotRoot",
		"NGUI/Casino/RouletteRoot",
		"NGUI/Casino/BingoRoot",
	};


    /// <summary>このスクリプトが生きているか</summary>
    public bool IsAlready()
    {
        // Same test as IsSetupEnd.
        bool result = (App.GUIRoot == this);
        return result;
    }


	/// <summary>このインスタンスを破棄する</summary>
	public void Destroy()
	{
		if (_kind == Kind.Bingo) {
			switch (lang_func.GetLanguageCode()) {
				case eDQ_LANG_CODE.LANG_USA:
				case eDQ_LANG_CODE.LANG_KOR:
					NGUIResource.Instance.Unload(BingoMachine.TEXTURE_PATH_USA_BINGO03);
					NGUIResource.Instance.Unload(BingoMachine.TEXTURE_PATH_USA_BINGO12);
					break;

				case eDQ_LANG_CODE.LANG_FRA:
					NGUIResource.Instance.Unload(BingoMachine.TEXTURE_PATH_FRE_BINGO03);
					NGUIResource.Instance.Unload(BingoMachine.TEXTURE_PATH_FRE_BINGO12);
					break;
			}
		}

		MessageWindowManager.Instance.ResetWindowPosOnHierarchy();

		// Removed immediately rather than at the end of the frame.
		DestroyImmediate(BackGroundUI.Instance.gameObject);
		CleanupCamera();
		// The placed instance is destroyed before its prefab resource is unloaded.
		DestroyRootPrefab();
		UnloadRootPrefab();

		Validate = false;
        Destroy(gameObject);
	}
}
