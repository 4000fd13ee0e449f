/*
 * Plays short hit effects from a ring of sixteen pooled characters held in dq_battle.btlMainInfo.
 * SetHit places the next slot at the hit point, turned to the camera angle, and restarts its
 * damage motion. Step advances every enabled slot, and Draw renders each one and disables it once
 * its motion rate reaches 1.0. SetScene must supply a scene whose active camera is a CFollowCamera
 * before any SetHit.
 */
using UnityEngine;

/*==============================================================================================*
 | @file	classDq_hiteffect.cls
 | @brief	
 *==============================================================================================*/

/*==============================================================================================*
| @brief	ドラクエヒットクラス
 *==============================================================================================*/
public class CDqHitEffect : CppClass
{
	private const int HIT_EFFECT_NUM = 16;
	
	public int				m_nowEntryNo;
	public	CScene	m_scene;

public void SetHit(sceVu0FVECTOR spos, sceVu0FVECTOR vec, int type)
{
	// The first use of each slot calls Copy on slot 0's character with this slot and
	// stack_cmn_eff; flg_hiteffect then marks the slot so later hits skip this step.
	if(!dq_battle.btlMainInfo.flg_hiteffect[m_nowEntryNo])
	{
		dq_battle.btlMainInfo.flg_hiteffect[m_nowEntryNo] = true;
		dq_battle.btlMainInfo.chr_hiteffect[0].Copy(dq_battle.btlMainInfo.chr_hiteffect[m_nowEntryNo], dq_battle.btlMainInfo.stack_cmn_eff);
	}
	CCharacter2 hit_chr = dq_battle.btlMainInfo.chr_hiteffect[m_nowEntryNo];
	
	/* 回転角の計算 */
	sceVu0FVECTOR angle;
	angle.x = 0;
	angle.y = ((CFollowCamera)m_scene.GetActiveCamera()).GetSetAngle();
	angle.z = 0;
	angle.w = 0;
	
	hit_chr.Enable();
	hit_chr.SetPosition(spos);
	hit_chr.SetRotation(angle);
	hit_chr.ResetMotion();
	hit_chr.SetMotion("ダメージ", MTN.NO_LOOP | MTN.NO_INT);
	
	m_nowEntryNo++;
	// After the sixteenth hit the index wraps to 0, so a seventeenth hit restarts slot 0 even if
	// its effect is still playing.
	if (HIT_EFFECT_NUM <= m_nowEntryNo) m_nowEntryNo = 0;
}

	//==========================================================================
	/*!
	 *
	 *	@brief	更新.
	 *
	 *	@param	なし.
	 *
	 *	@retval	なし.
	 *
	 */
	//==========================================================================
	public void Step()
	{
		int i;
		float dt;
		
		CCharacter2 hit_chr;
		dt = mloop_sub.GetStepRateByFrameRate();
		
		for (i = 0; i < HIT_EFFECT_NUM; i++){
			hit_chr = dq_battle.btlMainInfo.chr_hiteffect[i];
			if (hit_chr == null) continue;
			if (!hit_chr.IsEnable()) continue;
			
			hit_chr.Step(dt);
			hit_chr.DrawStep(1.0f);
		}
	}

	//==========================================================================
	/*!
	 *
	 *	@brief	描画.
	 *
	 *	@param	なし.
	 *
	 *	@retval	なし.
	 *
	 */
	//==========================================================================
	public void Draw()
	{
		CCharacter2 hit_chr;
		
		for (int i = 0; i < HIT_EFFECT_NUM; i++){
			hit_chr = dq_battle.btlMainInfo.chr_hiteffect[i];
			if(hit_chr == null) continue;
			if(!hit_chr.IsEnable()) continue;
			
			hit_chr.DrawDirect();
			
			// Disabling after the draw lets the final frame show once before the slot goes idle.
			if (1.0f <= hit_chr.GetNowMotionRate())
				hit_chr.Disable();
		}
	}

	public void	SetScene(CScene scn)
	{
		m_scene = scn;
	}
	
	public void Initialize()
	{

	}

	
};
