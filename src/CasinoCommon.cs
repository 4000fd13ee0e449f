/*
 * Holds shared casino state and helpers. It keeps the coin count clamped to 0..99,999,999 and
 * copies it from and to the save data only when asked. It also fetches message text and forwards
 * fanfare calls and the per-frame update to CasinoMeCall.
 */
using UnityEngine;

public static class CasinoCommon 
{
    /// <summary>
    /// Must run every frame so that a finished fanfare gets closed and the BGM resumed.
    /// </summary>
    public static void Update()
    {
        CasinoMeCall.Update();
    }


    #region Coin

    private static int _coin;
    public static int Coin
    {
        get { return _coin; }
        // Out-of-range values are clamped: −5 stores 0, and 100,000,000 stores 99,999,999.
        set
        {
            _coin = value;

            if (_coin < 0)
            {
                _coin = 0;
            }
            if (_coin > 99999999)
            {
                _coin = 99999999;
            }
        }
    }

    public static int GetInitCoinNum()
    {
        return dq_main.SaveData.CasinoData.Coin;
    }

    /// <summary>
    /// Coin changes reach the save data only through this call.
    /// </summary>
    public static void SetCoinNumToSaveData()
    {
        dq_main.SaveData.CasinoData.Coin = Coin;
    }

    public static bool HasCoinFull()
    {
        return (Coin >= 99999999);
    }

    #endregion

    #region Message
    public static string GetText(int msgNo)
    {
        // Returns an empty string when no common message table is loaded.
        if(MessageManager.GetCommonMsg() == null)
        {
            return string.Empty;
        }

        return MessageManager.GetCommonMsgBody(msgNo, true);
    }

    public static string GetNotHaveEnoughCoinText()
    {
        return GetText(63713);
    }

    #endregion
    
    #region ME
    
    public static void InitMe()
    {
        CasinoMeCall.Init();
    }
    
    public static void PlayMe(CasinoMeCall.CasinoFanfareId id)
    {
        CasinoMeCall.Play(id);
    }
    
    public static bool IsMePlayEnd()
    {
        return ! dq_sound.IsNowPlayingStreamingMe();
    }
    
    #endregion
}
