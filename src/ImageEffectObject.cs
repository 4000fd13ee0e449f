// One image effect of ImageEffectManager: while enabled, RenderImage draws the screen image from src into dst; priority orders the effects.
using UnityEngine;

public abstract class ImageEffectObject
{
	public bool enable { get; private set; }
	public eIMAGE_EFF_PRI priority;

	public void Enable(bool enable = true)
	{
		this.enable = enable;
	}

	public abstract void RenderImage(RenderTexture src, RenderTexture dst);

	public virtual void Release()
	{
		enable = false;
	}
}
