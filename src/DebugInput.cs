/*
 * Maps each debug action to a keyboard key, and unlisted actions give KeyCode.None. Both public
 * queries return false for every key, so callers never see debug input through them.
 */
using UnityEngine;

public static class DebugInput
{
	private static KeyCode ConvDebugKey(DebugKey key)
	{
		KeyCode result = KeyCode.None;
		switch (key)
		{
		case DebugKey.DECIDE:
			result = KeyCode.Y;
			break;
		case DebugKey.CANCEL:
			result = KeyCode.N;
			break;
		case DebugKey.SHORTCUT:
			result = KeyCode.D;
			break;
		case DebugKey.ASSETDUMP:
			result = KeyCode.Q;
			break;
		case DebugKey.SCREENSHOT:
			result = KeyCode.S;
			break;
		case DebugKey.FILEBGDUMP:
			result = KeyCode.W;
			break;
		case DebugKey.BATTLE_AUTO_ATTACK:
			result = KeyCode.A;
			break;
		case DebugKey.BATTLE_AUTO_GUARD:
			result = KeyCode.G;
			break;
		case DebugKey.BATTLE_AUTO_TENSION:
			result = KeyCode.T;
			break;
		case DebugKey.DEBUGMENU_OPEN:
			result = KeyCode.M;
			break;
		}
		return result;
	}

	public static bool GetKeyTrig(DebugKey key)
	{
		return false;
	}

	public static bool GetKeyHold(DebugKey key)
	{
		return false;
	}
}
