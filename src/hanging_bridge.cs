using UnityEngine;

public static class hanging_bridge
{
	public static BRIDGEINFO[] g_hb_bridgeInfo = mg_memory.NEW_TABLE<BRIDGEINFO>(null, 2);

	public static bool g_hb_bridgeFlag = false;
}
