// Stand-in for the Google Play licence and expansion-file (OBB) plug-in. It is a licence service
// that can't be reached here: the licence check always ends in failure, no OBB is found, mounted
// or fetched.
public static class GooglePlayDownloader
{
	public const int RESULT_SUCCESS = 0;
	public const int RESULT_FAILED_DOWNLOAD = 1;
	public const int RESULT_FAILED_CONNECTION = 2;
	public const int RESULT_FAILED_SDCARD_FULL = 3;
	public const int RESULT_FAILED_SDCARD_MOUNT = 4;
	public const int RESULT_FAILED_SDCARD_WRITE = 5;
	public const int RESULT_FAILED_MEMORY_FULL = 6;

	public static bool IsUseObb() { return true; }

	public static void CheckLVL() { }

	public static bool IsEnd() { return true; }

	public static int GetResult() { return RESULT_FAILED_CONNECTION; }

	public static bool IsMountObb() { return false; }

	public static void MountObb() { }

	public static string GetExpansionFilePath() { return null; }

	public static string GetMainOBBPath(string expansionFilePath) { return null; }

	public static string GetPatchOBBPath(string expansionFilePath) { return null; }

	public static bool FetchOBB() { return false; }

	public static long GetProgress() { return 0; }

	public static long GetTotal() { return 0; }
}
