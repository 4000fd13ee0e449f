using UnityEngine;

// A character of the scene: a moving model with its Unity object (built by UnityCharacter) and
// its alpha.
public class CCharacter : CMotionObject
{
	public UnityCharacter	unityCharacter;
	public Transform		unityRoot;

	protected float			CharaAlpha = 1f;
	protected float			BlurMaskAlpha = 1f;

	// the Unity model was built: it hangs from the character's root
	public void CreateModel(GameObject model, mgCStack stack, string name)
	{
		unityRoot = model.transform;
	}

	public Vector3 GetPosition()	{ return Pos.Pos; }
	public Vector3 GetRotation()	{ return Pos.Rot; }
	public Vector3 GetScale()		{ return Pos.Scale; }

	public float GetCharaAlpha()
	{
		return CharaAlpha;
	}

	public void SetBlurMaskAlpha(float a)
	{
		BlurMaskAlpha = a;
	}
}
