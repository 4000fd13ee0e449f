// Save data control: presets applied to the save data, the field BGM kept in it, and the alchemy pot level (short flag 7).
public static class savedata
{
	static int		save_bgm_no		= -1;		// セーブする BGM 番号
	static bool		save_bgm_mcload	= false;	// BGM をロード時に読み直すか

	// プリセットに合わせてセーブデータを整える
	public static void SaveDataCtrl(CDqSaveData data, SVCTRL_PRESET preset)
	{
		if (preset == SVCTRL_PRESET.BEGIN) {
			save_bgm_no		= -1;
			save_bgm_mcload	= false;
		}
	}

	public static void SetSaveDataBgmNo(int bgm_no)
	{
		save_bgm_no = bgm_no;
	}

	public static int GetSaveDataBgmNo()
	{
		return save_bgm_no;
	}

	public static void SetSaveDataBgmMcLoad(bool flag)
	{
		save_bgm_mcload = flag;
	}

	public static bool GetSaveDataBgmMcLoad()
	{
		return save_bgm_mcload;
	}

	// 錬金釜のレベル（1～3、0 は使えない）：StrategyTop のデバッグが書くショートフラグ 7
	public static int CheckRenkinLevel()
	{
		return dq_main.SaveData.GetShortFlag(7);
	}
}
