// States of the memo screen loop: load its asset bundle, run, unload.
public enum MorryMemoLoopStatus
{
	LoadAssetBundle,
	WaitLoadAssetBundle,
	Running,
	EndAssetBundle,
	UnloadAssetBundle,
	Exit,
}
