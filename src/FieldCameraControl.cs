using UnityEngine;

// The field's camera panels: the upper one (camera turn area) and the lower one, and the auto-run mode they follow.
public class FieldCameraControl : MonoBehaviour
{
	public enum ViewMode
	{
	}

	public GUIDelayWindow upperCameraPanel;
	public CameraLowerPanelWindow lowerCameraPanel;

	private ViewMode upperViewMode;
	private bool autoRunMode;

	public void ShowUpper(bool show)
	{
		upperCameraPanel.gameObject.SetActive(show);
	}

	public void ShowLower(bool show)
	{
		lowerCameraPanel.gameObject.SetActive(show);
	}

	public void UpdateUpperCameraArea(ViewMode mode)
	{
		upperViewMode = mode;
	}

	public void SetAutoRunMode(bool sw)
	{
		autoRunMode = sw;
	}
}
