/*
 * Pool of eight copies cloned from one loaded model. Creat spawns them one at a time, Draw shows
 * them with a fade, and Step moves and widens them. cnt is each slot's remaining life, and a slot
 * with cnt at or below 0 is free. Initialize must find the pack entry before Draw is used, since
 * that is where the copies are made.
 */
using UnityEngine;


public class CZanpaEffect
{
	#region field
	protected float delay;
	protected Vector3[] pos = new Vector3[8];
	protected float[] rot = new float[8];
	protected Vector3[] scl = new Vector3[8];
	protected float[] cnt = new float[8];

	protected CCharacter2 origin_chr = new CCharacter2();
	protected CCharacter2[] chr = new CCharacter2[8];
	#endregion

	public CZanpaEffect()
	{
	}

	~CZanpaEffect()
	{
		Exit();
	}

	public void Initialize(FileBytePtr read_buf, mgCStack stack)
	{
		int size;
		// If the pack entry is missing, nothing is loaded and the slots stay empty.
		FileBytePtr pack = @file.GetPackFile(read_buf, "sh_zan.chr", out size);

		if ( pack )
		{
			btl_cmn.sLoadInfo.Init();
			btl_cmn.sLoadInfo.pack = pack;
			btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
			btl_cmn.sLoadInfo.model_stack = stack;
			btl_cmn.sLoadInfo.motion_stack = stack;
			btl_cmn.sLoadInfo.ol_flag = false;
		
			origin_chr = new CCharacter2();
			origin_chr.Initialize(true);
			origin_chr.LoadChrFile(btl_cmn.sLoadInfo);

			this.delay = 0;
			for ( int i = 0; i < 8; i++ )
			{
				chr[i] = new CCharacter2();
				chr[i].Initialize(true);
				origin_chr.Copy(chr[i], stack);
				cnt[i] = -1;
			}
		}
	}

	public void Exit()
	{
		if ( origin_chr != null )
		{
			origin_chr.DeleteChara();
			origin_chr = null;
		}

		for ( int i = 0; i < 8; i++ )
		{
			if ( chr[i] != null )
			{
				chr[i].DeleteChara();
				chr[i] = null;
			}
		}
	}

	public void Creat(float r)
	{
		// At 30 fps the delay drops by 1 per call, so the 8 set on a spawn allows the next one 8
		// calls later; at 60 fps it takes 16 calls.
		this.delay -= 30.0f / App.FixedFrameRate;
		if ( this.delay > 0 )
			return;

		for ( int i = 0; i < 8; i++ )
		{
			// Only the first free slot is used, and break keeps it to one spawn per call.
			if ( this.cnt[i] <= 0 )
			{
				this.pos[i].x = mg_calc.mgRnd() * 10 - 5;
				this.pos[i].y = 0;
				this.pos[i].z = mg_calc.mgRnd() * 10 - 5;
				this.rot[i] = r;
				this.scl[i].x = 2.5f + mg_calc.mgRnd() * 1.0f;
				this.scl[i].y = 1.0f;
				this.scl[i].z = 2.5f + mg_calc.mgRnd() * 1.0f;
				this.cnt[i] = 50;
				this.delay = 8;
				break;
			}
		}
	}

	public void Draw(Vector3 bp)
	{
		for ( int i = 0; i < 8; i++ )
		{
			CCharacter2 cp = chr[i];
			if ( !cp.IsEnable() )
				continue;

			if ( this.cnt[i] <= 0 )
				continue;

			Vector3 pos;
			mg_calc.mgAddVector(out pos, this.pos[i], bp);
			pos.y += 20;
			cp.SetPosition(pos);
			cp.SetRotation(0, this.rot[i], 0);
			cp.SetScale(this.scl[i]);
			float f;
			// Fully opaque until cnt reaches 10, then a linear fade: cnt 5 gives alpha 0.5.
			if ( this.cnt[i] > 10 )
				f = 1.0f;
			else
				f = this.cnt[i] / 10.0f;

			cp.SetCharaAlpha(f);
			cp.DrawStep(1.0f);
			cp.DrawDirect();
		}
	}

	public void Step(Vector3 v)
	{
		Vector3 v2 = v * 0.2f;

		for ( int i = 0; i < 8; i++ )
		{
			if ( this.cnt[i] <= 0 )
				continue;

			// Each live copy drifts against v by a fifth of it and widens by 0.07 per step in x
			// and z.
			this.pos[i] -= v2;
			this.scl[i].x += 0.07f;
			this.scl[i].z += 0.07f;
			// At 30 fps cnt falls by 0.7 per step, so a life of 50 lasts 72 steps.
			this.cnt[i] -= 21f / App.FixedFrameRate;
		}
	}
};
