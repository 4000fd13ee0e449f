/*
 * Reads the sound settings from the system save data and returns a volume of zero when a channel's
 * switch is not 1. It also pushes changed settings to the sound port and the main scene.
 */
using UnityEngine;

public static class user_conf
{
	public static int GetConfigSoundVol() {
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;

		int bgmvol =
			so.BgmSw == 1 ?
			so.BgmVol :
			0 ;
	
		return bgmvol;
	}

	public static int GetConfigSeVol() {
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;

		int sevol =
			so.SeSw == 1 ?
			so.SeVol :
			0;

		return sevol;
	}

	public static void CopySoundOption(SvSoundOption dst, SvSoundOption src) {
		dst.BgmSw = src.BgmSw;
		dst.BgmVol = src.BgmVol;
		dst.SeSw = src.SeSw;
		dst.SeVol = src.SeVol;
	}

	public static void UpdateSystemOption() {
		SvSoundOption so = dq_main.SystemSaveData.SoundOption;
		// Without a sound option, nothing is refreshed.
		if (so == null) return;

		dq_sound.SoundPortVolUpdate();
		mloop.GetMainScene().SoundDefVolUpdate();
	}
}
