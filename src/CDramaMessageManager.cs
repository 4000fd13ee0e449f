/// <summary>
/// Manages a fixed table of four streaming-sound slots for voiced drama scenes and ties voice
/// playback to a message window. CreateStream fills the slots with stream objects whose buffers
/// come from a caller's stack allocator. Open and Play then reuse whichever slot reports IDLE and
/// return its index as a handle that the other methods accept. Step must be called regularly: it
/// closes stopped streams whose auto-close flag is set and runs the countdown that closes the
/// message window. Handle-taking methods treat indices outside 0 to 3, or empty slots, as no-ops or
/// neutral results.
/// </summary>
public class CDramaMessageManager
{
    public const int DRAMA_STREAM_NUM = 4;

    public const int DRAMA_STREAM_WORK_BUFER = 51200;

    public const int DRAMA_STREAM_WORK2_BUFER = 153600;

    /// <summary>
    /// Message window object set through SetMessageClass; Step and DeleteStream check it for null,
    /// while PlayVoice tests it through its bool conversion.
    /// </summary>
    protected CMessage m_message;

    /// <summary>
    /// Countdown consumed by Step before it closes the message window; -1 means no close is
    /// pending, and Initialize, Clear and PlayVoice all reset it to that value.
    /// </summary>
    protected int m_mesclose_delay;

    /// <summary>
    /// Slot table indexed by handle; slots stay null until CreateStream or AssignDramaStream fills
    /// them, and Initialize empties them again.
    /// </summary>
    protected CStrmObj[] m_pStrm = new CStrmObj[4];

    /// <summary>
    /// Per-slot switch read by Step: when true, a stream that reaches STOP is closed automatically.
    /// </summary>
    protected bool[] m_auto_close_flag = new bool[4];

    public CDramaMessageManager()
    {
    }

