/*
 * Holds the game's debug switches as public static fields and a set of log helpers. Because the
 * switches are fields rather than constants, any code can change them at run time, and readers see
 * the value current at that moment. Initialize resets the runtime _SUB copies. Each log helper
 * forwards to Unity's Debug log only in builds that define DEBUG_LOG.
 */
using UnityEngine;

// Debug switches of the game (all off in a release build) and the debug-only logs.
public static class DebugDefs
{
	public static string	ASSET_ADDRESS = "";			// asset server address for debug loading ("" : none)
	public static int		FIX_RANDOM_SEED = 0;		// > 0 : random seed fixed to this value
	public static int		SCRIPT_DEBUG_AUTO_KEY_IN_SELECT_BUTTON = 0;	// button picked by auto key-in
	/// <summary>
	/// The switches from here down are plain bools that start as false; nothing in this class sets
	/// them except through Initialize's _SUB copies.
	/// </summary>
	public static bool		BATTLE_100P_RUNAWAY = false;
	public static bool		BATTLE_ACTSPT_LOG_OUT = false;
	public static bool		BATTLE_AUTO_COMMAND = false;
	public static bool		BATTLE_DEBUG = false;
	public static bool		BATTLE_ENEMY_PARAM_DISP = false;
	public static bool		BATTLE_LOG_OUT = false;
	public static bool		BATTLE_PRETENSE = false;
	public static bool		BATTLE_RESET_ACTION = false;
	public static bool		BATTLE_SEMIAUTO_COMMAND = false;
	public static bool		BATTLE_UNUSED_AI_COMMAND = false;
	public static bool		BATTLE_VISCOM_LOG_OUT = false;
	public static bool		FREE_FRAMERATE = false;
	public static bool		MapLogEnable = false;
	public static bool		PS2M_LOG_OUT = false;
	public static bool		RENDER_IMAGE_ON_EVER = false;
	public static bool		SCRIPT_DEBUG_AUTO_KEY_IN_SUB = false;
	public static bool		SCRIPT_DEBUG_HIGH_SPEED = false;
	public static bool		SCRIPT_DEBUG_HIGH_SPEED_SUB = false;
	public static bool		SCRIPT_DEBUG_SCRIPT_INITIAL = false;
	public static bool		SCRIPT_VILL_SCRIPT_DISABLE = false;
	public static bool		SoundBgmMeOff = false;
	public static bool		SoundNotUsePlugin = false;
	public static bool		UI_CHUDANSAVE_ANYWHERE = false;
	public static bool		UI_DEBUG_ALCHEMY_ALL_RECIPE_CREATED = false;
	public static bool		UI_DEBUG_ALCHEMY_ALL_RECIPE_KNOWN = false;
	public static bool		UI_DEBUG_ALCHEMY_ENTER_CERTAINLY = false;
	public static bool		UI_DEBUG_ALCHEMY_RECIPE_STATE = false;
	public static bool		UI_DEBUG_ALCHEMY_VERSION1 = false;
	public static bool		UI_DEBUG_ALCHEMY_VERSION2 = false;
	public static bool		UI_DEBUG_ALCHEMY_VERSION3 = false;
	public static bool		UI_DISP_BTN_ALCHEMYPOT = false;
	public static bool		UI_DISP_BTN_SKILLDIV = false;
	public static bool		UI_DISP_BTN_TEAMORG = false;
	public static bool		UI_FIELDNGUI_SCENE_OFF = false;
	public static bool		UI_GALROVEX_ITEM_KARA_EIGHT = false;
	public static bool		UI_GALROVEX_ITEM_KARA_KUKURU = false;
	public static bool		UI_GALROVEX_ITEM_KARA_YANGASU = false;
	public static bool		UI_GALROVEX_ITEM_KARA_ZESICA = false;
	public static bool		UI_INSTANTIATE_LOG_OUT = false;
	public static bool		UI_LOAD_LOG_OUT = false;
	public static bool		UI_PUT_GUIWINDOW_CREATE_TIME = false;

	// the _SUB switches are the runtime copies that debug keys toggle
	public static void Initialize()
	{
		// The high-speed copy starts from the build-time switch. The auto key-in copy always
		// starts off, whatever state a debug key left it in before.
		SCRIPT_DEBUG_HIGH_SPEED_SUB = SCRIPT_DEBUG_HIGH_SPEED;
		// There is no build-time auto key-in bool to copy, so this copy can only be turned on at
		// run time.
		SCRIPT_DEBUG_AUTO_KEY_IN_SUB = false;
	}

	/// <summary>
	/// With the Conditional attribute, the compiler drops every call to this method, including the
	/// evaluation of its argument, from code compiled without DEBUG_LOG. A string built for the
	/// message therefore costs nothing in such builds.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void CharaLog(string msg) { Debug.Log(msg); }

	/// <summary>
	/// This helper works the same way but logs at warning level.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void CharaLogWarning(string msg) { Debug.LogWarning(msg); }

	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void DbgCamChgLog(string msg) { Debug.Log(msg); }

	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void MovieLog(string msg) { Debug.Log(msg); }

	/// <summary>
	/// Like the helpers above, sound messages appear only in DEBUG_LOG builds.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_LOG")]
	public static void SoundLog(string msg) { Debug.Log(msg); }
}
