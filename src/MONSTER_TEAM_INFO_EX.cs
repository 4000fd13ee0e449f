/// <summary>
/// Per-team monster data read from a binary record: an ID, a type, a flag byte, and rates and
/// turns, some of them stored in tenths, followed by two ratio entries. GetStsParam turns a target
/// level into stats. It clamps the level's excess over a base value into a range and then applies a
/// linear formula from one ratio entry. Load must read the record in exactly the field order and
/// sizes shown.
/// </summary>
public class MONSTER_TEAM_INFO_EX : CppClass
{
    private short id;
    private byte type;
    /// <summary>
    /// Bit flags read by the Is* methods.
    /// </summary>
    private byte flg;
    private short turn;
    private short special_item_id;
    private short rate_of_get;
    private short turn_of_get;
    private short rate_of_escape;
    private MONSTER_TEAM_INFO_RATIO[] sts;

    public MONSTER_TEAM_INFO_EX()
    {
        this.sts = new MONSTER_TEAM_INFO_RATIO[2];
    }

    public int GetID()
    {
        return this.id;
    }

    public int GetType()
    {
        return this.type;
    }

    /// <summary>
    /// Each Is* method returns the masked bit, not 0 or 1. With flg 12, IsSword gives 4 and IsBow
    /// gives 8, so test the result against zero.
    /// </summary>
    public int IsEyePatch()
    {
        return this.flg & 1;
    }

    public int IsAngel()
    {
        return this.flg & 2;
    }

    public int IsSword()
    {
        return this.flg & 4;
    }

    public int IsBow()
    {
        return this.flg & 8;
    }

    public int IsAxe()
    {
        return this.flg & 16;
    }

    public int IsSpear()
    {
        return this.flg & 32;
    }

    public int IsClub()
    {
        return this.flg & 64;
    }

    /// <summary>
    /// Stored in tenths, so a raw turn of 25 gives 2.5. rate_of_get is scaled the same way, while
    /// GetTurnOfGet and GetRateOfEscape return the raw value.
    /// </summary>
    public float GetTurn()
    {
        return this.turn * 0.1f;
    }

    public int GetSpecialItemID()
    {
        return this.special_item_id;
    }

    public float GetRateOfGetMonster()
    {
        return this.rate_of_get * 0.1f;
    }

    public float GetTurnOfGet()
    {
        return this.turn_of_get;
    }

    public float GetRateOfEscape()
    {
        return this.rate_of_escape;
    }

    /// <summary>
    /// typ selects one of the two sts entries, so it must be 0 or 1. The A coefficients are stored
    /// in tenths and the B coefficients as raw values.
    /// </summary>
    public float GetMaxHP_calcA(int typ)
    {
        return this.sts[typ].max_hp_a * 0.1f;
    }

    public float GetMaxHP_calcB(int typ)
    {
        return this.sts[typ].max_hp_b;
    }

    public float GetMaxMP_calcA(int typ)
    {
        return this.sts[typ].max_mp_a * 0.1f;
    }

    public float GetMaxMP_calcB(int typ)
    {
        return this.sts[typ].max_mp_b;
    }

    public float GetMaxPower_calcA(int typ)
    {
        return this.sts[typ].max_power_a * 0.1f;
    }

    public float GetMaxPower_calcB(int typ)
    {
        return this.sts[typ].max_power_b;
    }

    public float GetMaxDefence_calcA(int typ)
    {
        return this.sts[typ].max_defence_a * 0.1f;
    }

    public float GetMaxDefence_calcB(int typ)
    {
        return this.sts[typ].max_defence_b;
    }

    public float GetMaxAgility_calcA(int typ)
    {
        return this.sts[typ].max_agility_a * 0.1f;
    }

    public float GetMaxAgility_calcB(int typ)
    {
        return this.sts[typ].max_agility_b;
    }

    public float GetTargetLevel_calcC(int typ)
    {
        return this.sts[typ].target_level_c;
    }

    public float GetTargetLevel_calcD(int typ)
    {
        return this.sts[typ].target_level_d;
    }

    /// <summary>
    /// Computes num = target_level - C, clamped to the range 0 to D, then sets each stat to num * A
    /// + B, truncated. Example: level 20, C 10 and D 5 give 10, clamped to 5. A raw max_hp_a of 15
    /// (1.5) and a max_hp_b of 40 then give hp 47. The level field keeps the unclamped
    /// target_level.
    /// </summary>
    public BTL_MONSTER_BASIC_STS GetStsParam(int target_level, int typ)
    {
        BTL_MONSTER_BASIC_STS btlMonsterBasicSts = new BTL_MONSTER_BASIC_STS();
        float num = target_level - this.GetTargetLevel_calcC(typ);
        if (num < 0.0f)
            num = 0.0f;
        if (num > this.GetTargetLevel_calcD(typ))
            num = this.GetTargetLevel_calcD(typ);
        btlMonsterBasicSts.level = (short)target_level;
        btlMonsterBasicSts.hp = (int)(num * this.GetMaxHP_calcA(typ) + this.GetMaxHP_calcB(typ));
        // mp and agility are narrowed to short, while hp, power and defence stay int.
        btlMonsterBasicSts.mp = (short)(num * this.GetMaxMP_calcA(typ) + this.GetMaxMP_calcB(typ));
        btlMonsterBasicSts.agility = (short)(num * this.GetMaxAgility_calcA(typ) + this.GetMaxAgility_calcB(typ));
        btlMonsterBasicSts.power = (int)(num * this.GetMaxPower_calcA(typ) + this.GetMaxPower_calcB(typ));
        btlMonsterBasicSts.defence = (int)(num * this.GetMaxDefence_calcA(typ) + this.GetMaxDefence_calcB(typ));
        return btlMonsterBasicSts;
    }

    /// <summary>
    /// Reads 14 bytes of fields in order, skips two bytes, then lets each ratio entry read itself
    /// from the advanced pointer. Changing any field's size or order shifts every later read.
    /// </summary>
    public void Load(ref BytePtr rawData)
    {
        this.id = rawData.GetInt16();
        this.type = rawData.GetByte();
        this.flg = rawData.GetByte();
        this.turn = rawData.GetInt16();
        this.special_item_id = rawData.GetInt16();
        this.rate_of_get = rawData.GetInt16();
        this.turn_of_get = rawData.GetInt16();
        this.rate_of_escape = rawData.GetInt16();
        // These two bytes are skipped without being read, so the ratio entries start right after
        // them.
        rawData = rawData + 2;
        for (int index = 0; index < this.sts.Length; ++index)
            this.sts[index].Load(ref rawData);
    }
}