    /// <summary>
    /// Returns the first slot whose stream exists and reports IDLE, or -1 when none does; null
    /// slots, ERR slots and streams in any other status are passed over.
    /// </summary>
    protected int SearchEmptyHandle()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                STRM_STAT status = m_pStrm[i].GetStatus();
                if (status != STRM_STAT.ERR)
                {
                    if (status == STRM_STAT.IDLE)
                    {
                        return i;
                    }
                    continue;
                }
                continue;
            }
            continue;
        }
        return -1;
    }

    protected int SearchUseHandleNum()
    {
        return 0;
    }

    public void Initialize()
    {
        for (int i = 0; i < 4; i++)
        {
            m_pStrm[i] = null;
        }
        // Auto-close starts enabled for every slot; Open can switch it off per handle.
        InitAutoClose();
        m_message = null;
        m_mesclose_delay = -1;
    }

    public void Clear()
    {
        // Only cancels a pending delayed window close; the streams and the message object are left
        // as they are.
        m_mesclose_delay = -1;
    }

    public void InitAutoClose()
    {
        for (int i = 0; i < 4; i++)
        {
            m_auto_close_flag[i] = true;
        }
    }

    public void SetAutoCloseFlag(int hdl)
    {
        SetAutoCloseFlag(hdl, flag: true);
    }

    public void SetAutoCloseFlag(int hdl, bool flag)
    {
        // Out-of-range handles are ignored rather than used as an index.
        if (hdl >= 0 && hdl < 4)
        {
            m_auto_close_flag[hdl] = flag;
        }
    }

    public bool GetAutoCloseFlag(int hdl)
    {
        if (hdl < 0 || 4 <= hdl)
        {
            return false;
        }
        return m_auto_close_flag[hdl];
    }

    public bool IsEnableDelete()
    {
        int count = 0;
        // Counts slots whose stream exists but cannot be deleted yet; empty slots never block, so
        // a table with no streams yields true.
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null && !IsEnableDelete(i))
            {
                count++;
            }
        }
        return count == 0;
    }

    public bool IsEnableDelete(int hdl)
    {
        if (hdl < 0 || 4 <= hdl)
        {
            return true;
        }
        if (m_pStrm[hdl] == null)
        {
            return true;
        }
        STRM_STAT status = m_pStrm[hdl].GetStatus();
        // Playing, busy, stopped and deleting streams still count as in use; any other status, ERR
        // included, allows deletion.
        if (status == STRM_STAT.PLAY || status == STRM_STAT.BUSY || status == STRM_STAT.STOP || status == STRM_STAT.DEL)
        {
            return false;
        }
        return true;
    }

    public bool IsUsed()
    {
        int count = 0;
        // A slot counts as used when it holds a stream whose status is anything but ERR.
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                STRM_STAT status = m_pStrm[i].GetStatus();
                if (status != STRM_STAT.ERR)
                {
                    count++;
                }
            }
        }
        return count != 0;
    }

    public bool AssignDramaStream(CStrmObj pObj)
    {
        // Places an externally created stream in the first null slot; returns false when all four
        // are taken, leaving pObj unassigned.
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] == null)
            {
                m_pStrm[i] = pObj;
                return true;
            }
        }
        return false;
    }

    public void Step()
    {
        for (int i = 0; i < 4; i++)
        {
            // Slots with auto-close switched off are left for the caller to close.
            if (m_pStrm[i] == null || !GetAutoCloseFlag(i))
            {
                continue;
            }
            STRM_STAT status = m_pStrm[i].GetStatus();
            if (status == STRM_STAT.STOP)
            {
                m_pStrm[i].Close();
            }
        }
        // Countdown example: with a delay of 2 the window closes on the third Step, as the value
        // goes 1, 0, then -1.
        if (m_message != null && 0 <= m_mesclose_delay)
        {
            m_mesclose_delay--;
            if (m_mesclose_delay <= -1)
            {
                m_message.CloseMesWin();
            }
        }
    }

    public void SyncAll()
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                m_pStrm[i].SyncStream(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
            }
        }
    }

    public void SetMessageClass(CMessage mes)
    {
        m_message = mes;
    }

    public bool CreateStream(mgCStack mgstack, int create_num)
    {
        BytePtr buff;

        int size;
        // Every existing stream is re-initialised; only slots below create_num get a new buffer
        // and stream, and slots at or above it keep their old object. Slots 0 to 2 use 51200 bytes
        // and slot 3 uses 153600, the values of DRAMA_STREAM_WORK_BUFER and
        // DRAMA_STREAM_WORK2_BUFER.
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                m_pStrm[i].Init();
            }
            size = 51200;
            if (2 < i)
            {
                size = 153600;
            }
            if (i < create_num)
            {
                mgstack.Align64();
                // The allocator is passed the size shifted right by four plus one, so 51200 gives
                // 3201 and 153600 gives 9601.
                buff = mgstack.Alloc((size >> 4) + 1);
                m_pStrm[i] = new CStrmObj();
                m_pStrm[i].AllocStrmBuff(buff, size);
                m_pStrm[i].Create(2);
            }
        }
        // Auto-close is re-enabled for all slots once the streams are rebuilt; the method returns
        // true in every case.
        InitAutoClose();
        return true;
    }

    public void DeleteStream()
    {
        // The slots keep their objects after Delete; IsEnableDelete reports false while a stream
        // is in DEL.
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                m_pStrm[i].Delete();
            }
        }
        if (m_message != null)
        {
            m_message.CloseMesWin();
        }
    }

    public void SetStrmMasterVol(int index, float vol)
    {
        if (index < 0 || 4 <= index || m_pStrm[index] == null)
        {
            return;
        }
        // Volume is applied through the stream's sound-system handle, not through the slot index.
        int handle = m_pStrm[index].GetHandle();
        snd_strm.SetStreamDefVol(handle, vol);
    }

    public void Close()
    {
        for (int i = 0; i < 4; i++)
        {
            Close(i);
        }
    }

    public void Close(int hstrm)
    {
        if (hstrm < 0 || 4 <= hstrm)
        {
            return;
        }
        if (m_pStrm[hstrm] != null)
        {
            m_pStrm[hstrm].Close();
            // Closing re-enables auto-close, undoing a false flag passed to Open.
            SetAutoCloseFlag(hstrm);
        }
    }

    public STRM_STAT GetStatus(int hstrm)
    {
        if (hstrm < 0 || 4 <= hstrm)
        {
            return STRM_STAT.ERR;
        }
        if (m_pStrm[hstrm] != null)
        {
            return m_pStrm[hstrm].GetStatus();
        }
        return STRM_STAT.ERR;
    }

    public bool IsWaitIdel()
    {
        int count = 0;
        for (int i = 0; i < 4; i++)
        {
            // True only when every existing stream's status equals the STRM_STAT member with value
            // 0; empty slots are ignored.
            if (m_pStrm[i] != null && GetStatus(i) != 0)
            {
                count++;
            }
        }
        return count == 0;
    }

    public void FadeStrm(int hstrm, float vol, float sec)
    {
        if (hstrm >= 0 && 4 > hstrm && m_pStrm[hstrm] != null)
        {
            m_pStrm[hstrm].SetFadeVol(vol, sec);
        }
    }

    public int GetNowVoiceLevel()
    {
        // The sum is always divided by four, whatever number of slots hold streams: levels 40 and
        // 20 in two slots give 60 / 4 = 15.
        uint total = 0u;
        for (int i = 0; i < 4; i++)
        {
            if (m_pStrm[i] != null)
            {
                total += (uint)GetNowVoiceLevel(i);
            }
        }
        return (int)(total / 4u);
    }

    public int GetNowVoiceLevel(int hstrm)
    {
        if (hstrm < 0 || 4 <= hstrm)
        {
            return 0;
        }
        if (m_pStrm[hstrm] != null)
        {
            return m_pStrm[hstrm].GetNowVoiceLevel();
        }
        return 0;
    }

    /// <summary>
    /// The private overloads fill in defaults: no fixed handle (-1), no loop, auto-close on.
    /// </summary>
    private int Open(string fname)
    {
        return Open(fname, -1);
    }

    private int Open(string fname, int hdl)
    {
        return Open(fname, hdl, loop: false);
    }

    private int Open(string fname, int hdl, bool loop)
    {
        return Open(fname, hdl, loop, auto_close: true);
    }

    public int Open(string fname, int hdl, bool loop, bool auto_close)
    {
        int handle = hdl;
        // A negative hdl asks for any idle slot, and a non-negative one is used as given; -1 is
        // returned when no idle slot exists or the chosen slot is empty.
        if (handle < 0 && (handle = SearchEmptyHandle()) <= -1)
        {
            return -1;
        }
        if (m_pStrm[handle] == null)
        {
            return -1;
        }
        string name = fname;
        // The file is only opened here, and the auto_close choice is stored for Step; playback
        // starts later through PlayOnly.
        m_pStrm[handle].Open(name, loop);
        SetAutoCloseFlag(handle, auto_close);
        return handle;
    }

    public void PlayOnly(int handle, float v)
    {
        PlayOnly(handle, v, -1);
    }

    public void PlayOnly(int handle, float v, int delay)
    {
        // Starts a stream already opened in this slot; the shorter overload passes delay -1.
        if (handle >= 0 && 4 > handle && m_pStrm[handle] != null)
        {
            m_pStrm[handle].Play(v, delay);
        }
    }

    public int Play(string fname)
    {
        return Play(fname, 1f);
    }

    public int Play(string fname, float vol)
    {
        return Play(fname, vol, loop: false);
    }

    public int Play(string fname, float vol, bool loop)
    {
        return Play(fname, vol, loop, -1);
    }

    public int Play(string fname, float vol, bool loop, int delay)
    {
        int handle = SearchEmptyHandle();
        if (handle <= -1)
        {
            return -1;
        }
        if (m_pStrm[handle] == null)
        {
            return -1;
        }
        string name = fname;
        // Playback starts only when the stream's Open returns nonzero; the handle is returned
        // either way, and -1 means no idle slot.
        int opened = m_pStrm[handle].Open(name, loop);
        if (opened != 0)
        {
            m_pStrm[handle].Play(vol, delay);
        }
        return handle;
    }

    public int Play(int no)
    {
        return Play(no, 1f);
    }

    public int Play(int no, float vol)
    {
        return Play(no, vol, loop: false);
    }

    public int Play(int no, float vol, bool loop)
    {
        return Play(no, vol, loop, -1);
    }

    public int Play(int no, float vol, bool loop, int delay)
    {
        return 1;
    }

    public int PlayVoice(int mes_no)
    {
        // Plays voice number mes_no through the numeric Play overload and, when that yields a
        // handle and a message object is set, replaces the current window with the text for the
        // same number.
        int handle = Play(mes_no);
        if (0 <= handle && (bool)m_message)
        {
            m_message.CloseMesWin();
            // Cancels any pending delayed close so that Step does not shut the new window.
            m_mesclose_delay = -1;
            string mesFileBuff = m_message.GetMesFileBuff();
            int mesFileSize = m_message.GetMesFileSize();
            // The text is looked up only when the message file buffer exists and its size is not
            // negative; a failed lookup leaves the window closed.
            if (mesFileBuff != null && 0 <= mesFileSize)
            {
                string buffMesIdPtr = CMessage.GetBuffMesIdPtr(mesFileBuff, mesFileSize, mes_no);
                if (buffMesIdPtr != null)
                {
                    m_message.SetMesMakePtr(buffMesIdPtr);
                    string mesMakePtr = m_message.GetMesMakePtr();
                    m_message.MakeMesWin2(mesMakePtr, eventFlag: false);
                }
            }
        }
        return handle;
    }
}
