/*
 * Static entry points for the event script, routed through App.mainEvent and its mScriptData.
 * Stack helpers read and write ScriptStack slots, SetEventScript loads or clears the map script,
 * and RunEvent binds a scene before running a program. The rest expose shared managers, and the
 * party-talk mode lives here as a static id that EdEventMapInit clears.
 */
using UnityEngine;

// The event script's C-style interface: values on the script stack, starting events of the map
// script on the main event, and the managers the script functions share (treasures, party talk).
public static class ScriptFunc
{
	private const int SCRIPT_STACK_NUM = 256;
	private const int SCRIPT_CALL_NUM = 32;

	private static int nowPartyTalkID = -1;		// パーティートーク中の talk_id (-1 : なし)

	private static ScriptFunctionData Data {
		get { return App.mainEvent.mScriptData; }
	}

	public static CTalkMasIdManager TalkMesIdMan {
		get { return Data.mTalkMesIdMan; }
	}

	#region stack
	public static int GetStackInt(ScriptStack stack)		{ return stack.GetInt(); }
	public static float GetStackFloat(ScriptStack stack)	{ return stack.GetFloat(); }
	public static string GetStackString(ScriptStack stack)	{ return stack.GetString(); }
	/// <summary>
	/// Any nonzero int is true, and a float slot is truncated by GetInt first, so 0.5 reads as
	/// false.
	/// </summary>
	public static bool GetStackBool(ScriptStack stack)		{ return stack.GetInt() != 0; }

	public static void SetStack(ScriptStack stack, int val)		{ stack.Set(val); }
	public static void SetStack(ScriptStack stack, float val)	{ stack.Set(val); }
	/// <summary>
	/// Bools are stored as 1 or 0, the form GetStackBool reads back.
	/// </summary>
	public static void SetStack(ScriptStack stack, bool val)	{ stack.Set(val ? 1 : 0); }
	#endregion

	#region event
	public static void InitEvent(CScene scene)
	{
		App.mainEvent.SetScene(scene);
		Data.mEventScene = scene;
	}

	// EDイベント関数の初期化
	public static void EdEventInit()
	{
		Data.mEvInfo = new ED_EVENT_INFO();
		for (int i = 0; i < Data.mEventLocalFlag.Length; i++) {
			Data.mEventLocalFlag[i] = 0;
		}
		for (int i = 0; i < Data.mEventLocalCnt.Length; i++) {
			Data.mEventLocalCnt[i] = 0;
		}
	}

	// マップイベントの初期化
	public static void EdEventMapInit()
	{
		TalkMesIdMan.Initialize();
		Data.mPartyTalkMgr.ClearMessageData();
		nowPartyTalkID = -1;
	}

	// マップのスクリプト (null : なし)
	public static void SetEventScript(byte[] data)
	{
		if (data == null) {
			App.mainEvent.Initialize();
			return;
		}
		// Uses the stack size and call count constants above, and resolves extension calls through
		// the script data's function table.
		App.mainEvent.SetupScript(data, SCRIPT_STACK_NUM, SCRIPT_CALL_NUM, Data.mExtFunc);
	}

	// 1 : the event was started
	public static int RunEvent(int prog_no, CScene scene)
	{
		// The scene is handed to both the main event and the script data before the program runs.
		InitEvent(scene);
		// A true result from RunScript returns 0, and false returns 1.
		return App.mainEvent.RunScript(prog_no) ? 0 : 1;
	}
	#endregion

	public static CTreasureManager GetTreasureManager()
	{
		return Data.mCTreasureManager;
	}

	#region party talk
	public static CPartyTalkMesManager GetPartyTalkMesMan()
	{
		return Data.mPartyTalkMgr;
	}

	public static bool IsPartyTalkMode()
	{
		// Any id of 0 or more counts as talking, while -1 means none.
		return nowPartyTalkID >= 0;
	}

	public static void SetNowPartyTalkID(int talk_id)
	{
		nowPartyTalkID = talk_id;
	}

	public static void PTT_ACTIVE_FNAME(string filename)
	{
		GetPartyTalkMesMan().SetActiveFileName(filename);
	}

	public static void PTT_INTERRUPT_CODE(int code, int mode, float x, float y, float z, float dist)
	{
		CPartyTalkMesManager.INTER_MODE inter_mode = (CPartyTalkMesManager.INTER_MODE)mode;
		// Only the steps mode passes a position and distance, and other modes drop x, y, z and
		// dist.
		if (inter_mode == CPartyTalkMesManager.INTER_MODE.INTER_MODE_STEPS) {
			GetPartyTalkMesMan().SetInterCode(code, inter_mode, new Vector3(x, y, z), dist);
		}
		else {
			GetPartyTalkMesMan().SetInterCode(code, inter_mode);
		}
	}
	#endregion
}
