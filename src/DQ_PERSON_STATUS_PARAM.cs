// Status of one party member: level, experience, HP/MP, base parameters, skill points,
// learned spell bits and status ailment bits.
public class DQ_PERSON_STATUS_PARAM
{
	public const int CHARA_PARAM_NUM = 4;		// 力, 素早さ, 身の守り, 賢さ
	public const int SKILL_PARAM_NUM = 5;		// スキル系統

	public int		level;
	public uint		exp;
	public int		hp;
	public int		hp_max;
	public int		mp;
	public int		mp_max;
	public ushort[]	st_param = new ushort[CHARA_PARAM_NUM];
	public int		luck;				// うん
	public int[]	skill_param = new int[SKILL_PARAM_NUM];
	public uint		magic_bit;			// 覚えた呪文・特技 (bit)
	public long		status_info;		// 状態異常 (bit)

	public void Initialize()
	{
		level		= 1;
		exp			= 0;
		hp			= 0;
		hp_max		= 0;
		mp			= 0;
		mp_max		= 0;
		for (int i = 0; i < st_param.Length; i++) {
			st_param[i] = 0;
		}
		for (int i = 0; i < skill_param.Length; i++) {
			skill_param[i] = 0;
		}
		luck		= 0;
		magic_bit	= 0;
		status_info	= 0;
	}

	public int GetLevel()	{ return level; }
	public uint GetExp()	{ return exp; }
	public int GetHpMax()	{ return hp_max; }
	public int GetMp()		{ return mp; }
	public int GetMpMax()	{ return mp_max; }

	public int GetSkillParam(int kind)
	{
		return skill_param[kind];
	}

	public void SetHpMax(int val)	{ hp_max = val; }
	public void SetMpMax(int val)	{ mp_max = val; }

	public void SetCharaParam(int index, int val)
	{
		st_param[index] = (ushort)val;
	}

	// 1 : alive
	public int IsLive()
	{
		return (hp > 0) ? 1 : 0;
	}

	public long CheckStatusInfo(long mask)
	{
		return status_info & mask;
	}

	// bit : bit number of the spell
	public int CheckMagicBit(uint bit)
	{
		return ((magic_bit >> (int)bit) & 1) != 0 ? 1 : 0;
	}

	// mask : bits to set or clear
	public void SetMagicBit(uint mask, bool on)
	{
		if (on) {
			magic_bit |= mask;
		}
		else {
			magic_bit &= ~mask;
		}
	}
}
