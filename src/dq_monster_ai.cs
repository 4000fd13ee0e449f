
/// <summary>
/// Static battle AI helpers: status tables, random number helpers, thin stat accessors over
/// BTL_CHARA_INFO, and converters that remap effect, subeffect and substatus ids for particular
/// units. The status name table and the flag table line up by bit: flag row i holds 1L&lt;&lt;i and
/// matches name entry i-1, and row 0 holds zero. GetStatusOnOff reads a flag row by index, and the
/// random helpers scale Conversion.rand() across a range. The shared zero objects are built once in
/// the static constructor.
/// </summary>
public static class dq_monster_ai
{
    public const int CALL_UNIT_MAX = 2;

    public const ushort ACTION_PRIORITY_NORMAL = 50;

    public const ushort ACTION_PRIORITY_SHIFT = 1000;

    public const ushort ACTION_PRIORITY_LAST = 65000;

    /// <summary>
    /// Each entry pairs a status enum value with a single-bit mask, a name and a short name that is
    /// null for several entries. The masks double from 2 up to 1L&lt;&lt;38, which goes past 32
    /// bits, so they are long values.
    /// </summary>
    public static readonly ACTION_STATUS_NAME[] action_status_name = new ACTION_STATUS_NAME[]
    {
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DEAD, 2L, "\u6B7B\u4EA1", "\u6B7B"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ASTRON, 4L, "\u30A2\u30B9\u30C8\u30ED\u30F3", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.PARALYSIS, 8L, "\u9EBB\u75FA", "\u75FA"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SLEEP, 16L, "\u7720\u308A", "\u7720"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SPIRITUALS, 32L, "\u305B\u3044\u308C\u3044\u306E\u3046\u305F", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MANUSA, 64L, "\u30DE\u30CC\u30FC\u30B5", "\u30DE\u30CC"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CLOUD_DUST, 128L, "\u3059\u306A\u3051\u3080\u308A", "\u3059\u306A"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.GLARE, 256L, "\u307E\u3076\u3057\u3044\u3072\u304B\u308A", "\u307E\u5149"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.BIKILT, 512L, "\u30D0\u30A4\u30AD\u30EB\u30C8", "\u30D0\u30A4"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.FUBAHA, 1024L, "\u30D5\u30D0\u30FC\u30CF", "\u30D5\u30D0"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAHOKANTA, 2048L, "\u30DE\u30DB\u30AB\u30F3\u30BF", "\u9B54\u53CD"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ACCUMULATE, 4096L, "\u305F\u3081\u308B", "\u305F\u3081"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.GUARD, 8192L, "\u307C\u3046\u304E\u3087\u7CFB", "\u9632"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ODORIFUUJI, 16384L, "\u304A\u3069\u308A\u3075\u3046\u3058", "\u8E0A\u5C01"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAHOTON, 32768L, "\u30DE\u30DB\u30C8\u30FC\u30F3", "\u9B54\u5C01"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DRAGORAM, 65536L, "\u30C9\u30E9\u30B4\u30E9\u30E0", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MOSYASU, 131072L, "\u30E2\u30B7\u30E3\u30B9", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CONFUSE, 262144L, "\u3053\u3093\u3089\u3093", "\u6DF7"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.SKIPTURN, 524288L, "\u0031\u30BF\u30FC\u30F3\u4F11\u307F", "\u4F11"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MAGICBARRIER, 1048576L, "\u30DE\u30B8\u30C3\u30AF\u30D0\u30EA\u30A2", "\u9B54\u30D0"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.POISON_HIGH, 2097152L, "\u731B\u6BD2", "\u731B\u6BD2"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.POISON, 4194304L, "\u6BD2", "\u6BD2"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_DEFENCE, 8388608L, "\u5B88\u5099\u529B\u5909\u5316", "\u5B88\u5909"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_AGILITY, 16777216L, "\u3059\u3070\u3084\u3055\u5909\u5316", "\u65E9\u5909"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CURSE, 33554432L, "\u546A\u3044", "\u546A"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.FIRESHIELD, 67108864L, "\u307B\u306E\u304A\u306E\u76FE", "\u708E\u76FE"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.ICESHIELD, 134217728L, "\u3053\u304A\u308A\u306E\u76FE", "\u6C37\u76FE"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.BUKIMI_HIKARI, 268435456L, "\u3076\u304D\u307F\u306A\u5149", "\u3076\u5149"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.KOORITSUKI, 536870912L, "\u51CD\u308A\u3064\u304D", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.HANKILT, 1073741824L, "\u30CF\u30F3\u30AD\u30EB\u30C8", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.MIGAWARI, 2147483648L, "\u307F\u304C\u308F\u308A", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.TENCHI_KAMAE, 4294967296L, "\u5929\u5730\u306E\u304B\u307E\u3048", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.CHG_FOOL, 8589934592L, "\u77E5\u80FD\u30D0\u30AB\u72B6\u614B", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DODESUGATEN, 17179869184L, "\u30C9\u30C7\u30B9\u30AC\u30C6\u30F3", null),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.PESUKATORE, 34359738368L, "\u30DA\u30B9\u30AB\u30C8\u30EC", "\u30DA\u30B9"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DIVINE_SPELL, 68719476736L, "\u30C7\u30A3\u30D0\u30A4\u30F3\u30B9\u30DA\u30EB", "\u30C7\u9B54"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DARK_SONG, 137438953472L, "\u6697\u95C7\u306E\u6B4C", "\u6697\u6B4C"),
        new ACTION_STATUS_NAME(ACTION_STATUS_E.DARK_BARRIER, 274877906944L, "\u95C7\u306E\u7D50\u754C", "\u95C7\u7D50")
    };

    /// <summary>
    /// All 17 entries use the SKIPTURN substatus type, so this table names substates under that one
    /// type only.
    /// </summary>
    public static readonly ACTION_SUBSTATUS_NAME[] action_substatus_name = new ACTION_SUBSTATUS_NAME[]
    {
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.ODOROKI, "\u9A5A\u304D"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.UTTORI, "\u3046\u3063\u3068\u308A\u2026"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.MIBURUI, "\u307F\u3076\u308B\u3044"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.WARAI, "\u308F\u3089\u3046"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.ODOROKI2, "\u8170\u3092\u629C\u304B\u3059"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.RYUJIN_FUIN, "\u7ADC\u795E\u306E\u5C01\u5370"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.NOROI, "\u546A\u3044"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.KOROBI, "\u3053\u308D\u3093\u3067\u3082\u304C\u304F"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.KUBIWA, "\u9996\u8F2A"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.IBARA, "\u3044\u3070\u3089\u3057\u3070\u308A"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.UTTORI2, "\u3046\u3063\u3068\u308A\uFF01"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.TOMADOU, "\u3068\u307E\u3069\u3046"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.ODORI, "\u304A\u3069\u308B"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.KOROBI2, "\u7ACB\u3061\u4E0A\u304C\u308C\u306A\u3044"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.ODOROKI3, "\u3059\u304F\u307F\u3042\u304C\u308B"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.KOORITSUKI, "\u51CD\u308A\u3064\u304D"),
        new ACTION_SUBSTATUS_NAME(ACTION_SUBSTATUSTYPE_E.SKIPTURN, ACTION_SUBSTATUS_E.MITORERU, "\u307F\u3068\u308C\u308B")
    };

    /// <summary>
    /// Flag rows indexed by status number. Row i's first value is 1L&lt;&lt;i for i from 1 to 38,
    /// so row 1 holds 2 and row 38 holds 274877906944, in step with the masks in
    /// action_status_name. Row 0 holds zero and -1.
    /// </summary>
    public static readonly SET_STATUS_FLAGS[] g_aStatusFlags = new SET_STATUS_FLAGS[]
    {
        new SET_STATUS_FLAGS(0L, -1L, 0L, 0L),
        new SET_STATUS_FLAGS(2L, -1L, 2L, 0L),
        new SET_STATUS_FLAGS(4L, 23622852656L, 2L, 0L),
        new SET_STATUS_FLAGS(8L, 23623118896L, 6L, 0L),
        new SET_STATUS_FLAGS(16L, 23622856736L, 14L, 0L),
        new SET_STATUS_FLAGS(32L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(64L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(128L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(256L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(512L, 1073741824L, 6L, 0L),
        new SET_STATUS_FLAGS(1024L, 201326592L, 6L, 0L),
        new SET_STATUS_FLAGS(2048L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(4096L, 0L, 524318L, 0L),
        new SET_STATUS_FLAGS(8192L, 0L, 786462L, 0L),
        new SET_STATUS_FLAGS(16384L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(32768L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(65536L, 32L, 6L, 0L),
        new SET_STATUS_FLAGS(131072L, 32L, 6L, 0L),
        new SET_STATUS_FLAGS(262144L, 23622328352L, 6L, 0L),
        new SET_STATUS_FLAGS(524288L, 23622332448L, 14L, 0L),
        new SET_STATUS_FLAGS(1048576L, 68987912192L, 6L, 0L),
        new SET_STATUS_FLAGS(2097152L, 4194304L, 6L, 0L),
        new SET_STATUS_FLAGS(4194304L, 0L, 2097158L, 0L),
        new SET_STATUS_FLAGS(8388608L, 0L, 2L, 0L),
        new SET_STATUS_FLAGS(16777216L, 0L, 2L, 0L),
        new SET_STATUS_FLAGS(33554432L, 0L, 2L, 0L),
        new SET_STATUS_FLAGS(67108864L, 134218752L, 6L, 0L),
        new SET_STATUS_FLAGS(134217728L, 67109888L, 6L, 0L),
        new SET_STATUS_FLAGS(268435456L, 68720525312L, 6L, 0L),
        new SET_STATUS_FLAGS(536870912L, 0L, 30L, 0L),
        new SET_STATUS_FLAGS(1073741824L, 512L, 6L, 0L),
        new SET_STATUS_FLAGS(2147483648L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(4294967296L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(8589934592L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(17179869184L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(34359738368L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(68719476736L, 269484032L, 6L, 0L),
        new SET_STATUS_FLAGS(137438953472L, 0L, 6L, 0L),
        new SET_STATUS_FLAGS(274877906944L, 0L, 6L, 0L)
    };

    /// <summary>
    /// The row is read directly by iStatus, so iStatus must lie between 0 and 38; any other value
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static void GetStatusOnOff(int iStatus, out long on, out long off)
    {
        SET_STATUS_FLAGS setStatusFlags = global::dq_monster_ai.g_aStatusFlags[iStatus];
        on = setStatusFlags.on;
        off = setStatusFlags.off;
    }

    /// <summary>
    /// Returns a float between lf and rf without reordering the bounds. With rf defaulting to 0,
    /// AIRandF(5) computes 5 + (-5) * num, so a factor of 0.5 yields 2.5. Equal bounds return lf
    /// without calling Conversion.rand().
    /// </summary>
    public static float AIRandF(float lf, float rf = 0f)
    {
        if (lf == rf)
        {
            return lf;
        }

        // Scales the raw Conversion.rand() value by a small constant to get the fraction num that
        // places the result along the range.
        float num = 3.051851E-05f * Conversion.rand();
        float num2 = rf - lf;
        return lf + num2 * num;
    }

    /// <summary>
    /// Orders the bounds first, so the result is the same whichever one comes first; ri defaults to
    /// 0, so AIRandI(4) draws between 0 and 4. For bounds 1 and 3 the span is 2.999, so num 0.4
    /// gives 1 + (int)1.1996 = 2.
    /// </summary>
    public static int AIRandI(int li, int ri = 0)
    {
        if (li == ri)
        {
            return li;
        }

        float num = 3.051851E-05f * Conversion.rand();
        int lval, rval;

        if (li < ri)
        {
            lval = li;
            rval = ri;
        }
        else
        {
            rval = li;
            lval = ri;
        }
        // Adding 0.999 rather than 1 lets the top bound be reached: a factor of 1.0 gives
        // (int)2.999 = 2 above lval in the example, while a full 3 would overshoot to rval + 1.
        float num2 = (rval - lval) + 0.999f;

        return lval + (int)(num2 * num);
    }

    public static int _g_getMaxHPOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetHpMaxOrg();
    }

    /// <summary>
    /// Returns the value GetHp writes into its ref argument, not the return value of the GetHp
    /// overload that _g_getCurrentHP uses.
    /// </summary>
    public static int _g_getMaxHP(BTL_CHARA_INFO pCharInfo)
    {
        int num = 0;
        pCharInfo.GetHp(ref num);
        return num;
    }

    public static int _g_getCurrentHP(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetHp();
    }

    /// <summary>
    /// The ref output filled by AddHp is discarded.
    /// </summary>
    public static void _g_addHP(BTL_CHARA_INFO pCharInfo, int addHP)
    {
        int num = 0;
        pCharInfo.AddHp(addHP, ref num);
    }

    public static int _g_getMaxMPOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetMpMaxOrg();
    }

    /// <summary>
    /// Like _g_getMaxHP, this returns the value written through the ref argument, not GetMp's
    /// return value.
    /// </summary>
    public static int _g_getMaxMP(BTL_CHARA_INFO pCharInfo)
    {
        int result = 0;
        pCharInfo.GetMp(ref result);
        return result;
    }

    public static int _g_getCurrentMP(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetMp();
    }

    public static int _g_getUseMP(BTL_CHARA_INFO pCharInfo, int use_mp)
    {
        return pCharInfo.GetUseMp(use_mp);
    }

    public static bool _g_checkUseMP(BTL_CHARA_INFO pCharInfo, int use_mp)
    {
        return pCharInfo.CheckUseMP(use_mp);
    }

    public static int _g_getLevel(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.level;
    }

    public static int _g_getStrengthOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetStrengthOrg();
    }

    /// <summary>
    /// The plain getters read index 0 of each sts_param array, and the Current getters read index
    /// 1.
    /// </summary>
    public static int _g_getStrength(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.tikara[0];
    }

    public static int _g_getCurrentStrength(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.tikara[1];
    }

    public static int _g_getStaminaOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetStaminaOrg();
    }

    public static int _g_getStamina(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.stamina[0];
    }

    public static int _g_getCurrentStamina(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.stamina[1];
    }

    public static int _g_getWisdomOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetWisdomOrg();
    }

    public static int _g_getWisdom(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.wisdom[0];
    }

    public static int _g_getCurrentWisdom(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.wisdom[1];
    }

    public static int _g_getAgilityOrg(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetAgilityOrg();
    }

    public static int _g_getAgility(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.agility[0];
    }

    public static int _g_getCurrentAgility(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.agility[1];
    }

    public static int _g_getPower(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.power[0];
    }

    public static int _g_getCurrentPower(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.power[1];
    }

    public static int _g_getDefence(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.defence[0];
    }

    public static int _g_getCurrentDefence(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.sts_param.defence[1];
    }

    public static long _g_getCurrentStatus(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.ai_params.status_flag;
    }

    /// <summary>
    /// Converts the status id to a substatus type through the battle AI before indexing the
    /// character's substatus array, so the id must map to a valid index.
    /// </summary>
    public static ACTION_SUBSTATUS_E _g_getCurrentSubstatus(BTL_CHARA_INFO pCharInfo, int status_id)
    {
        int substatusType = global::dq_battle.monsterAI.convStatusToSubStatusType(status_id);
        return pCharInfo.ai_params.substatus[substatusType];
    }

    public static int _g_getTameLevel(BTL_CHARA_INFO pCharInfo)
    {
        return pCharInfo.GetTameLevel();
    }

    /// <summary>
    /// Only the PATH_1 effect with the AI_NO_MONOGATARI subeffect is remapped, and only for unit
    /// ids 1000 and 1003; every other input is returned unchanged.
    /// </summary>
    public static ACTION_EFFECT_E convert_effect(int unit_id, ACTION_EFFECT_E effect_id, ACTION_SUBEFFECT_E subeffect_id)
    {
        if (effect_id == ACTION_EFFECT_E.PATH_1 && subeffect_id == ACTION_SUBEFFECT_E.AI_NO_MONOGATARI)
        {
            if (unit_id == 1000)
            {
                effect_id = ACTION_EFFECT_E.KONRAN;
            }
            else
            {
                if (unit_id == 1003)
                {
                    effect_id = ACTION_EFFECT_E.NEMURI;
                }
            }
        }

        return effect_id;
    }

    /// <summary>
    /// For AI_NO_MONOGATARI, units 1000 and 1003, the ids convert_effect remaps, keep their
    /// subeffect; 1001 gets WARAI and any other unit gets UTTORI2. The PATH_1 test runs on the
    /// effect_id passed in, so passing an effect that convert_effect has already changed skips all
    /// remapping.
    /// </summary>
    public static ACTION_SUBEFFECT_E convert_subeffect(int unit_id, ACTION_EFFECT_E effect_id, ACTION_SUBEFFECT_E subeffect_id)
    {
        if (effect_id == ACTION_EFFECT_E.PATH_1)
        {
            // ODOROKI splits by unit category: a HERO unit gets ODOROKI2 and any other category
            // gets ODOROKI3.
            if (subeffect_id == ACTION_SUBEFFECT_E.ODOROKI)
            {
                if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO)
                {
                    subeffect_id = ACTION_SUBEFFECT_E.ODOROKI2;
                }
                else
                {
                    subeffect_id = ACTION_SUBEFFECT_E.ODOROKI3;
                }
            }
            else
            {
                if (subeffect_id == ACTION_SUBEFFECT_E.AI_NO_MONOGATARI)
                {
                    if (unit_id != 1000)
                    {
                        if (unit_id != 1003)
                        {
                            if (unit_id == 1001)
                            {
                                subeffect_id = ACTION_SUBEFFECT_E.WARAI;
                            }
                            else
                            {
                                if (unit_id == 1002)
                                {
                                    subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
                                }
                                else
                                {
                                    subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
                                }
                            }
                        }
                    }
                }
            }
        }

        return subeffect_id;
    }

    public static ACTION_SUBSTATUS_E convert_substatus(int unit_id, int status_id, ACTION_SUBSTATUS_E substatus_id)
    {
        // Only status id 19 combined with ODOROKI is remapped, using the same hero split as
        // convert_subeffect; all other inputs pass through unchanged.
        if (status_id == 19)
        {
            if (substatus_id == ACTION_SUBSTATUS_E.ODOROKI)
            {
                if (btl_chrinfo.get_unit_category(unit_id) == UNIT_CATEGORY.HERO)
                {
                    substatus_id = ACTION_SUBSTATUS_E.ODOROKI2;
                }
                else
                {
                    substatus_id = ACTION_SUBSTATUS_E.ODOROKI3;
                }
            }
        }

        return substatus_id;
    }

    /// <summary>
    /// readonly fixes only the zeroAIParam reference; _zeroActionList is public and non-readonly,
    /// so any caller can replace it.
    /// </summary>
    public static readonly BTL_AI_PARAM zeroAIParam;

    public static ACTION_CHAR_LIST _zeroActionList;

    /// <summary>
    /// Runs once before the class is first used, so both shared objects exist before any member
    /// reads them.
    /// </summary>
    static dq_monster_ai()
    {
        zeroAIParam = new BTL_AI_PARAM();
        _zeroActionList = new ACTION_CHAR_LIST();
    }
}
