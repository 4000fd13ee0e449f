using UnityEngine;

// Shows an item found on the map: its icon rises over the place for a while, then it is done.
public class CFindItemControl
{
	private const int DISP_FRAME = 60;

	private dqCScene	mScene;
	private bool		mActive;
	private int			mItemNo;
	private Vector3		mPos;
	private int			mCount;
	private Texture		mTexture;
	private Vector4		mUV;

	public void SetScene(dqCScene scene)
	{
		mScene = scene;
	}

	public void Entry(int item_no, Vector3 pos)
	{
		mActive	= true;
		mItemNo	= item_no;
		mPos	= pos;
		mCount	= 0;
	}

	// the icon to show, with its uv rectangle
	public void Draw(Texture tex, float u0, float v0, float u1, float v1)
	{
		mTexture	= tex;
		mUV			= new Vector4(u0, v0, u1, v1);
	}

	public void Step()
	{
		if (!mActive) {
			return;
		}
		mPos.y += 0.5f;
		if (++mCount >= DISP_FRAME) {
			mActive = false;
		}
	}

	public bool IsActive()
	{
		return mActive;
	}

	public void Destroy()
	{
		mActive		= false;
		mTexture	= null;
	}
}
