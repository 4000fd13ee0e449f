/// <summary>
/// Wraps one snd_strm stream handle together with its buffer, open file name, delayed start and a
/// volume built from master volume, master rate and fade rate. AllocStrmBuff must supply a buffer
/// before Create gets a handle and marks the object used; Open then names a file and Play starts it
/// at once or after StepDelay counts down. Step advances any fade once per call. Delete stops,
/// closes and frees the handle, and Clear resets the playback state. Volume setters capture the old
/// volume first, so snd_strm is only told when the result changes.
/// </summary>
public class CStrmObj : CppClass
{
	public enum eSTRM_FILE_STATE
	{
		_STRM_FILE_SAME,
		_STRM_FILE_NOT,
		_STRM_FILE_DIFF,
		_STRM_FILE_ERR
	}
		
	private bool m_used;
	private int m_handle;
	private BytePtr m_buff;
	private int m_buffsize;
	private float m_read_timing;
	private float m_master_vol;
	private float m_master_rate;
	private float m_fade_rate;
	/// <summary>
	/// A negative value means no fade is running; FadeStepStrm and IsFade both test this.
	/// </summary>
	private float m_fade_target;
	private float m_fade_step;
	private string m_open_file;
	/// <summary>
	/// -1 means no pending start; a value of 0 or more is the number of StepDelay calls left before
	/// Play2.
	/// </summary>
	private short m_delay_play;
	private short m_work_bit;
	private int m_play_frame;
	
	public CStrmObj()
	{
		Init();
	}
	
	public int CreateStrm(int channel)
	{
		if (!game_stream.GetGameStreamFlag())
		{
			return -1;
		}
		
		// Without a buffer from AllocStrmBuff, no stream is created and the object stays unused.
		if (m_buff == BytePtr.Null)
		{
			return -1;
		}
		
		BytePtr ptr = m_buff;
		if (ptr == BytePtr.Null)
		{
			return -1;
		}
		
		snd_strm.PlayStart();
		
		int hdl = snd_strm.CreateStream(channel, ptr, m_buffsize);
		m_handle = hdl;
		m_used = true;
		
		return m_handle;
	}
	
	public void FadeStepStrm()
	{
		if (!IsUsed())
		{
			return;
		}
		
		if (m_fade_target < 0f)
		{
			return;
		}
		
		// Taken before the rate moves so UpdateVol can skip an unchanged volume.
		float vol = GetVol();
		
		// The rate is clamped on overshoot, which ends the fade. For example, from 1 with step
		// -0.25 toward 0.5: 0.75, then 0.5, then 0.25 is clamped to 0.5 and the target becomes -1.
		// A zero step never clamps, so the target stays set.
		m_fade_rate += m_fade_step;
		if (m_fade_step < 0f)
		{
			if (m_fade_rate < m_fade_target)
			{
				m_fade_rate = m_fade_target;
				m_fade_target = -1f;
			}
		}
		else if (0f < m_fade_step && m_fade_target < m_fade_rate)
		{
			m_fade_rate = m_fade_target;
			m_fade_target = -1f;
		}
		
		UpdateVol(vol);
	}
	
	public int IsSame(int hdl)
	{
		if (GetHandle() == hdl)
		{
			return 1;
		}
		
		return 0;
	}
	
	public bool IsUsed()
	{
		return m_used;
	}
	
	public int GetHandle()
	{
		return m_handle;
	}
	
	public int Create(int channel = 2)
	{
		return CreateStrm(channel);
	}
	
	public void Delete()
	{
		if (!IsUsed())
		{
			return;
		}
		
		Stop();
		Close();
		
		int hdl = GetHandle();
		snd_strm.DeleteStream(hdl);
		
		Clear();
	}
	
	public int Open(string name, bool loop)
	{
		string file_name = name;
		
		int ret;
		
		if (loop)
		{
			ret = snd_strm.OpenLpStream(GetHandle(), file_name);
		}
		else
		{
			ret = snd_strm.OpenStream(GetHandle(), file_name);
		}
		
		m_open_file = name;
		// Opening a file cancels any delayed start left from an earlier Play.
		m_delay_play = -1;
		
		return ret;
	}
	
	public void Close()
	{
		snd_strm.CloseStream(GetHandle());
		
		m_open_file = null;
		m_delay_play = -1;
	}
	
	public eSTRM_FILE_STATE CompareFile(string cmp)
	{
		if (cmp == null)
		{
			return eSTRM_FILE_STATE._STRM_FILE_ERR;
		}
		
		if (m_open_file == null)
		{
			return eSTRM_FILE_STATE._STRM_FILE_NOT;
		}
		
		// Names are compared as exact strings.
		if (cmp != m_open_file)
		{
			return eSTRM_FILE_STATE._STRM_FILE_DIFF;
		}

		return eSTRM_FILE_STATE._STRM_FILE_SAME;
	}
	
	public void Play(float vol, int delay_time = 0)
	{
		if (!IsUsed())
		{
			return;
		}
		
		m_master_vol = vol;
		m_master_rate = 1f;
		
		// For example, a delay of 3 makes StepDelay count 2, 1, 0, -1, so playback starts on the
		// fourth call.
		m_delay_play = (short)delay_time;
		if (0 < m_delay_play)
		{
			return;
		}
		
		m_delay_play = -1;
		Play2();
	}
	
	public void Stop()
	{
		if (!IsUsed())
		{
			return;
		}

		snd_strm.StopStream(GetHandle());
	}
	
	public void Play2()
	{
		if (!IsUsed())
		{
			return;
		}
		
		int hdl = GetHandle();
		
		m_play_frame = 0;
		snd_strm.PlayStream(hdl);
		
		// Passing -1 sends the volume unless the computed value is itself -1.
		UpdateVol(-1f);
	}
	
