/*
 * Keeps static monster-team state and reads scenario bits from the save data to decide story
 * progress and how many stock slots and teams are open. There is one shared battle team record and
 * DEF_MONSTEAM_NUM name slots, both created in the static constructor. MONSTER_TEAM_MEMBER_INFO is
 * the serializable per-member record holding id, mp and live/dead status.
 */
using System;

public static class user_monsteam
{
	public enum MONS_STORY_PROG
	{
		NONE,
		FLG1,
		WAIT1,
		TEAM1
	}

	public enum MOSMEMBER_STATUS
	{
		LIVE,
		DEAD
	}

	/// <summary>
	/// An id of 0 or less marks an empty slot. For an empty slot IsExist is false, so IsDead is
	/// false even when status is DEAD.
	/// </summary>
	[Serializable]
	public class MONSTER_TEAM_MEMBER_INFO
	{
		public int id;

		public int mp;

		public MOSMEMBER_STATUS status;

		public MONSTER_TEAM_MEMBER_INFO()
		{
			Initialize();
		}

		public int GetMonsID()
		{
			return id;
		}

		public bool IsExist()
		{
			return id > 0;
		}

		public bool IsDead()
		{
			return IsExist() && status == MOSMEMBER_STATUS.DEAD;
		}

		/// <summary>
		/// Refills mp to MONSTER_TEAM_MP_FULL and revives the member in one step.
		/// </summary>
		public void Heal()
		{
			mp = 255;
			status = MOSMEMBER_STATUS.LIVE;
		}

		public void Dead()
		{
			status = MOSMEMBER_STATUS.DEAD;
		}

		public void Initialize()
		{
			id = 0;
			mp = 0;
			status = MOSMEMBER_STATUS.LIVE;
		}

		/// <summary>
		/// Overwrites all three fields of other, which must not be null.
		/// </summary>
		public void CopyTo(MONSTER_TEAM_MEMBER_INFO other)
		{
			other.id = id;
			other.mp = mp;
			other.status = status;
		}
	}

	public class BATTLE_MONSTER_TEAM_INFO
	{
		public short team_id;

		/// <summary>
		/// Sized to DEF_MONSTEAM_PARTY_MEMNUM, one id per party member.
		/// </summary>
		public int[] unique_id = new int[3];

		public BATTLE_MONSTER_TEAM_INFO()
		{
			for (int i = 0; i < unique_id.GetLength(0); i++)
			{
				unique_id[i] = 0;
			}
			team_id = 0;
		}
	}

	public const int DEF_MONSTEAM_NUM = 2;

	public const int DEF_MONSTEAM_STOCK_NUM = 12;

	public const int DEF_MONSTEAM_PARTY_MEMNUM = 3;

	public const int MONSTER_TEAM_MP_FULL = 255;

	public const int MONSTEAM_NAMELEN_MAXB = 32;

	public const int MONSTEAM_NAMELEN = 18;

	public static string[] gMtName;

	private static BATTLE_MONSTER_TEAM_INFO btlMonsterTeamInfo;

	/// <summary>
	/// gMtName gets two empty entries, matching DEF_MONSTEAM_NUM.
	/// </summary>
	static user_monsteam()
	{
		btlMonsterTeamInfo = new BATTLE_MONSTER_TEAM_INFO();
		gMtName = new string[2];
		for (int i = 0; i < 2; i++)
		{
			gMtName[i] = string.Empty;
		}
	}

	public static BATTLE_MONSTER_TEAM_INFO GetMonsterTeamInfo()
	{
		return btlMonsterTeamInfo;
	}

	public static int _get_scenario_bit(int elem_no)
	{
		CScenario scenario = dq_main.SaveData.Scenario;
		// Maps the flag to 1 when set and 0 otherwise.
		return (!scenario.GetBitFlag(elem_no)) ? 0 : 1;
	}

	/// <summary>
	/// Checks run from highest to lowest progress. Flag 185 gives TEAM1 whatever the others are,
	/// and WAIT1 needs all three of flags 166, 167 and 168.
	/// </summary>
	public static MONS_STORY_PROG CheckMonsterTeamProgress()
	{
		MONS_STORY_PROG result = MONS_STORY_PROG.NONE;
		if (_get_scenario_bit(185) != 0)
		{
			result = MONS_STORY_PROG.TEAM1;
		}
		else if (_get_scenario_bit(166) != 0 && _get_scenario_bit(167) != 0 && _get_scenario_bit(168) != 0)
		{
			result = MONS_STORY_PROG.WAIT1;
		}
		else if (_get_scenario_bit(161) != 0)
		{
			result = MONS_STORY_PROG.FLG1;
		}
		return result;
	}

	/// <summary>
	/// Stock grows in steps of three: 3 by default, 6 with flag 175, 9 with flag 178, and
	/// DEF_MONSTEAM_STOCK_NUM with flag 180. The highest set flag wins.
	/// </summary>
	public static int get_now_enable_stocknum()
	{
		if (_get_scenario_bit(180) != 0)
		{
			return 12;
		}
		if (_get_scenario_bit(178) != 0)
		{
			return 9;
		}
		if (_get_scenario_bit(175) != 0)
		{
			return 6;
		}
		return 3;
	}

	/// <summary>
	/// The same flag 180 that gives full stock also opens the second team.
	/// </summary>
	public static int get_now_enable_teamnum()
	{
		if (_get_scenario_bit(180) != 0)
		{
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// The return value is get_now_enable_teamnum, 1 or 2, whatever the buffer holds.
	/// </summary>
	public static int GetMonsterTeamRegistName(string[] _buff)
	{
		int num = get_now_enable_teamnum();
		for (int i = 0; i < num; i++)
		{
			string teamName = dq_main.SaveData.MonsterTeam.GetTeamName(i);
			if (teamName != string.Empty)
			{
				string text = _buff[i];
				int num2 = teamName.Length;
				if (255 < num2)
				{
					num2 = 254;
				}
				for (int j = 0; j < num2; j++)
				{
				}
			}
		}
		return num;
	}
}
