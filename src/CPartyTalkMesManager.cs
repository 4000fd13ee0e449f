/*
 * Picks party chat message codes from one of two loaded message tables: a normal one and an
 * outline one, chosen by the outline flag. An interrupt code can stand in for the character id
 * during normal-table lookups. It lasts until the party has walked a set distance (STEPS mode,
 * measured by InterruptModeStep each step) or until the next MapInit (FLOOR mode). Per-member talk
 * counters for six slots and the active map file name are kept alongside. MapInit clears the
 * tables, counters and any interrupt; it leaves the outline flag and map name as they are.
 */
using System;

public class CPartyTalkMesManager : CppClass
{
    public enum INTER_MODE
    {
        INTER_MODE_NONE = 0,
        INTER_MODE_FLOOR,
        INTER_MODE_STEPS,
        INTER_MODE_MAX,
    };

    protected bool mOutlineMesFlag;
    protected CTalkMasIdManager mMesData;
    protected CTalkMasIdManager mOutlineMesData;

    /// <summary>
    /// -1 means no interrupt is active. Lookups replace the character id only when the code is 0 or
    /// above.
    /// </summary>
    protected int mInterruptCode;
    protected INTER_MODE mInterruptMode;

    protected UnityEngine.Vector3 mOrigin;
    /// <summary>
    /// mRunDist is the distance walked since the interrupt began, and mDist is the distance that
    /// ends it. mOrigin is the last sampled position.
    /// </summary>
    protected float mRunDist;
    protected float mDist;

    protected int[] mTalkCount = new int[6/*MAX_PARTY_PLAYER_NUM*/];

