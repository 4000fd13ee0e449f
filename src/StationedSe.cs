// One bank of resident sound effects: the bank's name and the clips kept loaded while it is set.
using UnityEngine;

[System.Serializable]
public struct StationedSe
{
	public string		name;		// 常駐バンク名
	public AudioClip[]	seList;		// 常駐SE

	public void Initialize()
	{
		name = string.Empty;
		seList = null;
	}

	public void ClearSe()
	{
		name = string.Empty;
		seList = null;
	}
}
