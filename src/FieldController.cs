// Field controls of the field GUI: the auto-run panel, the button panel and the camera panels, and which vehicle the player controls.
using UnityEngine;

public class FieldController : MonoBehaviour
{
	public AutoPanelWindow AutoPanel;
	public ButtonPanelWindow ButtonPanel;
	public FieldCameraControl CameraControl;

	public FieldControllerType Type { get; set; }

	public bool IsLoaded
	{
		get { return AutoPanel.IsLoaded && ButtonPanel.IsLoaded; }
	}

	public void SetInputLock(bool sw)
	{
		ButtonPanel.InputLock = sw;
	}
}
