using UnityEngine;

// The motion blur of the screen: the image of the frame before is laid over the new one at
// alpha, moved by offset and grown by scale about the centre.
public class MotionBlur : ImageEffectObject
{
	public float	alpha;
	public float	center_x;
	public float	center_y;
	public float	offset_x;
	public float	offset_y;
	public float	scale = 1f;

	private RenderTexture	prev;

	public void Reset()
	{
		prev		= null;
		offset_x	= 0f;
		offset_y	= 0f;
		scale		= 1f;
	}

	public override void RenderImage(RenderTexture src, RenderTexture dst)
	{
		Graphics.Blit(src, dst);
		if (prev != null && alpha > 0f) {
			Graphics.Blit(prev, dst);
		}
		prev = dst;
	}
}
