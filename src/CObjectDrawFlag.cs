/// <summary>
/// Holds one object's visibility rules: a bit set of draw-off reasons, optional near and far
/// distance limits, and an alpha fade counter between 0 and 1. DistClip turns the distance test
/// into the highest draw-off bit. FadeStep then moves the counter toward shown or hidden depending
/// on whether any draw-off bit is set. AllFlagCheck and the GetFadeAlpha methods read the result.
/// </summary>
public class CObjectDrawFlag : CppClass
{
	public const int DCLIP_CENTER = 0;

	public const int DCLIP_BOX = 1;

	private uint DrawOff;

	public bool DistClipFlag;

	public int DistClipType;

	public float FarClipDist;

	public float NearClipDist;

	public bool AlphaFadeFlag;

	public float AlphaFadeCnt;

	public float AlphaFadeStepOn;

	public float AlphaFadeStepOff;

	public CObjectDrawFlag()
	{
	}

	public bool DrawCheck()
	{
		return this.DrawOff == 0u;
	}

	public bool AllFlagCheck(float dist)
	{
		if (this.AlphaFadeFlag)
		{
			return this.AlphaFadeCnt != 0f;
		}
		return this.DrawCheck() && this.CheckDistClip(dist);
	}

	public bool AllFlagCheck()
	{
		if (this.AlphaFadeFlag)
		{
			return this.AlphaFadeCnt != 0f;
		}
		return this.DrawCheck();
	}

	public void SetDrawOffFlag(uint flag)
	{
		this.DrawOff |= flag;
	}

	public void ResetDrawOffFlag(uint flag)
	{
		this.DrawOff &= ~flag;
	}

	public uint GetDrawOffFlag()
	{
		return this.DrawOff;
	}

	/// <summary>
	/// Stores the distance result in the highest draw-off bit (2^31), setting it when the test
	/// fails and clearing it when it passes.
	/// </summary>
	public bool DistClip(float dist)
	{
		bool flag = this.CheckDistClip(dist);
		if (!flag)
		{
			this.SetDrawOffFlag(2147483648u);
		}
		else
		{
			this.ResetDrawOffFlag(2147483648u);
		}
		return flag;
	}

	public bool CheckDistClip(float dist)
	{
		// Passes when clipping is off; otherwise any limit of zero or less is ignored. With near
		// -1 and far 100, a distance of 50 passes and 150 fails.
		return (!this.DistClipFlag || ((this.FarClipDist <= 0f || dist <= this.FarClipDist) && (this.NearClipDist <= 0f || dist >= this.NearClipDist))) && true;
	}

	public void SetFadeSpeed(FADE_SP_TYPE t)
	{
		xobject.GetFadeSpeedRate(t, out this.AlphaFadeStepOn, out this.AlphaFadeStepOff);
	}

	public float GetFadeAlpha()
	{
		if (this.AlphaFadeFlag && this.AlphaFadeCnt >= 0f)
		{
			return this.AlphaFadeCnt;
		}
		return 1f;
	}

	public float GetFadeAlpha_pm()
	{
		if (this.AlphaFadeFlag && this.AlphaFadeCnt >= 0f)
		{
			return this.AlphaFadeCnt;
		}
		// Unlike GetFadeAlpha, outside a running fade a count of 0 or below gives 0, so a finished
		// fade-out reads 0 rather than 1.
		if (this.AlphaFadeCnt <= 0f)
		{
			return 0f;
		}
		return 1f;
	}

	public void ResetAlphaFade(bool flag = true)
	{
		if (!flag)
		{
			this.AlphaFadeCnt = 0f;
			return;
		}
		if (this.DrawCheck())
		{
			this.AlphaFadeCnt = 1f;
		}
		else
		{
			this.AlphaFadeCnt = 0f;
		}
		// When enabled, the count ends at -1, which FadeStep reads as unset and reseeds.
		this.AlphaFadeCnt = -1f;
	}

	public bool FadeStep(float step = 1f)
	{
		if (!this.AlphaFadeFlag)
		{
			return false;
		}
		bool flag = this.DrawCheck();
		if (this.AlphaFadeCnt < 0f)
		{
			// A shown object with a nonnegative in-step starts at 0, and a hidden one with a
			// nonnegative out-step starts at 1, so the fade crosses the whole range.
			this.AlphaFadeCnt = ((!flag || this.AlphaFadeStepOn >= 0f) && (flag || this.AlphaFadeStepOff < 0f)) ? 0f : 1f;
		}
		if (flag)
		{
			// With AlphaFadeStepOn 0.25 and step 1, a count starting at 0 reaches 1 on the fourth
			// call. That clamps it, ends the fade and returns true.
			this.AlphaFadeCnt += this.AlphaFadeStepOn * step;
			if (this.AlphaFadeCnt >= 1f)
			{
				this.AlphaFadeCnt = 1f;
				this.AlphaFadeFlag = false;
				return true;
			}
		}
		else
		{
			this.AlphaFadeCnt -= this.AlphaFadeStepOff * step;
			if (this.AlphaFadeCnt <= 0f)
			{
				this.AlphaFadeCnt = 0f;
				this.AlphaFadeFlag = false;
				return true;
			}
		}
		return false;
	}

	public void InitDrawFlag()
	{
		this.DrawOff = 0u;
		this.DistClipType = 0;
		// A value of -1 disables both clip limits until they are set.
		this.FarClipDist = -1f;
		this.NearClipDist = -1f;
		this.AlphaFadeFlag = false;
		this.AlphaFadeCnt = 0f;
		this.SetFadeSpeed(FADE_SP_TYPE.FADE_SP_DEF);
		this.DistClipFlag = false;
	}

	/// <summary>
	/// DrawOff is not copied, so the destination keeps its own draw-off bits.
	/// </summary>
	public void CopyFrom(CObjectDrawFlag src)
	{
		this.DistClipFlag = src.DistClipFlag;
		this.DistClipType = src.DistClipType;
		this.FarClipDist = src.FarClipDist;
		this.NearClipDist = src.NearClipDist;
		this.AlphaFadeFlag = src.AlphaFadeFlag;
		this.AlphaFadeCnt = src.AlphaFadeCnt;
		this.AlphaFadeStepOn = src.AlphaFadeStepOn;
		this.AlphaFadeStepOff = src.AlphaFadeStepOff;
	}
}
