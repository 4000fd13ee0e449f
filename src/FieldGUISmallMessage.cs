using UnityEngine;

// The field's small navi message: its panel, mirrored for left-hand play; IsStartEnd once it has started.
public class FieldGUISmallMessage : MonoBehaviour
{
	public UIPanel panelBase;

	public bool IsStartEnd { get; private set; }

	void Start()
	{
		IsStartEnd = true;
	}

	public void Mirror()
	{
		TouchGUICommon.TransformMirror(panelBase.transform);
	}
}
