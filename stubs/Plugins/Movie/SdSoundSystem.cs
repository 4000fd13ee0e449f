// Stand-in for the native sound plug-in that plays movie sound: every control call is taken and
// nothing is output.
public static class SdSoundSystem
{
	public static void SdSoundSystem_SoundCtrl_SetVolume(int soundID, float volume, int fadeTime) { }

	public static void SdSoundSystem_SoundCtrl_Start(int soundID, int fadeTime) { }

	public static void SdSoundSystem_SoundCtrl_Stop(int soundID, int fadeTime) { }

	public static void SdSoundSystem_SoundCtrl_SetPause(int soundID, int pause, int fadeTime) { }
}
