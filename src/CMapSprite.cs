public class CMapSprite : CppClass
{
	public string txt;		//!< テクスチャ名部分
	public short tl;			//!< テクスチャ座標Ｘ
	public short tt;			//!< テクスチャ座標Ｙ
	public short tw;			//!< テクスチャ座標Ｗ
	public short th;			//!< テクスチャ座標Ｈ
	public float vx;			//!< 描画座標Ｘ
	public float vy;			//!< 描画座標Ｙ
	public float vw;			//!< 描画座標Ｗ
	public float vh;			//!< 描画座標Ｈ

	public void Initialize()
	{
		txt = null; tl = tt = tw = th = 0;
		vx = 1024f;
		vy = 768f;
		vw = vh = 0f;
	}
}
