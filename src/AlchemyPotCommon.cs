/*
 * Runs the screen transition into and out of the alchemy pot. It picks the pot window prefab from
 * the saved level and pairs each screen fade with a BGM stream fade. The field BGM is faded out
 * and stopped, then a stream on handle 5 is created and played for the pot. On leaving, that
 * stream is faded, stopped and deleted, and the field BGM on handle 0 fades back in.
 * FadeOutAlchemyPot and FadeInField both fetch and tear down handle 5, so FadeInAlchemyPot must
 * have created it first.
 */
using UnityEngine;

public class AlchemyPotCommon
{
	public const float BLACK_FADE_TIME = 1.2f;

	public void SetVisualAlchemyPot(AlchemyPot alchemyPot)
	{
		// Version2 and Version3 both pick the Gama3 prefab. Any other level leaves
		// windowPrefabFilename unchanged, but the real filename is still refreshed below.
		nsAlchemyPot.AlchemyPotVersion alchemyPotVersion = (nsAlchemyPot.AlchemyPotVersion)savedata.CheckRenkinLevel();
		if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version1)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama1";
		}
		else if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version2)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama3";
		}
		else if (alchemyPotVersion == nsAlchemyPot.AlchemyPotVersion.Version3)
		{
			alchemyPot.windowPrefabFilename = "Renkin/Renkin_Gama3";
		}
		alchemyPot.UpdateRealWindowPrefabFilename();
	}

	public void FadeOutField(ref SND_ID sndId)
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		CStrmObj activeBGMStream = scene.GetActiveBGMStream();
		int handle = activeBGMStream.GetHandle();
		// The field BGM fade is waited out before the SP sound loads and the screen fade starts.
		snd_strm.VolFadeOut(handle, 1.2f, 0f, 0f, -1f);
		snd_strm.VolFadeWait(handle);
		FileBytePtr src;
		src = new FileBytePtr();
		int size = 0;
		// If the file does not load, the SP port is left alone and sndId keeps its incoming value.
		if (@file.LoadFile2("snd2/sp/SP_300.snd", ref src, out size))
		{
			snd_mngr.sndInitPort(SND_PORT.SP);
			sndId = snd_mngr.sndLoadSound(SND_PORT.SP, src);
		}
		int fade_frm = 36;
		// The 36-frame length is rescaled by the game's time-speed rate before it drives the
		// screen fade.
		fade_frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fade_frm);
		mloop.GetMainScene().FadeOut(fade_frm, 0f, 0f, 0f, true);
	}

	public void StopStream()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		CStrmObj activeBGMStream = scene.GetActiveBGMStream();
		int handle = activeBGMStream.GetHandle();
		scene.StopStreamBGM();
		snd_strm.VolFadeReset(handle);
	}

	public void FadeInAlchemyPot()
	{
		CStrmManager strmManager = mloop.GetStrmManager();
		BytePtr buff = new BytePtr();
		// 6401 is 102400 >> 4 plus one, the same rounding the other files apply to a byte size
		// before allocating.
		buff.bytes = new byte[6401];
		strmManager.AllocStrmBuff(eSTRMHDL_ID.STRM_HDL_ID_5, buff, 102400);
		strmManager.CreateStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 2);
		strmManager.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_5, dq_sound.GetSoundVolumeBGM());
		string filename = string.Empty;
		dq_sound.GetStreamBGMFile(out filename, 18);
		strmManager.OpenStrm(eSTRMHDL_ID.STRM_HDL_ID_5, filename, true);
		strmManager.PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1f, -1);
		// Read timing drops to 0.6 while the pot stream plays. FadeOutAlchemyPot sets it back to
		// 0.75, the STREAM_READ_TIMING_DEF value.
		strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.6f);
		int fade_frm = 36;
		fade_frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fade_frm);
		mloop.GetMainScene().FadeIn(fade_frm);
	}

	public void FadeOutAlchemyPot()
	{
		snd_mngr.sndInitPort(SND_PORT.SP);
		CStrmManager strmManager = mloop.GetStrmManager();
		CStrmObj cStrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		int handle = cStrmObj.GetHandle();
		snd_strm.VolFadeOut(handle, 1.2f, 0f, 0f, -1f);
		snd_strm.VolFadeWait(handle);
		strmManager.StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		snd_strm.VolFadeReset(handle);
		strmManager.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.75f);
		int fade_frm = 36;
		fade_frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fade_frm);
		mloop.GetMainScene().FadeOut(fade_frm, 0f, 0f, 0f, true);
	}

	public void FadeInField()
	{
		dqCScene mainScene = mloop.GetMainScene();
		snd_mngr.sndInitPort(SND_PORT.SP);
		CStrmManager strmManager = mloop.GetStrmManager();
		CStrmObj cStrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		// Handle 5 is deleted and its sync waited on before the field BGM on handle 0 fades back
		// in.
		strmManager.DeleteStrm(eSTRMHDL_ID.STRM_HDL_ID_5);
		strmManager.SyncStrm(eSTRMHDL_ID.STRM_HDL_ID_5, eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
		cStrmObj = strmManager.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_0);
		snd_strm.VolFadeIn(cStrmObj.GetHandle(), 1.2f, 0.01f, 1f, 0f);
		mainScene.PlayBGM(0, -1);
		int fade_frm = 36;
		fade_frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(fade_frm);
		mloop.GetMainScene().FadeIn(fade_frm);
	}
}
