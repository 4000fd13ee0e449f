/// <summary>
/// Holds up to eight stream objects in fixed slots indexed by eSTRMHDL_ID, each slot with its own
/// volume, and forwards per-slot calls to the object assigned there. Objects enter with
/// AssignStrmDat and leave with ReleaseStrmDat. Every other per-slot method resolves the slot
/// through pGetStrm and returns a fallback when the id is out of range or the slot is empty. Step
/// and StepDelay pass the per-frame ticks to every assigned object, and PlayStrm scales the
/// requested volume by the slot's stored volume.
/// </summary>
public class CStrmManager : CppClass
{
	public const int	STRMMAN_NUM = 8;
	
	private CStrmObj[]	m_pStrm = new CStrmObj[STRMMAN_NUM];
	private float[]		m_system_volume = new float[STRMMAN_NUM];
	
	public CStrmManager()
	{
		Initialize();
	}
	
	
	/// <summary>
	/// Ids below STRMHDL_ID_0 or at or above STRMMAN_NUM give null, so callers may pass any id; an
	/// in-range empty slot also gives null.
	/// </summary>
	public CStrmObj pGetStrm(eSTRMHDL_ID id)
	{
		if( ((int)id < (int)eSTRMHDL_ID.STRMHDL_ID_0) || (STRMMAN_NUM <= (int)id) )
		{
			return null;
		}
		return m_pStrm[(int)id];
	}
	
	
    public int GetStrmHdl(eSTRMHDL_ID id)
	{
		CStrmObj	pStrm = pGetStrm(id);
		if( !pStrm )
		{
			return -1;
		}

		return pStrm.GetHandle();
	}

	
	
	//--------------------------------------
    public void Step()
	{
		for (int i = 0; i < STRMMAN_NUM; i++)
		{
			if (m_pStrm[i])
			{
				m_pStrm[i].Step();
			}
		}
	}

	public void StepDelay()
	{
		for (int i = 0; i < STRMMAN_NUM; i++)
		{
			if (m_pStrm[i])
			{
				m_pStrm[i].StepDelay();
			}
		}
	}	
	
	
	//--------------------------------------
	// ゲームが共通で利用するデータとして指定
	public int AssignStrmDat( eSTRMHDL_ID id, CStrmObj new_strm )
	{
		int		n = (int)id;
		
		// A negative id asks for the first empty slot: with slots 0 and 1 taken and 2 empty, n
		// becomes 2. If every slot is taken, n stays negative and -1 is returned.
		if( (int)id < 0 )
		{
			//引数に不適切が渡されたら、空いている所に割り当てる
			for( int i = 0 ; i < STRMMAN_NUM ; i++ )
			{
				if( !m_pStrm[i] )
				{
					n = i;
					break;
				}
			}
			
			if( n < 0 )
			{
				return -1;
			}
		}
		
		// An explicit id at or beyond STRMMAN_NUM, or a slot that already holds an object, is
		// refused with -1 and nothing is overwritten.
		if( (STRMMAN_NUM <= n) || m_pStrm[n] )
		{
			return -1;
		}
		
		m_pStrm[n] = new_strm;
		
		return n;
	}

