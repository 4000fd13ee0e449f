/*
 * Collects NGUI input that hits no other collider and exposes it as polled flags through a
 * singleton that is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;

public class BackEndCollider : MonoBehaviour
{
	private static BackEndCollider _instance = null;

	public static BackEndCollider Instance { get { return _instance; } private set { _instance = value; } }

	private bool _isPress;

	private bool _isClick;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		// fallThrough sends events that hit no other collider to this object, which is what calls
		// OnPress and OnClick below.
		UICamera.fallThrough = this.gameObject;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public bool IsPress()
	{
		return _isPress;
	}

	public bool IsClick()
	{
		return _isClick;
	}

	/// <summary>
	/// Clearing here means IsClick reads true only from an OnClick until the next input update
	/// begins.
	/// </summary>
	void OnBeginInputUpdate()
	{
		_isClick = false;
	}

	void OnPress( bool isPress )
	{
		_isPress = isPress;
	}

	void OnClick()
	{
		_isClick = true;
	}
}
