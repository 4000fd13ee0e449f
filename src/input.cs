// Front pad input: the game pad entered by the main loop, stepped on every vsync.
using System.Collections.Generic;

public static class input
{
	// Entry されたゲームパッド（メインで使うもの）
	public static CGamePad			GamePad		= null;

	static List<CGamePad>			entry_pads	= new List<CGamePad>();
	static bool						pad_enable	= false;

	public static void InitGamePad()
	{
		pad_enable = true;
	}

	public static void EntryGamePad(CGamePad pad)
	{
		if (!entry_pads.Contains(pad)) {
			entry_pads.Add(pad);
		}
		GamePad = pad;
	}

	// VSync ごとのステップ
	public static void GamePadStep()
	{
		if (!pad_enable) {
			return;
		}
		for (int i = 0; i < entry_pads.Count; i++) {
			entry_pads[i].Step(1);
		}
	}

	public static void EndGamePad()
	{
		pad_enable = false;
		entry_pads.Clear();
		GamePad = null;
	}
}