	public void ReleaseStrmDat( eSTRMHDL_ID id )
	{
		// The stream is deleted through the object before the slot drops its reference.
		DeleteStrm( id );
		m_pStrm[(int)id] = null;
	}

	
	//--------------------------------------
	// 実体割り当て
	public void AllocStrmBuff( eSTRMHDL_ID id, mgCStack stack, int mode )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}
		
		// Any existing stream in the slot is deleted before the new buffer is attached; the other
		// overload keeps the same order.
		DeleteStrm( id );
		pStrm.AllocStrmBuff( stack, mode );

	}
	
    public void AllocStrmBuff( eSTRMHDL_ID id, BytePtr buff, int size )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}
		
		DeleteStrm( id );
		pStrm.AllocStrmBuff( buff, size );

	}
	
	
	//--------------------------------------
	// ストリームを生成/消去
    public int CreateStrm(eSTRMHDL_ID id, int channel)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return -1;
		}
		
        int r = pStrm.Create( channel );
		
        return r;
	}

	public void DeleteStrm( eSTRMHDL_ID id )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}
		
		pStrm.Delete();
	}


	//--------------------------------------
	public void SetReadTiming(eSTRMHDL_ID id, float ratio)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		pStrm.SetReadTiming( ratio );
	}

	//--------------------------------------
	public int OpenStrm( eSTRMHDL_ID id, string name, bool loop = true )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return 0;
		}
		
		return pStrm.Open( name, loop );
	}
	
	public void CloseStrm( eSTRMHDL_ID id )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}
		
		pStrm.Close();
	}
	
	public void PlayStrm(eSTRMHDL_ID id, float v, int delay_frame = -1)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		// The requested volume is multiplied by the slot volume: v = 0.8 with a slot volume of 0.5
		// passes 0.4 to Play.
		float	spd = v * GetStrmVolume( id );
		
		pStrm.Play( spd, delay_frame );
	}

	public void StopStrm( eSTRMHDL_ID id )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		pStrm.Stop();
	}

	public void SetFadeVol(eSTRMHDL_ID id, float target_v, float fade_sec)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		pStrm.SetFadeVol( target_v, fade_sec );
	}
	
	public void ResetFadeVol( eSTRMHDL_ID id )
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		pStrm.ResetFadeVol();
	}

	//--------------------------------------
	public STRM_STAT GetStatus(eSTRMHDL_ID id)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return STRM_STAT.ERR;
		}

		return pStrm.GetStatus();
	}

	public int GetNowVoiceLevel(eSTRMHDL_ID id)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return 0;
		}
		
		return pStrm.GetNowVoiceLevel();
	}	
	
	//------------------------------------
	public bool SyncStrm(eSTRMHDL_ID id, eSTRM_SYNC_MODE wait_mode = eSTRM_SYNC_MODE.STRM_SYNC_WAIT)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return false;
		}

		return pStrm.SyncStream(wait_mode);
	}

	public void GetStreamInfo(eSTRMHDL_ID id, ref STRM_CHKINFO info)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return;
		}

		pStrm.GetStreamInfo( ref info );
	}


	public int GetRestFrame(eSTRMHDL_ID id)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			// An out-of-range id or an empty slot reports 180.
			return 180;
		}

		return pStrm.GetRestFrame();
	}

	
	//-------------------------
	public bool DrawDebugInfo(eSTRMHDL_ID id, int putx, int puty, int putw)
	{
		CStrmObj	pStrm = pGetStrm( id );
		if( !pStrm )
		{
			return false;
		}
		
		return pStrm.DrawDebugInfo(putx, puty, putw);
	}
	
	
	//--------------------------
	public void SetStrmVolume(eSTRMHDL_ID id, float v)
	{
		if( ((int)id < (int)eSTRMHDL_ID.STRMHDL_ID_0) || (STRMMAN_NUM <= (int)id) )
		{
			return;
		}
		
		// Volume is clamped to 0..1, so 1.5 stores 1 and -0.2 stores 0. It is stored even when the
		// slot is empty, so PlayStrm applies it to an object assigned later.
		if ( v < 0f ) {
			v=0f;
		}
		if ( 1f < v ) {
			v=1f;
		}
		
		m_system_volume[(int)id] = v;
		
		CStrmObj	pStrm = pGetStrm( id );
		if( pStrm )
		{
			// The master volume is set and then applied at once, so a playing stream changes level
			// without a new Play.
			pStrm.SetMasterVol( v );
			pStrm.UpdateVol();
		}
	}

	public float GetStrmVolume(eSTRMHDL_ID id)
	{
		if( ((int)id < (int)eSTRMHDL_ID.STRMHDL_ID_0) || (STRMMAN_NUM <= (int)id) )
		{
			return 1f;
		}

		return m_system_volume[(int)id];
	}


    //--------------------------
    public void Finish()
	{
		for( int i = 0 ; i < STRMMAN_NUM ; i++ )
		{
			// Streams are deleted but their references stay in the slots, so AssignStrmDat still
			// refuses those slots until ReleaseStrmDat or Initialize clears them.
			if( m_pStrm[i] )
			{
				m_pStrm[i].Delete();
			}

		}
	}
	
	
	//    **************************************************
	//    * Initialize
	//    **************************************************
	public void Initialize()
	{
		// Empties every slot without calling Delete and resets every volume to 1.0; it runs from
		// the constructor and again during mloop startup.
		for( int i = 0 ; i < STRMMAN_NUM ; i++ )
		{
			m_pStrm[i] = null;
			m_system_volume[i] = 1.0f;
		}
	}
}
