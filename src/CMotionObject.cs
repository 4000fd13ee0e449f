/*
 * Gives a model object a motion manager and keeps the manager and any Unity-side character in
 * step. SetMotion changes the motion in the manager. When the object is a CCharacter with a
 * unityCharacter, the same motion is also sent there by name. StepMotion advances the manager and
 * then calls DriveMotion, which poses the model from each motion control's current key. InitObject
 * runs InitMotionObject, which sets up the model first and then the manager.
 */
using System;
using Mathf=System.Math;
using Boolean=System.Boolean;
using String=System.String;

public class CMotionObject : CModelObject
{
	//モーションコントロール
	protected CMotionManager	MotionMngr=new CMotionManager();
public CMotionObject(){}
	public CMotionManager GetMotionManager(){
		return(MotionMngr);
	
	}
	public void Copy(CMotionObject obj,mgCStack stack=null)
	{
		base.Copy(obj,stack);
		MotionMngr.Copy(ref obj.MotionMngr,stack);
		
	}
	public void SetMotion(string name,MTN type=MTN.REPEAT)
	{
		MotionMngr.SetAllMotion(name,type);
		var chara = this as CCharacter;
		// The cast gives null for objects that are not characters, so only characters that have a
		// Unity counterpart get the motion forwarded.
		if(chara && chara.unityCharacter!=null)
		{
			chara.unityCharacter.SetMotion(name,type);
		}
	}
	public void SetMotion(int motion_id,MTN type=MTN.REPEAT)
	{
		MotionMngr.SetAllMotionID(motion_id,type);

		var chara = this as CCharacter;
		if(chara && chara.unityCharacter!=null)
		{
			// The Unity side is driven by motion name, so the numeric ID is turned into a name
			// through the manager.
			var motionName = MotionMngr.GetMotionName(motion_id);
			chara.unityCharacter.SetMotion(motionName,type);
		}
	}
	public virtual void ResetMotion()
	{
		MotionMngr.ResetMotion();
	}
	//モーションを+stepする
	public void StepMotion(float step=1.0f)
	{
		MotionMngr.StepMotion(step);
		// Without this call, the model would keep the pose of the previous key until the next
		// DriveMotion.
		DriveMotion();
		
	}
	//今のモーションの最終キーかどうかチェック
	public bool CheckMotionEnd()
	{
		return(MotionMngr.CheckMotionEnd());
	
	}
	//現在、モーションが未設定かどうかチェック
	public bool CheckMotionNot()
	{
		return(MotionMngr.CheckMotionNot());
	
	}
	//現在のtypeモーションの状態チェック
	public MTN_ST GetNowMotionStatus()
	{
		return(MotionMngr.GetNowMotionStatus());
	
	}
	//モデルを今のモーション設定位置まで移動
	public void DriveMotion()
	{
		CList<CMotionControl> list=MotionMngr.GetList();
		if(list==null)return;
		// Walks every control in the list and skips nodes that hold no data, so several motion
		// controls can each pose the same model in list order.
		for(;list!=null;list=list.GetNext())
		{
			CMotionControl	mc=list.pGetData();
			if(mc==null)continue;
			
			CMotionControl.MotionInfo	info;
			mc.GetNowMotionInfo(out info);
			if(info.change_motion==false)
			{
				//モーション補間なし
				motion.DriveMotion(this ,info.now_motion ,info.now_key);
			}
			else
			{
				//モーション補間
				motion.DriveMotion(this
					 ,info.now_motion
					 ,info.now_key
					 ,info.next_motion
					 ,info.next_key
					 ,info.change_alpha);
			}
		}
	}
	//初期化
	public void InitMotionObject()
	{
		//モデルの初期化
		InitModelObject();
		//モーションの初期化
		MotionMngr.InitMotionManager();
	
	}
	public override void InitObject()
	{
		InitMotionObject();
	}
	
}
