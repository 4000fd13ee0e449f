using UnityEngine;

// The cross fade of the screen: the screen captured at its start is laid over the new one, at
// rate (1 : only the old screen, 0 : only the new).
public class CrossFade : ImageEffectObject
{
	public float			rate;
	private RenderTexture	capture;

	public void Capture()
	{
		ImageEffectManager.GetInstance().CopyCaptureImage(ref capture);
	}

	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit(src, dst);
		if (capture != null && rate > 0f) {
			Graphics.Blit(capture, dst);
		}
	}
}
