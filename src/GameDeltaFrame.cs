/*
 * Converts Unity's frame time into frame counts and ratios against a 30 fps base. Step must run
 * once per frame. It adds Time.deltaTime to a carry, takes the rounded number of 30 fps frames and
 * keeps the remainder. CalcDelta then derives the multipliers that the ADJUSTRATE methods return.
 */
using UnityEngine;

public static class GameDeltaFrame 
{
	public const int PS2_FPS = 30;
	public const float PS2_FPS_F = 30.0f;
    private static float mDeltaTime;
    private static float mModTime;
    private static int mDeltaFrame;

    /// <summary>
    /// 現在のフレームと30フレームの割合
    /// </summary>
    private static float mDeltaPer60;

    /// <summary>
    /// 30フレームと現在のフレームの割合。
    /// PS2でいう1/60 秒に対しての残り時間
    /// </summary>
    private static float m60PerDelta;

    public static void Init()
    {
        mModTime = 0f;
        mDeltaTime = Time.deltaTime;
        mDeltaFrame = 0;
        CalcDelta();
    }

    public static void Step()
    {
        mDeltaTime = Time.deltaTime;
        mModTime += mDeltaTime;
        // At 0.02 s per frame, a carry of 0.02 gives 0.6, which rounds to 1 frame, and the carry
        // becomes about -0.0133. The next frame's carry of 0.0067 gives 0 frames. The carry can
        // therefore go negative.
        mDeltaFrame = (int)Mathf.Round(mModTime * PS2_FPS_F);
        mModTime -= mDeltaFrame / PS2_FPS_F;
		CalcDelta();
    }

    private static void CalcDelta()
    {
		float nowFrame;
		nowFrame = (float)1.0f / mDeltaTime;
		// At 60 fps nowFrame is 60, so mDeltaPer60 is 2 and m60PerDelta is 0.5, which becomes 0.51
		// after the offset below.
		mDeltaPer60 = nowFrame / PS2_FPS_F;
		m60PerDelta = PS2_FPS_F / nowFrame;
		//値を補正
		m60PerDelta += 0.01f;
	}

	public static float GetDeltaTime()
	{
		return mDeltaTime;
	}

	public static int GetDeltaFrame()
	{
		return mDeltaFrame;
	}

	/// <summary>
	/// 30fps基準で動いているものを60fpsで動いてるとし
	/// 同等扱いの数になるように乗算する値を返却する
	/// </summary>
	/// <returns></returns>
	public static float MOTSPEED_ADJUSTRATE()
	{
		return (m60PerDelta);
	}
	public static float MOTSPEED_ADJUSTRATE(float _o)
	{
		return (m60PerDelta * _o);
	}
	/// <summary>
	/// dtを変えて、特定の値を補完する必要がある場合
	/// </summary>
	public static int TIMESPEED_ADJUSTRATE(int _o)
	{
		return (int)(_o * mDeltaPer60);
	}
	public static float TSPEED_ADJUSTRATE_F(float _o)
	{
		return (mDeltaPer60 * _o);
	}
}
