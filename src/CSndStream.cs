// One streaming sound (BGM / movie sound): the file it plays, its state, its fade volume and play time.
using UnityEngine;

public class CSndStream
{
	public enum STATUS
	{
		NOT_READY,
		FOPEN,
		READY,
		PLAY,
		STOP,
		FCLOSE,
		EXIT,
	}

	// commands sent to a stream
	public enum MESSAGE
	{
	}

	public STATUS	status = STATUS.NOT_READY;
	public string	m_FilePath;
	public float	m_NowFadeVol = 1f;		// 現在のフェード音量 0..1
	public float	m_FadeAdd;				// 1秒あたりのフェード量
	public int		m_PlayTime;				// 演奏時間(ms)
	public float	m_StartTime;			// 再生開始時刻
	public float	m_WaitTime;				// 再生前の待ち(秒)

	public void fade_reset()
	{
		m_NowFadeVol = 1f;
		m_FadeAdd = 0f;
	}

	public bool IsFade()
	{
		return m_FadeAdd != 0f;
	}

	// back to the head of the stream and play
	public void Cueing()
	{
		m_StartTime = Time.time + m_WaitTime;
		m_WaitTime = 0f;
		status = STATUS.PLAY;
	}

	public void Wait(float time)
	{
		m_WaitTime = time;
	}

	public int GetPlayTime()
	{
		return m_PlayTime;
	}

	public int GetElapsedPlaybackTime()
	{
		if (status != STATUS.PLAY || Time.time < m_StartTime) {
			return 0;
		}
		return (int)((Time.time - m_StartTime) * 1000f);
	}

	public bool IsExist(string filePath)
	{
		return m_FilePath == filePath;
	}
}
