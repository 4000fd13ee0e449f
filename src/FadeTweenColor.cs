using System.Collections.Generic;
using UnityEngine;

// Colour fades of widgets by TweenColor; the tweens it added are removed once they have finished.
public static class FadeTweenColor
{
	static List<TweenColor> tweens = new List<TweenColor>();

	public static void FadeSpecifiedColor(UIWidget[] widgets, Color from, Color to, float time)
	{
		if (widgets == null)
			return;
		foreach (UIWidget w in widgets)
		{
			TweenColor tc = UITweener.Begin<TweenColor>(w.gameObject, time);
			tc.from = from;
			tc.to = to;
			tc.color = from;
			if (!tweens.Contains(tc))
				tweens.Add(tc);
		}
	}

	// 終わったTweenを消す
	public static void CheckNonUsedObject()
	{
		for (int i = tweens.Count - 1; i >= 0; i--)
		{
			TweenColor tc = tweens[i];
			if (tc == null || !tc.enabled)
			{
				if (tc != null)
					Object.Destroy(tc);
				tweens.RemoveAt(i);
			}
		}
	}
}
