// Stand-in for NGUI's NGUITools, Localization, ActiveAnimation and the AnimationOrTween enums.
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab under parent; with ignoreTrs the prefab keeps its own local transform.
	public static GameObject AddChild(GameObject parent, GameObject prefab, bool ignoreTrs)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			Vector3 pos = t.localPosition;
			Quaternion rot = t.localRotation;
			Vector3 scale = t.localScale;
			t.parent = parent.transform;
			t.localPosition = ignoreTrs ? pos : Vector3.zero;
			t.localRotation = ignoreTrs ? rot : Quaternion.identity;
			t.localScale = ignoreTrs ? scale : Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		GameObject child = new GameObject("Sprite");
		child.layer = go.layer;
		Transform t = child.transform;
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}

public class Localization
{
	static Localization mInstance;

	public static Localization instance { get { if (mInstance == null) mInstance = new Localization(); return mInstance; } }

	public string currentLanguage;
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { }
	public enum DisableCondition { }
}

// Plays an Animation clip; with no clip data it finishes on its next update and then sends
// callWhenFinished on its own object.
public class ActiveAnimation : MonoBehaviour
{
	public string callWhenFinished;
	Animation mAnim;

	/// <summary>
	/// In this stub, playDirection, enableBeforePlay and disableCondition are ignored and the clip
	/// always plays forward. NGUI's ActiveAnimation instead plays in reverse, forward or toggled as
	/// the direction asks.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		anim.Play(clipName);
		aa.enabled = true;
		return aa;
	}

	public void Reset()
	{
		if (mAnim != null) mAnim.Rewind();
	}

	void Update()
	{
		// In this stub, callWhenFinished is sent on the first Update even while the clip is still
		// playing. NGUI waits for the animation to end.
		enabled = false;
		if (!string.IsNullOrEmpty(callWhenFinished)) SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}