	public void SetReadTiming(float ratio)
	{
		// The ratio is kept within 0.01 to 0.9 and stored, so SetWorkBit can restore it later.
		if (ratio <= 0.01f)
		{
			ratio = 0.01f;
		}
		
		if (0.9f < ratio)
		{
			ratio = 0.9f;
		}
		
		m_read_timing = ratio;
		snd_strm.SetReadTiming(GetHandle(), m_read_timing);
	}
	
	public void ReloadStrmData(eSTRM_SYNC_MODE wait = eSTRM_SYNC_MODE.STRM_SYNC_NWT)
	{
		if (!IsUsed())
		{
			return;
		}
		
		snd_strm.ReadStreamData(GetHandle());
		
		if (wait != eSTRM_SYNC_MODE.STRM_SYNC_NWT)
		{
			SyncStream(wait);
		}
	}
	
	public void UpdateVol(float v = -1f)
	{
		if (v != GetVol())
		{
			snd_strm.SetStreamVol(GetHandle(), GetVol());
		}
	}
	
	public float GetVol()
	{
		// For example, with master volume 0.8, master rate 1 and fade rate 0.5, the result is 0.8
		// times CalcFadeVol(0.5).
		float vol = m_master_vol * snd_strm.CalcFadeVol(m_master_rate * m_fade_rate);
		return vol;
	}
	
	public void SetMasterVol(float vol)
	{
		float v = GetVol();
		
		m_master_vol = vol;
		
		UpdateVol(v);
	}

	public void SetMasterRate(float rate)
	{
		float v = GetVol();
		
		m_master_rate = rate;
		
		UpdateVol(v);
	}
	
	public float GetMasterRate()
	{
		return m_master_rate;
	}

	public void SetFadeVol(float target_v, float fade_sec)
	{
		m_fade_target = target_v;
		// The step is per Step call: fading from 1 to 0 over 2 seconds moves 0.5 / BASE_FPS each
		// time.
		m_fade_step = (m_fade_target - m_fade_rate) / fade_sec / snd_strm.BASE_FPS;
	}

	public void ResetFadeVol()
	{
		m_fade_step = 0f;
		m_fade_target = -1f;
		m_fade_rate = 1f;
	}
	
	public bool IsFade()
	{
		if (m_fade_target != -1f)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Setting bit 1 forces a read timing of 0.05 on the handle without changing the stored timing;
	/// clearing it reapplies the stored value.
	/// </summary>
	public void SetWorkBit(int bit, bool flag)
	{
		if (flag)
		{
			m_work_bit |= (short)bit;
			
			if ((bit & 1) != 0)
			{
				snd_strm.SetReadTiming(GetHandle(), 0.05f);
			}
		}
		else
		{
			m_work_bit &= (short)(~bit);
			
			if ((bit & 1) != 0)
			{
				SetReadTiming(m_read_timing);
			}
		}
	}

	public STRM_STAT GetStatus()
	{
		if (!IsUsed())
		{
			return STRM_STAT.ERR;
		}
		
		// A pending delayed start reports BUSY before snd_strm is asked.
		if (0 <= m_delay_play)
		{
			return STRM_STAT.BUSY;
		}
		
		return snd_strm.GetStatus(GetHandle());
	}
	
	public int GetNowVoiceLevel()
	{
		return snd_strm.GetNowVoiceLevel(GetHandle());
	}
	
	public bool SyncStream(eSTRM_SYNC_MODE syncmode = eSTRM_SYNC_MODE.STRM_SYNC_WAIT)
	{
		if (!IsUsed())
		{
			return false;
		}
		
		return snd_strm.SyncStream(GetHandle(), syncmode);
	}
	
	public void Step()
	{
		FadeStepStrm();
	}

	public void StepDelay()
	{
		if (!IsUsed())
		{
			return;
		}
		
		if (0 <= m_delay_play)
		{
			m_delay_play--;
			if (m_delay_play < 0) Play2();
		}
	}
	
	public void GetStreamInfo(ref STRM_CHKINFO info)
	{
	}

	public int GetRestFrame()
	{
		if (!IsUsed())
		{
			return 180;
		}
		
		return 1800;
	}
	
	public bool DrawDebugInfo(int putx, int puty, int putw)
	{
		return true;
	}
	
	public void AllocStrmBuff(BytePtr buff, int size)
	{
		m_buff = buff;
		m_buffsize = size;
	}
	
	/// <summary>
	/// The buffer is reset first, so a missing stack leaves no buffer. For example, a size of 1000
	/// requests (1000 &gt;&gt; 4) + 1 = 63 units from Alloc64.
	/// </summary>
	public void AllocStrmBuff(mgCStack pStk, int mode)
	{
		m_buff = BytePtr.Null;
		m_buffsize = 0;
		if (!pStk)
		{
			return;
		}
		
		int size = game_stream.GetStreamSize(2, mode);
		AllocStrmBuff(pStk.Alloc64((size >> 4) + 1), size);
	}
	
	/// <summary>
	/// Leaves the buffer and read timing alone, so a deleted object can be created again with the
	/// same buffer.
	/// </summary>
	public void Clear()
	{
		m_handle = -1;
		m_used = false;
		
		m_master_vol = 1f;
		m_master_rate = 1f;
		
		m_fade_step = 0f;
		m_fade_target = -1f;
		m_fade_rate = 1f;
		
		// The name is set to empty rather than null, so CompareFile does not report NOT after
		// Clear.
		m_open_file = string.Empty;
		
		m_delay_play = -1;
		m_play_frame = 0;
	}
	
	public void Init()
	{
		m_buff = BytePtr.Null;
		m_buffsize = 0;
		
		m_read_timing = 0.75f;
		m_work_bit = 0;

		Clear();
	}
}
