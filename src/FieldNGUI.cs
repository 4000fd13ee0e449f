/*
 * Sets up the conversation field GUI root and keeps it alive across scene loads. Awake raises
 * Validate, moves the message window in the hierarchy and installs the GUI sound hooks. The Start
 * coroutine calls FieldGUIManager.InitControl once per frame until it reports done, prepares the
 * background and balloon cameras, and only then registers itself as App.GUIRoot, which IsAlready
 * checks. Destroy undoes this in order: window position, background object, camera and capture
 * cleanup, then Validate and the game object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 会話フィールド構築用
/// </summary>
public class FieldNGUI : MonoBehaviour, INGUIRoot
{
	/// <summary> GUIが有効のフラグ <summary>
	public static bool Validate
	{
		get;
		set;
	}
	
	/// <summary>
	/// Balloon camera object. PrepareBalloonCamera, SetBalloonCameraEnabled and
	/// SetBalloonCameraDepth all read its Camera component.
	/// </summary>
	public GameObject _balloonCamera;

	private void Awake()
	{
		UIDebug.Log( "FieldNGUI.Awake()" );
		
		// 有効フラグの更新
		Validate = true;
		
		// 共通ルートを親から外す
		DontDestroyOnLoad( this.gameObject );
		
		MessageWindowManager.Instance.MoveWindowOnHierarchy();

		GUISound.Setup();
	}
	
	private IEnumerator Start()
	{
		var manager = FieldGUIManager.Get();

		// InitControl is retried on each frame, and yield 0 waits one frame, until IsInitControl
		// turns true.
		while( !manager.IsInitControl )
		{
			manager.InitControl();
			
			yield return 0;
		}
		
		// カメラの初期化
		this.PrepareBgCamera();
		
		this.PrepareBalloonCamera();

		// Set last, so IsAlready stays false until both cameras have been prepared.
		App.GUIRoot = this;
	}
	
	private void OnDestroy()
	{
		Validate = false;
	}
	
	// BGをWhiteOutするカメラの設定
	private void PrepareBgCamera()
	{
		Camera cam = App.cameraManager.menuBgCamera;
		cam.gameObject.SetActive( true );
		cam.orthographicSize = 1920.0f / 4.0f; // 表示したいピクセル幅 / 4 (NGUIの仕様)
		
		// 子もon !!
		cam.GetComponent<UICamera>().enabled = true;
	}
	
	// Cameraに行った設定を戻す
	private void CleanupBgCamera()
	{
		Camera cam = App.cameraManager.menuBgCamera;
		cam.GetComponent<UICamera>().enabled = false;
		cam.gameObject.SetActive( false );
	}

	private void PrepareBalloonCamera()
	{
		Camera cam = _balloonCamera.GetComponent<Camera>();
		// Half the screen height makes one world unit match one screen pixel vertically.
		cam.orthographicSize = ConstDef.GetScreenHeight() / 2.0f;
		
		App.cameraManager.SetViewportForBlackBelt( cam );
		
		// PGBmp(480)にあわせてスケーリングする
		var scale = cam.orthographicSize / 480.0f;
		// scale is orthographicSize / 480. For example, a screen height of 1080 gives 540 / 480 =
		// 1.125. Only x and y are replaced, and z keeps the value read here.
		var sca = BalloonManager.Get().transform.localScale;
		sca.x = scale;
		sca.y = scale;
		BalloonManager.Get().transform.localScale = sca;
	}
	
	/// <summary>
	/// 自分のインスタンスが有効かどうか
	/// </summary>
	/// <returns>The already.</returns>
	public bool IsAlready()
	{
		return App.GUIRoot == this;
	}
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public void Destroy()
	{
		MessageWindowManager.Instance.ResetWindowPosOnHierarchy();
		
		// カメラから参照されるopenoutパーツやメッセージウィンドウが破棄されてから、UICamera.OnDestroyが実行されるのを回避
		DestroyImmediate( BackGroundUI.Instance.gameObject );
		
		this.CleanupBgCamera();
		App.captureNGUI.DestroyRenderObject();

		// Cleared here as well as in OnDestroy, because Destroy(gameObject) takes effect only
		// later in the frame.
		Validate = false;
		
		Destroy( this.gameObject );
	}
	
	// 会話フィールド用カメラの表示設定
	public void SetBalloonCameraEnabled( bool enable )
	{
		_balloonCamera.gameObject.SetActive( enable );
	}
	
	/// <summary>
	/// 会話フィールド用Cameraの深度を設定する
	/// </summary>
	public float SetBalloonCameraDepth( float newdepth )
	{
		// The old depth is returned so a caller can restore it by passing it back. 31 comes back
		// when there is no Camera, and in that case nothing is changed.
		float olddepth = 31.0f;
		
		var cam = _balloonCamera.camera;
		if( cam != null )
		{
			olddepth = cam.depth;
			cam.depth = newdepth;
		}
		
		return olddepth;
	}
}
