/*
 * Publishes the latest awakened instance through the static Instance, cleared when any instance is
 * destroyed, along with its inspector style, that style's font and a fixed 2.2 scale.
 */
using UnityEngine;

public class DebugFont : MonoBehaviour
{
	

	public GUIStyle _defaultStyle;
	
	private static readonly Vector3 BETTER_SCALE = new Vector3( 2.2f, 2.2f, 1.0f );


	public static DebugFont Instance { get; private set; }
	
	public static Vector3 GetBetterScale()
	{
		return BETTER_SCALE;
	}
	
	public GUIStyle DefaultStyle
	{
		get { return _defaultStyle; }
	}


	public Font Font
	{
		get { return DefaultStyle.font; }
	}


	void Awake()
	{
		Instance = this;
	}
	
	void OnDestroy()
	{
		Instance = null;
	}
}
