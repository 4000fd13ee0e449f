// More of the control: event battles started from the map, the push control, the Torode control and the pad's stick volume.
using UnityEngine;

public static class dq_ctrl_ext
{
	public enum TORODE_CTRL
	{
		START,
		END,
		CHECK,
	}

	private static bool				RunEventBattle;		// the battle now running is an event battle
	private static bool				RunEventBattleBoot;	// an event battle waits to start
	private static EV_BTL_INFO_SET	RunEventBtlInfo = new EV_BTL_INFO_SET();
	private static bool				PushCtrl;

	public static bool IsRunEventBattle()
	{
		return RunEventBattle;
	}

	public static bool IsRunEventBattleBoot()
	{
		if (!RunEventBattleBoot) {
			return false;
		}
		RunEventBattleBoot = false;
		RunEventBattle = true;
		return true;
	}

	// an event asks for its battle (what to meet, on which battle map): it starts at the main loop's next encounter check
	public static void SetRunEventBattle(EV_BTL_INFO_SET info)
	{
		RunEventBtlInfo.Memcpy(info);
		RunEventBattleBoot = true;
	}

	// the event battle is over
	public static void ExitEventBattle()
	{
		RunEventBattle = false;
	}

	public static EV_BTL_INFO_SET GetRunEventBtlInfo()
	{
		return RunEventBtlInfo;
	}

	public static EV_BTL GetEventBattleMonsterGroupID()
	{
		return RunEventBtlInfo.tile_no;
	}

	public static void ExitPushCtrl()
	{
		PushCtrl = false;
	}

	//-------------------------------------------
	// Torode control: the scene's control chara mode
	public static bool TorodeCtrlBegin(dqCScene scene)
	{
		scene.SetCtrlCharaMode((int)dqCScene.DQ_CTRL.DQ_CTRL_TORODE);
		return true;
	}

	public static void TorodeCtrlEnd(dqCScene scene)
	{
		scene.SetCtrlCharaMode((int)dqCScene.DQ_CTRL.DQ_CTRL_MAIN);
	}

	public static bool IsTorodeCtrl(dqCScene scene)
	{
		return scene.GetCtrlCharaMode() == (int)dqCScene.DQ_CTRL.DQ_CTRL_TORODE;
	}

	// stick volume of the pad (-1..1)
	public static void GetCtrlInputVolume(out float mx, out float my, bool loop)
	{
		mx = 0f;
		my = 0f;
		VirtualPadDir8 pad = FieldGUIManager.GUIPad;
		if (pad == null) {
			return;
		}
		Vector2 dir = pad.direction;
		mx = dir.x;
		my = dir.y;
	}
}
