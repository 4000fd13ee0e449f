/*
 * Singleton menu background: a sprite from an NGUI atlas, drawn by the menu background camera,
 * that can be shown, hidden, rebuilt from another atlas and made to follow another transform.
 * Awake registers the instance. Start waits until both background prefabs are loaded and then
 * prepares the default sprite. DispStart and DispEnd switch the panel on and off. Prepare captures
 * the camera and its own transform once, then rebuilds the sprite either from a prefab's atlas or
 * from the atlas and outer rect given earlier through SetAtlasInfo. Every LateUpdate, MoveSync
 * copies a target transform's x and y when syncing is on.
 */
using UnityEngine;
using System.Collections;

/**
 *  背景表示专用的类
 */
public class BackGroundUI : GUIDelayWindow
{
	public const string DEFAULT_PREFAB_PATH = "NGUI/Texture/BackGround/outside_screen";
	public const string PARTYTALK_PREFAB_PATH = "NGUI/Texture/BackGround/friend_screen";
	
	private UIAtlas _atlas = null;
	private UISprite _sprite = null;
	private Camera _camera = null;
	public UIPanel _panel = null;
	private bool _prepareEnd = false;
	private Rect _outer = new Rect();

	/// <summary>
	/// Set in Awake and cleared in OnDestroyInner. The static accessors use it directly; only
	/// IsPrepareEnd, and the MoveSync and ResetLocalPosition calls that go through it, handle a
	/// missing instance.
	/// </summary>
	private static BackGroundUI _instance = null;

	public static BackGroundUI Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

    private Transform backGroundUITransform;
	private Transform _backGroundUITransformSync = null;
	public static Transform BackGroundUITransformSync
	{
		get { return Instance._backGroundUITransformSync; }
		set { Instance._backGroundUITransformSync = value; }
	}

	private bool _moveSyncFlg = false;
	public static bool MoveSyncFlg
	{
		get { return Instance._moveSyncFlg; }
		set { Instance._moveSyncFlg = value; }
	}

	/// <summary>
	/// With isDefault false, the sprite is rebuilt from the atlas and outer rect already set by
	/// SetAtlasInfo, and prefabPath is ignored.
	/// </summary>
	public static void DispStart(bool isDefault=true, string prefabPath=DEFAULT_PREFAB_PATH)
	{
		Instance.Prepare(isDefault, prefabPath);
		Instance._panel.gameObject.SetActive(true);
	}
	
	public static void DispEnd()
	{
		// Inactiveized
		Instance._panel.gameObject.SetActive(false);
		// Restores the depth-only clear and the layer mask, which undoes any SetSolidColor.
		// Dropping the atlas means the next non-default DispStart needs a fresh SetAtlasInfo, or
		// the assert in GenerateSpecifiedSprite fails.
		Instance.SetDefaultCameraParamater();
		Instance._atlas = null;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		UIDebug.Log("BackGroundUI.Awake()");
	}

	protected override IEnumerator Start()
	{
		UIDebug.Log("BackGroundUI.Start()");
		// Start runs as a coroutine and yields one frame at a time, so Prepare never asks
		// NGUIResource for a prefab that has not loaded yet.
		while (!NGUIResource.Instance.IsLoaded(DEFAULT_PREFAB_PATH))
		{
			yield return 0;
		}
		while (!NGUIResource.Instance.IsLoaded(PARTYTALK_PREFAB_PATH))
		{
			yield return 0;
		}

		Prepare(isDefault:true, prefabPath:DEFAULT_PREFAB_PATH);
	}

	protected override void OnDestroyInner()
	{
		UIDebug.Log("BackGroundUI.OnDestroyInner()");
		Instance = null;

		base.OnDestroyInner();
	}

	protected override void LateUpdateInner()
	{
		// Move sync with specified transformation depending on flag
		MoveSync();
	}

