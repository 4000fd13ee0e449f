// A battle character's status values: [0] the base (max) value, [1] the current one.
public class BTL_STS_PARAM : CppClass
{
	/// <summary>
	/// level is a plain value; each array field after it keeps two entries, filled and copied
	/// element by element in Copy.
	/// </summary>
	public int					level;
	public int[]				hp = new int[2];
	public short[]				mp = new short[2];
	public int[]				tikara = new int[2];		// ちから
	public int[]				power = new int[2];			// こうげき力
	public int[]				stamina = new int[2];		// みのまもり
	public int[]				defence = new int[2];		// しゅび力
	public short[]				agility = new short[2];
	public short[]				wisdom = new short[2];
	public short[]				luck = new short[2];
	public short				agility_mod;
	public short				defence_mod;
	public short[]				equip_item_no = new short[5];
	public short[]				skill_point = new short[8];
	public int					skill_effect;
	public bool					is_equipped_shield;
	public bool					is_extended_range_of_attack;
	public int					exp;
	public int					gold;
	public int					current_id;
	public BTL_MONSTER_PARAM	p_current_param;
	public short				tame_level;					// テンション
	public short				tame_before;
	public short				tame_count;
	public short				tame_total;
	public short				use_item_no;
	public short				use_item_pos;
	public short				use_item_who;

	public void Clear()
	{
		// A freshly built instance is copied in, so every field returns to its initial value:
		// numbers go to zero, flags to false, p_current_param to null, and the arrays keep their
		// own instances but are zero-filled.
		Copy(new BTL_STS_PARAM());
	}

	public void Copy(BTL_STS_PARAM src)
	{
		level = src.level;
		// CopyTo writes into this object's own arrays, so the two instances never share array
		// storage. It throws if a source array is longer than the matching array here; instances
		// built by this class always have equal sizes.
		src.hp.CopyTo(hp, 0);
		src.mp.CopyTo(mp, 0);
		src.tikara.CopyTo(tikara, 0);
		src.power.CopyTo(power, 0);
		src.stamina.CopyTo(stamina, 0);
		src.defence.CopyTo(defence, 0);
		src.agility.CopyTo(agility, 0);
		src.wisdom.CopyTo(wisdom, 0);
		src.luck.CopyTo(luck, 0);
		agility_mod = src.agility_mod;
		defence_mod = src.defence_mod;
		src.equip_item_no.CopyTo(equip_item_no, 0);
		src.skill_point.CopyTo(skill_point, 0);
		skill_effect = src.skill_effect;
		is_equipped_shield = src.is_equipped_shield;
		is_extended_range_of_attack = src.is_extended_range_of_attack;
		exp = src.exp;
		gold = src.gold;
		current_id = src.current_id;
		// This field is assigned, not copied through a Copy call like the arrays above.
		p_current_param = src.p_current_param;
		tame_level = src.tame_level;
		tame_before = src.tame_before;
		tame_count = src.tame_count;
		tame_total = src.tame_total;
		use_item_no = src.use_item_no;
		use_item_pos = src.use_item_pos;
		use_item_who = src.use_item_who;
	}
}
