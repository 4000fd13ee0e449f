/*
 * Start sets the alpha to the from value at once and begins the fade. The fade advances only when
 * the caller runs Update each frame, and IsFading stays true until the end value is set. The alpha
 * is written to the first UIWidget found under the capture object.
 */
using UnityEngine;

// Fades the captured background picture from one alpha to another over a time.
public class CapturedBgNGUIFade
{
	private CapturedBgNGUI bg;
	private float from;
	private float to;
	private float time;
	private float elapsed;
	private bool fading;

	public void Start(CapturedBgNGUI bg_, float from_, float to_, float time_)
	{
		bg = bg_;
		from = from_;
		to = to_;
		time = time_;
		elapsed = 0f;
		fading = true;
		SetAlpha(from);
	}

	public void Update()
	{
		if (!fading)
			return;
		elapsed += Time.deltaTime;
		// A time of 0 or less ends the fade on the first Update. For example, with time 0.5, after
		// 0.25s the rate is 0.5, so fading from 0 to 1 gives 0.5.
		float rate = (time > 0f) ? Mathf.Clamp01(elapsed / time) : 1f;
		SetAlpha(Mathf.Lerp(from, to, rate));
		if (rate >= 1f)
			fading = false;
	}

	public bool IsFading()
	{
		return fading;
	}

	private void SetAlpha(float a)
	{
		if (bg == null || bg.capturedTexObj == null)
			return;
		UIWidget w = bg.capturedTexObj.GetComponentInChildren<UIWidget>();
		if (w != null)
		{
			Color c = w.color;
			c.a = a;
			w.color = c;
		}
	}
}
