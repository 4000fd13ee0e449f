/*
 * Plays a casino fanfare over the BGM. Play fades the BGM out over 0.6 s, pauses it and starts the
 * streamed fanfare. Update is called each frame and keeps checking Stop until the fanfare has
 * ended. Stop then closes the fanfare and fades the BGM back in over 0.5 s.
 */
using UnityEngine;

public class CasinoMeCall 
{
	public enum CasinoFanfareId
	{
		CASINO_FANFARE_SML	= 58,											// Ｃｏ_ファンファーレ小
		CASINO_FANFARE_MID	= 59,											// Ｃｏ_ファンファーレ中
		CASINO_FANFARE_BIG	= 60,											// Ｃｏ_ファンファーレ大

		DUMMY 				= -1,
	}

	/// <summary>
	/// Set by Play and cleared once Stop succeeds; Update polls only while it is set.
	/// </summary>
	static bool mePlayed = false;

	public static void Init()
	{
		mePlayed = false;
	}

	public static void Play(CasinoFanfareId fanfareId)
	{
		if(fanfareId == CasinoFanfareId.DUMMY) return;
		
		// If a fanfare is already playing, the call does nothing.
		if (!dq_sound.IsNowPlayingStreamingMe(0))
		{
			dqCScene sceneObj = dq_menu.GetCmdEnvInfo().GetScene();
			
			snd_strm.VolFadeOut(sceneObj, 0.6f);  // 0.6秒でBGMフェードアウトする命令を送信
			sceneObj.PauseBGM();
			
			dq_sound.OpenStreamingMe((int)fanfareId, false);
			dq_sound.WaitMe(0.8f);
			dq_sound.PlayStreamingMe(true);

			mePlayed = true;
		}
	}

	public static void Update()
	{
		if(mePlayed)
		{
			if(Stop())
			{
				mePlayed = false;
			}
		}
	}

	/// <summary>
	/// Returns false and changes nothing while the fanfare is still playing.
	/// </summary>
	public static bool Stop()
	{
		if( !dq_sound.IsNowPlayingStreamingMe() )  // fanfareが再生終了したら実行
		{
			dqCScene sceneObj = dq_menu.GetCmdEnvInfo().GetScene();
			
			dq_sound.CloseStreamingMe();	// me再生解除
			
			sceneObj.WaitBGM(0.5f);	// フェイドアウト終了待ち
			
			snd_strm.VolFadeIn(sceneObj, 0.5f);	// BGMのフェードインを発行
			
			// BGM再開
			sceneObj.CueingBGM();
			sceneObj.PlayBGM(0, -1);
			
			@file.ClearReadBG();

			return true;
		}

		return false;
	}
}
