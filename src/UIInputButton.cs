/*
 * Forwards press, click, drag, release-off and flick callbacks to assignable delegates, and
 * suppresses all of them while the block counter reports a block. OnBlockInput feeds that counter,
 * so block messages decide whether later input is passed on.
 */
using UnityEngine;

public class UIInputButton : MonoBehaviour
{
	public delegate void PressDelegate(bool isPressed);
	public delegate void ClickDelegate();
	public delegate void DragDelegate(Vector2 delta);
	public delegate void ReleaseOffDelegate();
	public delegate void FlickDelegate(UIFlickDir dir);

	public PressDelegate		PressMethod {get; set;}
	public ClickDelegate		ClickMethod {get; set;}
	public DragDelegate			DragMethod {get; set;}
	public ReleaseOffDelegate	ReleaseOffMethod {get; set;}
	public FlickDelegate		FlickMethod {get; set;}
	
	private UIBlockInputCounter mBlockInputCounter;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void OnPress(bool isPressed)
	{
		// Each handler returns early while blocked and otherwise invokes its delegate only when
		// one is assigned, so unset delegates are ignored.
		if(mBlockInputCounter.IsBlock)
		{
			return;
		}

		if(PressMethod != null)
		{
			PressMethod(isPressed);
		}
	}

	private void OnClick()
	{
		if(mBlockInputCounter.IsBlock)
		{
			return;
		}

		if(ClickMethod != null)
		{
			ClickMethod();
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if(mBlockInputCounter.IsBlock)
		{
			return;
		}

		if(DragMethod != null)
		{
			DragMethod(delta);
		}
	}

	private void OnReleaseOff()
	{
		if(mBlockInputCounter.IsBlock)
		{
			return;
		}

		if(ReleaseOffMethod != null)
		{
			ReleaseOffMethod();
		}
	}

	private void OnFlick(UIFlickDir dir)
	{
		if(mBlockInputCounter.IsBlock)
		{
			return;
		}

		if(FlickMethod != null)
		{
			FlickMethod(dir);
		}
	}

	/// <summary>
	/// Hands the block flag to the counter; the handlers above read the result through IsBlock.
	/// </summary>
	private void OnBlockInput(bool block)
	{
		mBlockInputCounter.Block(block);
	}
}
