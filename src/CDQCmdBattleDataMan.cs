/*
 * Tracks per-battle state: a turn counter, which of two teams has been called, the team currently
 * being called or reserved, and a 4 by 4 integer table indexed by character and slot. Initialize
 * resets the call state to -1 or false and zeroes the table, but it does not reset the turn
 * counter.
 */
using UnityEngine;


public class CDQCmdBattleDataMan : CppClass
{
    // Member Variables
    private int m_battle_trun_num;
    private int btl_team_now_call;
    public bool now_monsteam_reserve;
    public bool now_monsteam_called;
    private int now_monsteam_called_id;
    private int[,] btl_magic_pos_data = new int[4, 4];
    private bool[] btl_team_call = new bool[2];

    // Methods
    public CDQCmdBattleDataMan() { }

    public int CountTurn()
    {
        // Increments first and then clamps, so a counter at 10000 goes to 10001 and is set back to
        // 10000.
        m_battle_trun_num++;
        if (10000 < m_battle_trun_num)
        {
            m_battle_trun_num = 10000;
        }
        return m_battle_trun_num;
    }

    public int GetNowTurn()
    {
        return m_battle_trun_num;
    }

    public void CallTeam(int id)
    {
        // Only ids 0 and 1 are marked, but any other id is still stored as the called id below.
        if (id == 0 || id == 1)
        {
            btl_team_call[id] = true;
        }
        now_monsteam_called_id = id;
    }

    public bool CheckCalledTeam(int id)
    {
        // Ids other than 0 or 1 throw IndexOutOfRangeException.
        return btl_team_call[id];
    }

    public int NowCallTeam()
    {
        return btl_team_now_call;
    }

    public void CancelCallTeam()
    {
        btl_team_now_call = -1;
        now_monsteam_reserve = false;
    }

    public void NowCallingTeam(int id)
    {
        btl_team_now_call = id;
        now_monsteam_reserve = true;
    }

    public bool IsNowTeamCalled()
    {
        return now_monsteam_called;
    }

    public int IsNowTeamCallingID()
    {
        return now_monsteam_called_id;
    }

    public void CancelNowTeamCallingID()
    {
        now_monsteam_called_id = -1;
    }

    public void InitBattleMagicPodData()
    {
        for (int i = 0; i < 4; i++)
        {
            btl_magic_pos_data[i, 0] = 0;
            btl_magic_pos_data[i, 1] = 0;
            btl_magic_pos_data[i, 2] = 0;
            btl_magic_pos_data[i, 3] = 0;
        }
    }

    public void SetBatteMagicPosData(int char_id, int id, int val)
    {
        // Both char_id and id must be 0 to 3.
        btl_magic_pos_data[char_id, id] = val;
    }

    public int GetBatteMagicPosData(int char_id, int id)
    {
        return btl_magic_pos_data[char_id, id];
    }

    public void Initialize()
    {
        btl_team_now_call = -1;
        now_monsteam_called_id = -1;
        btl_team_call[0] = false;
        btl_team_call[1] = false;
        InitBattleMagicPodData();
    }
}
