// Save data control: presets applied to the save data, the field BGM kept in it, and the alchemy pot level.
public static class savedata
{
	static int		save_bgm_no		= -1;		// セーブする BGM 番号
	static bool		save_bgm_mcload	= false;	// BGM をロード時に読み直すか
	static int		renkin_level	= 0;		// 錬金釜のレベル（0 は未入手）

	// プリセットに合わせてセーブデータを整える
	public static void SaveDataCtrl(CDqSaveData data, SVCTRL_PRESET preset)
	{
		if (preset == SVCTRL_PRESET.BEGIN) {
			save_bgm_no		= -1;
			save_bgm_mcload	= false;
			renkin_level	= 0;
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

	// 錬金釜のレベル（1～3、0 は使えない）
	public static int CheckRenkinLevel()
	{
		return renkin_level;
	}
}
