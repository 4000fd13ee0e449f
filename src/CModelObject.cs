/*
 * Adds visibility state on top of mgCModel: an enable switch plus a CObjectDrawFlag holding
 * draw-off bits, distance clip limits and an alpha fade. DrawStep is the per-frame update. It
 * measures camera distance, folds the clip result into the draw-off bits, advances the fade, then
 * calls the unityCharacter's DrawStep if one is set. PreDraw and the CheckDraw variants then read
 * the draw-off bits and fade count that DrawStep last left.
 */
using UnityEngine;

public class CModelObject : mgCModel
{
	protected bool EnableFlag;

	protected CObjectDrawFlag DrawFlag = new CObjectDrawFlag();

	public CModelObject()
	{
	}

	/// <summary>
	/// Returns 0 when distance clipping is off, which is harmless because CheckDistClip passes
	/// whenever DistClipFlag is false. Otherwise Pos.Pos is treated as local to the reference frame
	/// when that frame tests true, and converted to world space before measuring.
	/// </summary>
	protected virtual float GetClipDist()
	{
		if (!this.DrawFlag.DistClipFlag)
		{
			return 0f;
		}
		mgCFrame refFrame = base.GetRefFrame();
		if (!refFrame)
		{
			return mglib.mgGetDrawManager().GetDistFromCamera(this.Pos.Pos);
		}
		refFrame.GetWorldPosition(out Vector3 v, this.Pos.Pos);
		return mglib.mgGetDrawManager().GetDistFromCamera(v);
	}

	protected virtual bool PreDraw()
	{
		return this.DrawFlag.AllFlagCheck();
	}

	/// <summary>
	/// While a fade is running, AllFlagCheck ignores draw-off bits and distance and only asks
	/// whether the fade count is nonzero. CheckDrawFlag below skips that fade rule.
	/// </summary>
	protected bool CheckDraw(float dist)
	{
		return this.IsEnable() && this.DrawFlag.AllFlagCheck(dist);
	}

	protected bool CheckDrawFlag(float dist)
	{
		return this.IsEnable() && this.DrawFlag.DrawCheck() && this.DrawFlag.CheckDistClip(dist);
	}

	public bool IsEnable()
	{
		return this.EnableFlag;
	}

	public void Enable()
	{
		this.EnableFlag = true;
	}

	public void Disable()
	{
		this.EnableFlag = false;
	}

	public void SetEnable(bool flag)
	{
		this.EnableFlag = flag;
	}

	public void Show(bool flag)
	{
		this.SetEnable(flag);
	}

	/// <summary>
	/// Bits accumulate by OR, and any bit left set hides the object. The highest bit is rewritten
	/// by DistClip on every DrawStep.
	/// </summary>
	public void SetDrawOffFlag(uint flag)
	{
		this.DrawFlag.SetDrawOffFlag(flag);
	}

	public void ResetDrawOffFlag(uint flag)
	{
		this.DrawFlag.ResetDrawOffFlag(flag);
	}

	public uint GetDrawOffFlag()
	{
		return this.DrawFlag.GetDrawOffFlag();
	}

	public CObjectDrawFlag GetDrawFlag()
	{
		return this.DrawFlag;
	}

	public bool GetFadeFlag()
	{
		return this.DrawFlag.AlphaFadeFlag;
	}

	public bool GetDistClipFlag()
	{
		return this.DrawFlag.DistClipFlag;
	}

	public float GetNearDist()
	{
		return this.DrawFlag.NearClipDist;
	}

	public float GetFarDist()
	{
		return this.DrawFlag.FarClipDist;
	}

	public void SetFadeFlag(bool flag)
	{
		this.DrawFlag.AlphaFadeFlag = flag;
	}

	public void SetDistClipFlag(bool flag)
	{
		this.DrawFlag.DistClipFlag = flag;
	}

	public void SetNearDist(float d)
	{
		this.DrawFlag.NearClipDist = d;
	}

	public void SetFarDist(float d)
	{
		this.DrawFlag.FarClipDist = d;
	}

	public void SetFadeInStep(float s)
	{
		this.DrawFlag.AlphaFadeStepOn = s;
	}

	public void SetFadeOutStep(float s)
	{
		this.DrawFlag.AlphaFadeStepOff = s;
	}

	public virtual void DrawStep(float step = 1f)
	{
		// Clipping runs before FadeStep so the draw-off bits FadeStep reads already include the
		// distance result. An object leaving the clip range then fades out.
		float clipDist = this.GetClipDist();
		this.DrawFlag.DistClip(clipDist);
		CCharacter cCharacter = (CCharacter)this;
		// A step of zero or less leaves the fade where it is.
		if (step > 0f)
		{
			this.DrawFlag.FadeStep(step);
		}
		if (cCharacter.unityCharacter)
		{
			cCharacter.unityCharacter.DrawStep(cCharacter);
		}
	}

	public virtual float GetFadeAlpha()
	{
		return this.DrawFlag.GetFadeAlpha();
	}

	public virtual float GetFadeAlpha_pm()
	{
		return this.DrawFlag.GetFadeAlpha_pm();
	}

	/// <summary>
	/// A disabled object gets a fade count of 0.
	/// </summary>
	public void ResetAlphaFade()
	{
		this.DrawFlag.ResetAlphaFade(this.IsEnable());
	}

	public virtual bool CheckDraw()
	{
		float clipDist = this.GetClipDist();
		return this.CheckDraw(clipDist);
	}

	public virtual int DrawDirect()
	{
		if (!this.PreDraw())
		{
			return 0;
		}
		return 0;
	}

	public virtual int Draw()
	{
		if (!this.PreDraw())
		{
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// Copies from this object into obj, not the other way round.
	/// </summary>
	public void Copy(CModelObject obj, mgCStack stack = null)
	{
		base.Copy(obj, stack);
		obj.EnableFlag = this.EnableFlag;
		obj.DrawFlag.CopyFrom(this.DrawFlag);
	}

	public void InitModelObject()
	{
		this.InitModel();
		this.EnableFlag = true;
		this.DrawFlag.InitDrawFlag();
	}

	public virtual void InitObject()
	{
		this.InitModelObject();
	}
}
