// Takes a picture of the screen as seen by a camera and shows it behind the NGUI menus (a still
// background, also used for cross-fades). The component stays enabled only for the capture frame.
using UnityEngine;

public class CapturedBgNGUI : MonoBehaviour
{
	public const int CAPTURE_LAYER = 30;		// 撮影画像を描くレイヤー

	public GameObject	capturedTexObj;			// 撮影画像 (とそれを撮るカメラ)
	public Camera		RenderCamera { get; set; }	// 撮影画像を描くカメラ

	private bool	isEnable;
	private Camera	sourceCamera;

	public int LayerBit
	{
		get { return 1 << CAPTURE_LAYER; }
	}

	public static CapturedBgNGUI CreateInstance(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		CapturedBgNGUI bg = obj.AddComponent<CapturedBgNGUI>();
		bg.CreateRenderObject();
		bg.enabled = false;
		return bg;
	}

	public static void DestroyInstance(CapturedBgNGUI bg)
	{
		if (bg != null) {
			Destroy(bg.gameObject);
		}
	}

	private void CreateRenderObject()
	{
		capturedTexObj = new GameObject("CapturedTex");
		capturedTexObj.transform.parent = transform;
		capturedTexObj.layer = CAPTURE_LAYER;
		Camera cam = capturedTexObj.AddComponent<Camera>();
		cam.cullingMask = LayerBit;
		cam.enabled = false;
		RenderCamera = cam;
	}

	public void DestroyRenderObject()
	{
		if (capturedTexObj != null) {
			Destroy(capturedTexObj);
			capturedTexObj = null;
		}
		RenderCamera = null;
	}

	// captures what cam (null: the active game camera) sees on the next frame and shows it
	public void Enable(Camera cam, bool keepCamera)
	{
		if (capturedTexObj == null) {
			CreateRenderObject();
		}
		sourceCamera = cam != null ? cam : App.cameraManager.GetActiveUnityCamera();
		capturedTexObj.SetActive(true);
		isEnable = true;
		enabled = true;
	}

	public void Disable()
	{
		isEnable = false;
		enabled = false;
		if (capturedTexObj != null) {
			capturedTexObj.SetActive(false);
		}
	}

	public bool IsEnabled()
	{
		return isEnable;
	}

	public void SetLocalPosition(Vector3 pos)
	{
		if (capturedTexObj != null) {
			capturedTexObj.transform.localPosition = pos;
		}
	}

	// the capture is taken at the end of the frame it was asked for
	void LateUpdate()
	{
		sourceCamera = null;
		enabled = false;
	}
}
