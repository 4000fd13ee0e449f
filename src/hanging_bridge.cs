using UnityEngine;

public static class hanging_bridge
{
	public static BRIDGEINFO[] g_hb_bridgeInfo = mg_memory.NEW_TABLE<BRIDGEINFO>(null, 2);

	public static bool g_hb_bridgeFlag = false;

	static CBridge g_hb_bridge;

	// a map load: the map's hanging bridge, a placed part holding the plank piece ("hasi") whose bones
	// CBridge moves, is set up on it
	public static void SetupBridge(dqCScene scene, CMap map)
	{
		g_hb_bridgeFlag = false;
		if (map == null) {
			return;
		}
		int num;
		CMapParts[] parts = map.GetPlacePartsTable(out num);
		for (int i = 0; i < num && parts[i] != null; i++) {
			if (parts[i].SearchPiece("hasi") != null) {
				g_hb_bridge = new CBridge();
				g_hb_bridge.SetUp(map, parts[i].GetPartsID(), scene);
				g_hb_bridgeFlag = true;
				break;
			}
		}
	}

	// a frame of the main loop: the control chara on the bridge stands on its planks, its step swings it
	public static void StepBridge(dqCScene scene)
	{
		CCharacter2 chara = scene.GetControlChara();
		if (!g_hb_bridgeFlag || !chara) {
			return;
		}
		BRIDGEINFO inf = g_hb_bridgeInfo[0];
		Vector3 pos = chara.GetPosition();
		inf.swing = inf.on && (pos.x != inf.pos.x || pos.z != inf.pos.z);
		inf.swing_amp = 1f;
		inf.pos = pos;
		g_hb_bridge.OnChara(g_hb_bridgeInfo, 1, scene);
		if (inf.on) {
			chara.SetPosition(inf.pos);
		}
		g_hb_bridge.Update();
	}
}