    protected string mLoadMapName;
    public CPartyTalkMesManager()
    {
        Initialize();
    }
    protected float DistVector(UnityEngine.Vector3 src, UnityEngine.Vector3 dest)
    {
        return UnityEngine.Vector3.Distance(src, dest);
    }
    public void
    Initialize()
    {
        mMesData =
        mOutlineMesData = null;

        mInterruptCode = -1;
        mInterruptMode = INTER_MODE.INTER_MODE_NONE;

        mOutlineMesFlag = false;

        for (int cnt = 0; cnt < mTalkCount.Length; ++cnt)
        {
            mTalkCount[cnt] = 0;
        }

        mLoadMapName = string.Empty;
    }
    public void
    ClearMessageData()
    {
        mMesData = mOutlineMesData = null;
    }
    public void
    SetInterCode(int ic, INTER_MODE im)
    {
        mInterruptCode = ic;
        mInterruptMode = im;
    }
    public void
    SetInterCode(int ic, INTER_MODE im, UnityEngine.Vector3 ori, float d)
    {
        mInterruptCode = ic;
        mInterruptMode = im;

        mOrigin = ori;
        mRunDist = 0.0f;
        mDist = d;
    }
    public int
    GetInterCode()
    {
        return mInterruptCode;
    }
    public bool
    GetInterInfo(out int code, out int mode, out float x, out float y, out float z, out float dist)
    {
        code = mInterruptCode;
        mode = (int)mInterruptMode;
        x = mOrigin.x;
        y = mOrigin.y;
        z = mOrigin.z;
        dist = mDist;
        return (mInterruptMode != INTER_MODE.INTER_MODE_NONE) ? true : false;
    }
    public void
    SetTalkCount(int cid, int cnt)
    {
        // Slot ids outside 0 to 5 are ignored.
        if (cid < 0 || cid >= 6/*MAX_PARTY_PLAYER_NUM*/)
        {
            return;
        }
        mTalkCount[cid] = cnt;
        // A count that reaches Int32.MaxValue is stored as 0.
        if (mTalkCount[cid] >= Int32.MaxValue)
        {
            mTalkCount[cid] = 0;
        }
    }
    public int
    GetTalkCount(int cid)
    {
        if (cid < 0 || cid >= 6/*MAX_PARTY_PLAYER_NUM*/)
        {
            // Returns -1 for slot ids outside 0 to 5.
            return -1;
        }
        return mTalkCount[cid];
    }
    public void
    SetActiveFileName(string fname)
    {
        // Null is stored as an empty string, so GetActiveFileName never returns null.
        if (fname != null)
        {
            mLoadMapName = fname;
        }
        else
        {
            mLoadMapName = string.Empty;
        }
    }
    public string
    GetActiveFileName()
    {
        return mLoadMapName;
    }
    public void
    SetOutlineFlag(bool ol)
    {
        mOutlineMesFlag = ol;
    }
    public bool
    GetOutlineFlag()
    {
        return mOutlineMesFlag;
    }
    public void
    CreateMessageData(mgCStack mgstack, byte[] fp, int size)
    {
        if (mgstack == null || fp == null)
        {
            return;
        }

        mMesData = new CTalkMasIdManager();
        if (mMesData == null)
        {
            return;
        }
        mMesData.Load(fp, size, mgstack);
    }
    public void
    CreateOutlineMesData(mgCStack mgstack, BytePtr fp, int size)
    {
        if (mgstack == null || fp.bytes == null)
        {
            return;
        }

        mOutlineMesData = new CTalkMasIdManager();
        if (mOutlineMesData == null)
        {
            return;
        }
        mOutlineMesData.Load(fp, size, mgstack);
    }
    public int
    GetMessageCode(int vid, int ch, int time, int count)
    {
        int ret = -1;
        int chr = ch;

        // The outline table ignores the interrupt code. For example, with ch 2 and mInterruptCode
        // 15, only the normal table is looked up with 15. Returns -1 when the chosen table has not
        // been loaded.
        if (mOutlineMesFlag)
        {
            if (mOutlineMesData == null)
            {
                return -1;
            }
            ret = mOutlineMesData.GetMessageCode(vid, chr, time, count);
        }
        else
        {
            if (mMesData == null)
            {
                return -1;
            }
            if (mInterruptCode >= 0)
            {
                chr = mInterruptCode;
            }
            ret = mMesData.GetMessageCode(vid, chr, time, count);
        }
        return ret;
    }
    public void
    InterruptModeStep(dqCScene no_use_scene)
    {
        switch (mInterruptMode)
        {
            case INTER_MODE.INTER_MODE_FLOOR:
                {
                    break;
                }
            case INTER_MODE.INTER_MODE_STEPS:
                {
                    dqCScene sc = mloop.GetMainScene();
                    CCharacter2 chr;
                    // With no controlled character, the interrupt ends at once.
                    if ((chr = sc.GetControlChara()) == null)
                    {
                        mInterruptCode = -1;
                        mInterruptMode = INTER_MODE.INTER_MODE_NONE;
                        break;
                    }
                    UnityEngine.Vector3 dest = chr.GetPosition();
                    // Distance is summed step by step, not measured in a straight line from the
                    // start. For example, with mDist 10, moving from (0,0,0) to (3,0,4) adds 5. A
                    // further move to (3,0,10) adds 6, giving 11, and the interrupt ends.
                    mRunDist += DistVector(mOrigin, dest);
                    mOrigin = dest;
                    if (mRunDist >= mDist)
                    {
                        mInterruptCode = -1;
                        mInterruptMode = INTER_MODE.INTER_MODE_NONE;
                    }
                    break;
                }
            case INTER_MODE.INTER_MODE_NONE:
            default:
                {
                    break;
                }
        }
    }
    public void
    MapInit()
    {
        mMesData =
        mOutlineMesData = null;

        for (int cnt = 0; cnt < 6/*MAX_PARTY_PLAYER_NUM*/; ++cnt)
        {
            mTalkCount[cnt] = 0;
        }
        // Both FLOOR and STEPS interrupts end on a map change. With NONE, mInterruptCode is left
        // unchanged.
        switch (mInterruptMode)
        {
            case INTER_MODE.INTER_MODE_FLOOR:
                {
                    mInterruptCode = -1;
                    mInterruptMode = INTER_MODE.INTER_MODE_NONE;
                    break;
                }
            case INTER_MODE.INTER_MODE_STEPS:
                {
                    mInterruptCode = -1;
                    mInterruptMode = INTER_MODE.INTER_MODE_NONE;
                    break;
                }
            case INTER_MODE.INTER_MODE_NONE:
            default:
                {
                    break;
                }
        }
    }
}
