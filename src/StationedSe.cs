// One bank of resident sound effects: the bank's name and the sound system's bank that holds its pack while it is set.
using UnityEngine;

[System.Serializable]
public struct StationedSe
{
	public string		name;		// 常駐バンク名
	public int			bankID;		// 常駐SEのサウンドバンク

	public void Initialize()
	{
		name = string.Empty;
		bankID = -1;
	}

	public void ClearSe()
	{
		dq_sound.soundSystem.ClearBank(bankID);
		name = string.Empty;
		bankID = -1;
	}
}
