// Holds the game's Unity cameras (one per scene CameraID, plus the battle, menu and menu background
// cameras): projection, enabling, black belts on screens taller than the game, movie and casino setups.
using UnityEngine;

public class AppCameraManager : MonoBehaviour
{
	public Camera[]				unityCameras;		// CameraID 順
	public Camera				battleCamera;
	public Camera				menuCamera;
	public Camera				menuBgCamera;
	public ImageEffectObject	sepiaTone;

	private bool	startEnd;
	private bool[]	savedEnable;

	// tallest screen the game fills; a taller one gets black belts above and below
	private const float MAX_ASPECT_H = ConstDef.ExScreenHeightBg / ConstDef.BaseScreenWidth;
	private const float BASE_FOV_ASPECT = ConstDef.BaseScreenWidth / ConstDef.BaseScreenHeight;

	// makes the cameras the scene does not hold
	public void SystemInit()
	{
		if (unityCameras == null || unityCameras.Length < (int)CameraID.Max) {
			unityCameras = new Camera[(int)CameraID.Max];
		}
		for (int i = 0; i < (int)CameraID.Max; i++) {
			if (unityCameras[i] == null) {
				unityCameras[i] = CreateCamera(((CameraID)i).ToString(), i);
			}
		}
		if (battleCamera == null) battleCamera = unityCameras[(int)CameraID.BATTLE];
		if (menuCamera == null) {
			menuCamera = CreateCamera("MenuCamera", 10);
			menuCamera.orthographic = true;
		}
		if (menuBgCamera == null) {
			menuBgCamera = CreateCamera("MenuBgCamera", 9);
			menuBgCamera.orthographic = true;
			menuBgCamera.gameObject.AddComponent<UICamera>();	// the menus' background takes taps (the field's flows turn it off)
			menuBgCamera.gameObject.SetActive(false);
		}
	}

	private Camera CreateCamera(string name, int depth)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = transform;
		Camera cam = obj.AddComponent<Camera>();
		cam.depth = depth;
		return cam;
	}

	void Start()
	{
		startEnd = true;
	}

	public bool IsStartEnd()
	{
		return startEnd;
	}

	// back to the game's start state: the main camera on, the others off
	public void Init()
	{
		for (int i = 0; i < unityCameras.Length; i++) {
			unityCameras[i].enabled = (i == (int)CameraID.MAIN);
			SetViewportForBlackBelt(unityCameras[i]);
		}
		SetViewportUIForBlackBelt(menuCamera);
	}

	public Camera GetUnityCamera(CameraID id)
	{
		return unityCameras[(int)id];
	}

	// the enabled scene camera drawn last
	public Camera GetActiveUnityCamera()
	{
		Camera active = null;
		foreach (Camera cam in unityCameras) {
			if (cam != null && cam.enabled && (active == null || active.depth < cam.depth)) {
				active = cam;
			}
		}
		return active;
	}

	public void UnityCameraEnable(CameraID id, bool enable)
	{
		unityCameras[(int)id].enabled = enable;
	}

	public void SetProjection(CameraID id, float fov)
	{
		unityCameras[(int)id].fieldOfView = FovAdjustScreenSize(fov);
	}

	public void SetProjection(CameraID id, float fov, float zNear, float zFar)
	{
		Camera cam = unityCameras[(int)id];
		cam.fieldOfView = FovAdjustScreenSize(fov);
		cam.nearClipPlane = zNear;
		cam.farClipPlane = zFar;
	}

	// vertical fov for this screen that keeps the width the base screen shows
	public float FovAdjustScreenSize(float fov)
	{
		float aspect = GameWidth() / GameHeight();
		if (aspect >= BASE_FOV_ASPECT) {
			return fov;
		}
		float half = Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * BASE_FOV_ASPECT / aspect;
		return Mathf.Atan(half) * 2f * Mathf.Rad2Deg;
	}

	// height in pixels of each black belt
	public float GetBlackBeltHeight()
	{
		float h = (ConstDef.GetScreenHeight() - ConstDef.GetScreenWidth() * MAX_ASPECT_H) * 0.5f;
		return h > 0f ? h : 0f;
	}

	private float GameWidth()	{ return ConstDef.GetScreenWidth(); }
	private float GameHeight()	{ return ConstDef.GetScreenHeight() - GetBlackBeltHeight() * 2f; }

	private Rect BeltViewport()
	{
		float belt = GetBlackBeltHeight() / ConstDef.GetScreenHeight();
		return new Rect(0f, belt, 1f, 1f - belt * 2f);
	}

	public void SetViewportForBlackBelt(Camera cam)
	{
		cam.rect = BeltViewport();
	}

	public void SetViewportUIForBlackBelt(Camera cam)
	{
		cam.rect = BeltViewport();
	}

	// keeps the scene cameras inside the belts after everyone's LateUpdate
	public void PostLateUpdate()
	{
		foreach (Camera cam in unityCameras) {
			if (cam != null) SetViewportForBlackBelt(cam);
		}
	}

	// a movie draws alone: the scene cameras are turned off and back
	public void SettingForMovie(bool movie)
	{
		if (movie) {
			SaveEnable();
			foreach (Camera cam in unityCameras) cam.enabled = false;
		} else {
			RestoreEnable();
		}
	}

	// the casino draws with its own cameras over the menu background
	public void SetCasinoCamera(casino.CSL csl)
	{
		SaveEnable();
		foreach (Camera cam in unityCameras) cam.enabled = false;
	}

	public void RestoreCasinoCamera()
	{
		RestoreEnable();
	}

	private void SaveEnable()
	{
		savedEnable = new bool[unityCameras.Length];
		for (int i = 0; i < unityCameras.Length; i++) savedEnable[i] = unityCameras[i].enabled;
	}

	private void RestoreEnable()
	{
		if (savedEnable == null) return;
		for (int i = 0; i < unityCameras.Length; i++) unityCameras[i].enabled = savedEnable[i];
		savedEnable = null;
	}
}
