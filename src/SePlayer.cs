/*
 * Static registry of up to three sound-effect holders, one for each HolderId slot, through which
 * any code can play an effect by SeId. SetSeHolder fills only an empty slot, and RemoveSeHolder
 * clears a slot only for the holder that is in it, so each registration needs a matching removal.
 * Get asks the registered holders in SYSTEM, FIELD, BATTLE order and returns the first AudioSource
 * found, or null. Play starts that source, and PlaySe is an instance wrapper for Play.
 */
using UnityEngine;

[AddComponentMenu("touch/Sound/SePlayer")]
public class SePlayer : MonoBehaviour
{
    /// <summary>
    /// Sized by PLAYER_ID_NUM, which must remain the last member of HolderId.
    /// </summary>
    private static SeHolder[] holders = new SeHolder[(int)HolderId.PLAYER_ID_NUM];

    public enum HolderId
	{
		SYSTEM,
		FIELD,
        BATTLE,
		PLAYER_ID_NUM
	}

    public enum SeId
    {
        SY_000_000,
        SY_000_003,
        SY_000_006,
        SY_000_005,
        SY_000_007,
        BS_999_014,
        BS_999_015,
        BS_999_002,
        BS_999_003,
        BS_999_006,
        BS_999_007,
        BS_999_004,
        BS_999_005,
        BS_999_028,
        BS_999_029,
        BS_999_036,
        BS_999_037,
        BS_999_060,
        BS_999_061,
        BS_999_062,
        KAWA_S2,
        EN_950_003,
        SR_000_000_LP,
        SY_000_013,
        SY_000_009,
        SY_000_017,
        SY_000_033,
        SP_016_000,
        SP_016_001,
        FG_000_006,
        FG_000_072,
        FG_000_035,
        FG_000_036,
        FG_000_015,
        FG_000_003,
        FG_000_004,
        FG_000_056,
        FG_000_044,
        FG_000_019,
        FG_000_018,
        FG_000_007,
        SP_001_000,
        SP_017_000,
        SP_003_000,
        SP_018_002,
        SY_000_002,
        FG_000_024,
        SYS_J_004,
        SYS_J_001,
        SYS_J_002,
        SYS_J_003,
        BG_053,
        FG_000_008,
        SY_000_031,
        SP_041_000,
        SY_000_032,

        NONE = -1
    }

    public static bool SetSeHolder(HolderId id, SeHolder holder)
    {
        int idx = (int)id;

        // A second holder for a slot that is taken is refused with false; the first holder must be
        // removed before another can register.
        if( (holder != null) && (holders[idx] == null) )
        {
            holders[idx] = holder;  // register the holder.
            return true;
        }

        return false;
    }

    public static bool RemoveSeHolder(HolderId id, SeHolder holder)
    {
        int idx = (int)id;

        // Only the holder that is registered can clear the slot, so a removal call from an older
        // holder does not remove its replacement.
        if( (holder != null) && (holders[idx] == holder) )
        {
            holders[idx] = null;    // remove the holder.
            return true;
        }

        return false;
    }

    public static AudioSource Play(SeId id)
    {
        AudioSource audio = Get(id);
        if (audio != null)
        {
            audio.Play();
        }
        return audio;
    }

    public static AudioSource Get(SeId id)
    {
        int length = holders.Length;
        for (int i = 0; i < length; i++)
        {
            if (holders[i] == null)
            {
                continue;
            }

            // When several holders have the same effect, the one with the lowest index wins.
            AudioSource audio = holders[i].GetSe(id);
            if (audio != null)
            {
                return audio;
            }
        }
        return null;
    }

    public void PlaySe( SePlayer.SeId id)
    {
        Play(id);
    }
}
