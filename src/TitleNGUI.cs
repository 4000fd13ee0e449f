/*
 * Kept alive across scene loads. Awake sets Validate, repositions message windows and sets up GUI
 * sound, and Start activates the menu background camera and registers this object as App.GUIRoot.
 * Destroy reverses the window and camera setup, clears Validate and destroys the object. OnDestroy
 * clears Validate whenever the object is destroyed.
 */
using UnityEngine;

public class TitleNGUI : MonoBehaviour, INGUIRoot
{
	
	
	/// <summary>
	/// 汎用NGUI継続判定.
	/// jargeはいっさいしない.
	/// </summary>
	public static bool Validate { get; set; }
	
	void Awake ()
	{
		UIDebug.Log( "TitleNGUI.Awake()" );

		Validate = true;
		DontDestroyOnLoad( gameObject );
		
		MessageWindowManager.Instance.MoveWindowOnHierarchy();
		
        GUISound.Setup();
    }
	
	void Start()
	{
		PrepareBgCamera();
		App.GUIRoot = this;		
	}
	
	void OnDestroy()	
	{
		Validate = false;
	}
	
	private void PrepareBgCamera()
	{
		Camera camera = App.cameraManager.menuBgCamera;
		
		camera.gameObject.SetActive( true );
		camera.orthographicSize = 480;
		camera.GetComponent<UICamera>().enabled = true;
	}
	
	private void CleanupBgCamera()
	{
		Camera camera = App.cameraManager.menuBgCamera;
		
		camera.GetComponent<UICamera>().enabled = false;
		camera.gameObject.SetActive( false );
	}
	
	public bool IsAlready()
	{
		return App.GUIRoot == this;
	}
	
	public void Destroy()
	{
		MessageWindowManager.Instance.ResetWindowPosOnHierarchy();
		
		CleanupBgCamera();
		
		Validate = false;
		Destroy( gameObject );
	}
}