	private void Prepare(bool isDefault, string prefabPath = DEFAULT_PREFAB_PATH)
	{
		// The camera, its own transform and the cleared sync target are set only on the first
		// call. Later calls just regenerate the sprite.
		if (!_prepareEnd)
		{
			_camera = App.cameraManager.menuBgCamera;
			backGroundUITransform = gameObject.transform;
			_backGroundUITransformSync = null;
			_prepareEnd = true;
		}
	
		if (isDefault)
		{
			GenerateDefaultSprite(prefabPath);
		}
		else
		{
			GenerateSpecifiedSprite();
		}
	}

	public static bool IsPrepareEnd()
	{
		if (Instance == null)
		{
			return false;
		}

		return Instance._prepareEnd;
	}

	public static void MoveSync()
	{
		if (!IsPrepareEnd())
		{
			return;
		}

		if (Instance._moveSyncFlg && Instance._backGroundUITransformSync != null)
		{
			// Only x and y follow the target, and z keeps this object's own value. For example, a
			// target at (10, -20, 5) with an own z of 3 gives (10, -20, 3).
			Vector3 pos = Instance._backGroundUITransformSync.localPosition;
			pos.z = Instance.backGroundUITransform.localPosition.z;
			Instance.backGroundUITransform.localPosition = pos;
		}
	}

	public static void ResetLocalPosition()
	{
		if (IsPrepareEnd())
		{
			Instance.backGroundUITransform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Atlases and outer settings
	/// </summary>
	/// <param name="atlas"></param>
	/// <param name="outer"></param>
	public void SetAtlasInfo(UIAtlas atlas, ref Rect outer)
	{
		_atlas = atlas;
		_outer = outer;
	}

	public void GenerateDefaultSprite(string prefabPath)
	{
		GameObject atlasPrefab = NGUIResource.Instance.GetPrefabResource(prefabPath);
		_atlas = atlasPrefab.GetComponent<UIAtlas>();
		Debug.Assert(_atlas != null);

		// The default outer rectangle is always 640 by 1136, whichever prefab path was given.
		const float outWidth = 640;
		const float outHeight = 1136;
		_outer = new Rect(0, 0, outWidth, outHeight);

		GenerateSprite(_atlas, ref _outer, null);
	}

	// Built from specified parameters from the outside
	public void GenerateSpecifiedSprite()
	{
		Debug.Assert(_atlas != null);
		GenerateSprite(_atlas, ref _outer, null);
	}

	public void GenerateSprite(UIAtlas atlas, ref Rect outer, string spriteName)
	{
		float outWidth = 640;
		float outHeight = 1136;

		// The previous sprite is destroyed first, so repeated Prepare calls leave exactly one
		// background sprite.
		if (_sprite != null)
		{
			NGUITools.Destroy(_sprite.gameObject);
			_sprite = null;
		}

		_sprite = NGUITools.AddSprite(gameObject, atlas, spriteName);
		_sprite.sprite.outer = outer;

		_sprite.MakePixelPerfect();

		// The x and y scale are overwritten after MakePixelPerfect, so only its z scale survives
		// and the sprite always spans 640 by 1136 units.
		Vector3 scale = _sprite.transform.localScale;
		scale.x = outWidth;
		scale.y = outHeight;
		_sprite.transform.localScale = scale;

		// Set the camera parameters
		SetDefaultCameraParamater();
	}

	private void SetDefaultCameraParamater()
	{
		_camera.clearFlags = CameraClearFlags.Depth;
		// Only depth is cleared, so whatever earlier cameras drew stays behind the background, and
		// only layer 19 is rendered.
		_camera.cullingMask = 1 << 19;
	}

	/// <summary>
	/// Specify any solid color to set the camera background color
	/// </summary>
	/// <param name="color"></param>
	public void SetSolidColor(Color color)
	{
		_camera.clearFlags = CameraClearFlags.SolidColor;
		_camera.backgroundColor = color;
		// A culling mask of 0 renders no layers, so the camera shows just the colour until
		// SetDefaultCameraParamater runs again from DispEnd or GenerateSprite.
		_camera.cullingMask = 0;
	}
}
