/*
 * Routes GUI sound effects and streaming MEs through static state. Setup hooks NGUI button and
 * popup list sounds into PlaySystemSe, which drops DUMMY ids. PlayMe opens and starts one
 * streaming ME and sets isMePlay. MonitorMe must then be polled until it returns false: it closes
 * the stream when playback ends, or, with a limit given to PlayMeLimit, once that many seconds
 * have passed since the first poll that found the stream open.
 */
using UnityEngine;

public static class GUISound
{
	/// <summary> 再生開始時間 </summary>
	private static float _fPlayStartTime;
	/// <summary> 制限時間 </summary>
	private static float _fLimitTime;
	
	/// SE再生のセットアップ
	public static void Setup()
	{
		// Called from FieldNGUI.Awake. After this, NGUI button and popup sounds play through
		// PlaySystemSe.
		UIButtonSound.SetPlaySoundMethod( PlaySoundForUIButtonSound );
		UIPopupList.SetPlaySoundMethod( PlaySoundForUIPopupList );
	}

	/// <summary>
	/// システムのSEを再生する。
	/// </summary>
	public static void PlaySystemSe( SystemSeCall.SystemSeId seId )
	{
		// DUMMY stands for no sound, so those ids are silently skipped.
		if( seId != SystemSeCall.SystemSeId.DUMMY )
		{
			SystemSeCall.Play( seId );
		}
	}
	
	//------------------------------------------------------------
	
	private static bool isMePlay = false;
	
	/// <summary>
	/// MEを再生する
	/// </summary>
	public static void PlayMe( int meNo, bool bBlockInput = true )
	{
		// Only one ME may play at a time: MonitorMe must clear isMePlay before PlayMe is called
		// again.
		Debug.Assert( !isMePlay );
		dq_sound.OpenStreamingMe( meNo , false);
		dq_sound.PlayStreamingMe( bBlockInput );

		// MonitorMe is the only place that clears this flag.
		isMePlay = true;
	}
	
	public static bool IsPlayMe()
	{
		return isMePlay;
	}

	/// <summary>
	/// 制限時間指定のMEを再生する
	/// </summary>
	public static void PlayMeLimit( int meNo, float fLimitTime, bool bBlockInput = true )
	{
		// 制限時間をセット
		_fLimitTime = fLimitTime;
		// 再生開始時間クリア
		_fPlayStartTime = 0.0f;
		
		// A start time of 0 tells MonitorMe to record the time on its first poll with the stream
		// open, so the limit counts from that poll rather than from this call.
		PlayMe( meNo, bBlockInput );
	}
	
	//--------------------------------------------------------------
	
	/// <summary>
	/// MEが停止したことを監視
	/// </summary>
	/// <returns>MEが再生中？</returns>
	public static bool MonitorMe()
	{
		if( !isMePlay )
		{
			return false;
		}

		if( !dq_sound.IsNowPlayingStreamingMe( -1 ) )
		{
			// Playback ended on its own: the stream is closed and the limit is cleared, so a later
			// plain PlayMe runs without a limit.
			dq_sound.CloseStreamingMe();
			isMePlay = false;
			
			// 制限時間クリア
			_fLimitTime = 0.0f;
			
			return false;
		}
		
		// 制限時間あり？
		if( _fLimitTime > 0.0f )
		{
			// Example: with a limit of 3.0 and the start recorded at Time.time 10.0, any poll at
			// 13.0 or later closes the ME and returns false.
			if( _fPlayStartTime == 0.0f )
			{
				if( dq_sound.IsOpenStreamingMe() )
				{
					// 再生開始時間記録
					_fPlayStartTime = Time.time;
				}
			}
			else
			{
				// 制限時間を超えた？
				if( Time.time - _fPlayStartTime >= _fLimitTime )
				{
					dq_sound.CloseStreamingMe();
					isMePlay = false;
					
					// 制限時間クリア
					_fLimitTime = 0.0f;
					
					return false;
				}
			}
		}
		
		return true;		
	}
	private static void PlaySoundForUIButtonSound( UIButtonSound btnSound )
	{
		PlaySystemSe( btnSound.seId );
	}
	
	private static void PlaySoundForUIPopupList( SystemSeCall.SystemSeId seId )
	{
		PlaySystemSe( seId );
	}

}
