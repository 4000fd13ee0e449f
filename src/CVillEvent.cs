/*
 * Village NPC event that runs its script only once both unique_id and chara_id are set, and passes
 * itself to the script as the argument.
 */
using UnityEngine;

/// <summary>
/// 村人NPC用のスクリプトイベント
/// </summary>
public class CVillEvent : CEvent
{
	public enum ACT {
		ACT_FREE = 0,
		ACT_STAND,
		ACT_TALK,
		ACT_SP,
		ACT_MAX
	}

	public  int unique_id;
	public  int chara_id;

	public int action;
	public int talk_cnt;

	public int prog_no;

	public int code;
	public CCPoly pPoly;


	public CVillEvent()
	{
		Initialize();
	}

	public override bool Step()
	{
		if (unique_id <= -1 || chara_id <= -1) {
			return true;
		}

		return base.Step(this);
	}

	public CScene scene
	{
		get { return mScene; }
		set { mScene = value; }
	}

	// パラメータ初期化
	public void Initialize()
	{
		// This Initialize hides CEvent.Initialize rather than overriding it. CEvent's constructor
		// therefore resets mScene and mProg_no, and this constructor then clears the NPC fields,
		// leaving mProg_no alone.
		unique_id = -1;
		chara_id = -1;
		action = 0;
		talk_cnt = 0;
	}

}
