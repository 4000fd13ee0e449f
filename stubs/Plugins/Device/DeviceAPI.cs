// Stand-in for the device plug-ins (BatteryAPI, FreeSpaceAPI, DepthBitsAPI, LanguageSettingAPI,
// JCloudDocumentError): each answers as a device would.
using System.Globalization;
using System.IO;
using UnityEngine;

public class BatteryInfo
{
	public enum State { Discharging, Charging }

	public float level;
	public State state;
}

public static class BatteryAPI
{
	// A full battery running on its own charge.
	public static BatteryInfo GetBatteryInfo()
	{
		return new BatteryInfo { level = 1f, state = BatteryInfo.State.Discharging };
	}
}

public static class FreeSpaceAPI
{
	static string mPath;

	public static void InitFreeSpaceAPI()
	{
		mPath = Application.persistentDataPath;
	}

	// Free space in KB of the drive that holds the save data.
	public static int GetAvailableFreeSpace()
	{
		if (mPath == null) InitFreeSpaceAPI();
		long kb = new DriveInfo(Path.GetFullPath(mPath)).AvailableFreeSpace / 1024;
		return kb > int.MaxValue ? int.MaxValue : (int)kb;
	}
}

public static class DepthBitsAPI
{
	public static bool DepthBufferIs24Bits() { return true; }
}

public static class LanguageSettingAPI
{
	// 0 for traditional Chinese (Taiwan, Hong Kong, Macau, Hant), 1 for simplified.
	public static int GetChineseLanguageSetting()
	{
		string name = CultureInfo.CurrentUICulture.Name;
		return (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO")) ? 0 : 1;
	}
}

public struct JCloudDocumentError { }
