// Stand-in for NGUI's controls (UIInput, UISlider, UIDraggablePanel, UIImageButton, UIButtonColor,
// UIButtonSound, UIPopupList): they hold their values; nothing is drawn.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public OnSubmit onSubmit;
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIDraggablePanel : MonoBehaviour
{
	public Bounds bounds;
	Vector2 mDragAmount;

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(x, y);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	public void SetNormalSprite()
	{
		if (target != null) target.spriteName = normalSprite;
	}

	// Shows the pressed or the normal sprite as a press would.
	public void StartOnPress(bool isPressed)
	{
		if (target != null) target.spriteName = isPressed ? pressedSprite : normalSprite;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;

	// Colours this object's widget as a press would.
	public void StartOnPress(bool isPressed)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = isPressed ? pressed : defaultColor;
	}
}

public class UIButtonSound : MonoBehaviour
{
	public delegate void PlaySoundMethod(UIButtonSound btnSound);

	static PlaySoundMethod sPlaySound;

	// The game's sound id; its enum lives in the game's own code, out of this assembly's sight.
	public dynamic seId;

	public static void SetPlaySoundMethod(PlaySoundMethod method) { sPlaySound = method; }

	void OnClick()
	{
		if (enabled && sPlaySound != null) sPlaySound(this);
	}
}

public class UIPopupList : MonoBehaviour
{
	// The game's method taking its own sound id enum, which this assembly can't name.
	static System.Delegate sPlaySound;

	public static void SetPlaySoundMethod(System.Delegate method) { sPlaySound = method; }
}
