/*
 * Sets per-turn action counts for characters in the action queue and chooses targets for their
 * skills. The _check, _first and _adjust routines each walk the list from m_head through nextQueue
 * until they reach a node with priority END, and they write into each character's ai_params. A
 * character whose turn is held back gets action_count and action_count_max set to 0, and a
 * monster's reaction to intimidation is stored in threaten. SecondCheck is the entry point for
 * targeting: after _2ndchk_Init it runs one _2ndchk routine, chosen from afnSecondChk by the
 * action's secondChk entry. That routine narrows the marked candidates with erase filters, then
 * writes target_group_id and target_group_list_id, or returns false when nothing is left to aim
 * at.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass {

    /// <summary>
    /// Sets each living monster's reaction to a threaten action and lets only one player-side
    /// threaten go through. Monsters in event battles get a fixed outcome; in other battles the
    /// reaction is rolled from the monster's frighten row in the battle table.
    /// </summary>
    protected void _checkPlayerThreaten() {
        
        BTL_AI_PARAM aip = null;
        ACTION_CHAR_LIST p = m_head;
        // Cleared by the first living player-side character whose action is THREATEN_P; every
        // later one has its counts zeroed.
        bool bCanSurprise = true;
        // Positive when the player side's level is above m_tileLevel; it is compared below against
        // the threat table's level to pick a column of rates.
        int nAdjustTileLevel = _getPlayerSideLevel() - m_tileLevel;

        while (p.nextQueue != null)
        {
            p = p.nextQueue;
            // A node with priority END closes the queue; m_head itself is never examined because
            // the pointer advances before the first check.
            if (p.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }

            // Dead characters keep whatever ai_params they already had.
            if (!p.alive)
                continue;

            aip = p.pCharInfo.ai_params;
            GROUP_ID group_id = p.pCharInfo.group_id;

            //Monster vs player
            if (group_id != 0 && group_id != GROUP_ID.NPC)
            {
                if (dq_ctrl_ext.IsRunEventBattle())
                {
                    if (dq_ctrl_ext.GetEventBattleMonsterGroupID() == EV_BTL.EV_BTL_SRAIM)
                    {
                        // A negative index means the character is not in the list, so the counter
                        // is touched only for a valid index and never drops below 0.
                        int list_index = GetCharListIndex(p.pCharInfo);
                        if (list_index >= 0)
                        {
                            if (m_aActionCounter[list_index] > 0)
                            {
                                m_aActionCounter[list_index]--;
                            }
                        }
                        // Even split on Conversion.rand: an odd value gives NOREACTION and an even
                        // value gives SURPRISED.
                        if ((Conversion.rand() % 2) == 1)
                        {
                            aip.threaten = THREATEN.NOREACTION;
                            continue;
                        }
                        else
                        {
                            aip.threaten = THREATEN.SURPRISED;
                            continue;
                        }
                    }
                    else
                    {
                        // In any other event battle every monster attacks exactly once:
                        // action_count_max is 1, action_count is reset and metamorphosis is not
                        // denied.
                        aip.threaten = THREATEN.ATTACK;
                        aip.action_count_max = 1;
                        aip.action_count = 0;
                        aip.action_deny_metamorphose = false;
                        continue;
                    }
                }
                else
                {
                    // The row is chosen by the monster's frighten value; each row holds a level
                    // and two result sets of percentages.
                    BATTLE_TABLE.THREAT_RATE pRate = getBattleTablePtr().aThreatRate[aip.p_monster_data.frighten];
                    int nTableLevel, nIndex, nNext;
                    bool bDecided;
                    
                    nTableLevel = pRate.level;
                    // Example: player level 12 on a tile of level 5 gives 7; against a table level
                    // of 10 the enemy-stronger column 0 is used, while a difference of 10 or more
                    // uses column 1.
                    if (nAdjustTileLevel < nTableLevel)
                    {
                        nIndex = 0;//Enemy Stronger
                    }
                    else
                    {
                        nIndex = 1;//Enemy weaker
                    }
                    // The four rates are added in the order runaway, surprised, attack,
                    // no_reaction, and the first running total that reaches the roll from
                    // AIRandI(1, 100) wins. With rates 10, 20, 30, 40 and a roll of 25, runaway's
                    // total of 10 misses and surprised's total of 30 hits, so the result is
                    // SURPRISED.
                    int nRand = dq_monster_ai.AIRandI(1, 100);
                    bDecided = false;
                    nNext = 0;

                    if (!bDecided)
                    { 
                        nNext += pRate.result[nIndex].runaway;
                        if (nNext >= nRand)
                        {
                            aip.threaten = THREATEN.RUNAWAY;
                            bDecided = true;
                        }
                    }

                    if (!bDecided)
                    {
                        nNext += pRate.result[nIndex].surprised;
                        if (nNext >= nRand)
                        {
                            aip.threaten = THREATEN.SURPRISED;
                            bDecided = true;
                        }
                    }

                    if (!bDecided)
                    {
                        nNext += pRate.result[nIndex].attack;
                        if (nNext >= nRand)
                        {
                            aip.threaten = THREATEN.ATTACK;
                            bDecided = true;
                            // Only the attack reaction gives the monster an action this turn: one
                            // action with the counter reset.
                            aip.action_count_max = 1;
                            aip.action_count = 0;
                            aip.action_deny_metamorphose = false;
                        }
                    }

                    if (!bDecided)
                    {
                        nNext += pRate.result[nIndex].no_reaction;
                        if (nNext >= nRand)
                        {
                            aip.threaten = THREATEN.NOREACTION;
                            bDecided = true;
                        }
                    }

                    // Fallback when the rates add up to less than the roll, so every living
                    // monster ends with a reaction set.
                    if (!bDecided)
                    {
                        aip.threaten = THREATEN.NOREACTION;
                        bDecided = true;
                    }
                }
            }
            else// Player group
            {
                // Only one threaten is carried out per turn, and player-side characters with any
                // other action are zeroed as well.
                if (aip.action_id == ACTION_LIST_E.THREATEN_P)
                {
                    if (bCanSurprise)
                    {
                        bCanSurprise = false;
                        continue;
                    }
                    else
                    {
                        aip.action_count = 0;
                        aip.action_count_max = 0;
                        continue;
                    }
                }
                else
                {
                    aip.action_count = 0;
                    aip.action_count_max = 0;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Lets only the first living player-side character whose action is TEAM_CALL act this turn;
    /// all monsters and every other player-side character get zero action counts.
    /// </summary>
    protected void _checkPlayerTeamcall() {

        BTL_AI_PARAM aip;
        ACTION_CHAR_LIST p = m_head;
        bool bCanCall = true;

        while (p.nextQueue != null)
        {
            p = p.nextQueue;
            if (p.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }

            if (!p.alive)
                continue;

            aip = p.pCharInfo.ai_params;
            GROUP_ID group_id = p.pCharInfo.group_id;

            // A GROUP_ID other than 0 or NPC is a monster
            if (group_id != 0 && group_id != GROUP_ID.NPC)
            {
                aip.action_count = 0;
                aip.action_count_max = 0;
                continue;
            }
            else// Player group
            {
                if (aip.action_id == ACTION_LIST_E.TEAM_CALL)
                {
                    if (bCanCall)
                    {
                        bCanCall = false;
                        continue;
                    }
                    else
                    {
                        aip.action_count = 0;
                        aip.action_count_max = 0;
                        continue;
                    }
                }
                else
                {
                    aip.action_count = 0;
                    aip.action_count_max = 0;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Filters like the team call, but for TEAM_BACK. The character that keeps its action also gets
    /// a fresh state: status_flag cleared, both substatus slots set to NULL, end_status NONE and
    /// exactly one action allowed.
    /// </summary>
    protected void _checkPlayerTeamback() {
        BTL_AI_PARAM aip;
        ACTION_CHAR_LIST p = m_head;
        bool bCanBack = true;

        while (p.nextQueue != null)
        {
            p = p.nextQueue;
            if (p.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }

            if (!p.alive)
                continue;

            aip = p.pCharInfo.ai_params;
            GROUP_ID group_id = p.pCharInfo.group_id;

            // A GROUP_ID other than 0 or NPC is a monster
            if (group_id != 0 && group_id != GROUP_ID.NPC)
            {
                aip.action_count = 0;
                aip.action_count_max = 0;
                continue;
            }
            else// Player group
            {
                if(aip.action_id == ACTION_LIST_E.TEAM_BACK)
                {
                    if (bCanBack)
                    {
                        bCanBack = false;
                        aip.status_flag = 0L;

                        for (int i = 0; i < 2; i++)
                        {
                            aip.substatus[i] = ACTION_SUBSTATUS_E.NULL;
                        }
                        aip.end_status = BTL_END_STAT.NONE;

                        aip.action_count = 0;
                        aip.action_count_max = 1;
                        aip.action_deny_metamorphose = false;
                        continue;
                    }
                    else
                    {
                        aip.action_count = 0;
                        aip.action_count_max = 0;
                        continue;
                    }
                }
                else
                {
                    aip.action_count = 0;
                    aip.action_count_max = 0;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Applies a first strike from m_firstAtk. When PLAYER strikes first, monsters lose their
    /// actions and the player side is untouched. When MONSTER strikes first, the player side loses
    /// its actions and monsters are thinned as below. Any other m_firstAtk value changes nothing.
    /// </summary>
    protected void _firstAttack() {
        BTL_AI_PARAM aip;
        ACTION_CHAR_LIST p = m_head;
        // Stays true until the first living monster in queue order has been passed; that monster
        // always keeps its action.
        bool bDie = true;

        while (p.nextQueue != null)
        {
            p = p.nextQueue;
            if(p.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }

            if (!p.alive)
                continue;

            aip = p.pCharInfo.ai_params;
            GROUP_ID group_id = p.pCharInfo.group_id;

            if (m_firstAtk == FIRST_ATTACK.PLAYER)
            {
                if (group_id != 0 && group_id != GROUP_ID.NPC)
                {
                    aip.action_count = 0;
                    aip.action_count_max = 0;
                    continue;
                }
                else
                {
                    continue;
                }
            }
            else if (m_firstAtk == FIRST_ATTACK.MONSTER)
            {
                if (group_id != 0 && group_id != GROUP_ID.NPC)
                {
                    if (bDie)
                    {
                        bDie = false;
                        continue;
                    }
                    else
                    {
                        // Each monster after the first has its counts zeroed when AIRandI(2, 0)
                        // yields 0, and keeps them otherwise.
                        if (dq_monster_ai.AIRandI(2, 0) == 0)
                        {
                            aip.action_count = 0;
                            aip.action_count_max = 0;
                        }
                        continue;
                    }
                }
                else
                {
                    aip.action_count = 0;
                    aip.action_count_max = 0;
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the action of every group 0 character whose state has bit 262144 set with
    /// KONRAN_WAKARANAI aimed at itself. Unlike the other queue walks, this one does not skip dead
    /// characters.
    /// </summary>
    protected void _adjustConfusedPlayers() {
        
        GROUP_ID group_id;
        BTL_AI_PARAM aip;
        ACTION_CHAR_LIST l_mlistLoop = m_head;

        while (l_mlistLoop.nextQueue != null)
        {
            l_mlistLoop = l_mlistLoop.nextQueue;
            if (l_mlistLoop.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }
            group_id = l_mlistLoop.pCharInfo.group_id;
            if (group_id == 0 && (l_mlistLoop.pCharInfo.GetState() & 262144L) != 0L)
            {
                aip = l_mlistLoop.pCharInfo.ai_params;
                // Slot 0 of the act_ arrays is written first and then copied into the current
                // action fields, so both views hold the same action.
                aip.act_action_id[0] = ACTION_LIST_E.KONRAN_WAKARANAI;
                aip.act_action_no[0] = -1;
                aip.act_direction[0] = TARGET_DIR.ME;
                aip.act_range[0] = TARGET_RANGE.ONE;
                aip.act_target_group_id[0] = l_mlistLoop.pCharInfo.group_id;
                aip.act_target_group_list_id[0] = l_mlistLoop.pCharInfo.group_list_id;

                aip.action_id = aip.act_action_id[0];
                aip.action_no = aip.act_action_no[0];
                aip.direction = aip.act_direction[0];
                aip.range = aip.act_range[0];
                aip.target_group_id = aip.act_target_group_id[0];
                aip.target_group_list_id = aip.act_target_group_list_id[0];

                // The action and damage data are looked up again for the new action id; when there
                // is no action data, the damage data is set to null so the old action's damage
                // data is not kept.
                aip.p_action_data = getActionDataPtr(aip.action_id);

                if (aip.p_action_data != null)
                {
                    aip.p_damage_data = getDamageDataPtr(aip.p_action_data.damageType);
                }
                else
                {
                    aip.p_damage_data = null;
                }
            }
        }


    }

    /// <summary>
    /// Returns the highest level among living group 0 characters, starting from 1, so an empty
    /// queue gives 1. NPCs are not counted because only group_id 0 passes.
    /// </summary>
    protected int _getPlayerSideLevel() {
        int bLvl = 1;
        ACTION_CHAR_LIST l_mlistLoop = m_head;

        while (l_mlistLoop.nextQueue != null)
        {
            l_mlistLoop = l_mlistLoop.nextQueue;
            if (l_mlistLoop.priorityQueue == ACTION_PRIORITY.END)
            {
                break;
            }
            if (!l_mlistLoop.alive)
                continue;

            if (l_mlistLoop.pCharInfo.group_id != 0)
            {
                continue;
            }
            else
            {
                // A living unit_id 1000 ends the search with its own level. Example: in queue
                // order at levels 8, 15, then unit 1000 at level 10, the result is 10; without
                // unit 1000 it would be 15.
                if (l_mlistLoop.pCharInfo.unit_id == 1000)
                {
                    bLvl = dq_monster_ai._g_getLevel(l_mlistLoop.pCharInfo);
                    break;
                }
                if (bLvl < dq_monster_ai._g_getLevel(l_mlistLoop.pCharInfo))
                {
                    bLvl = dq_monster_ai._g_getLevel(l_mlistLoop.pCharInfo);
                }
            }
        }
        return bLvl;
    }

    ///<summary>Run a target sub-intelligence routine for a character.</summary>
    ///<returns>whether the action still has a target</returns>
    public bool SecondCheck(BTL_CHARA_INFO pCharInfo, INTELLIGENCE intelligence) {
        // Runs before the dispatch; the _2ndchk routines read m_pOwn and the list marks, not
        // pCharInfo.
        _2ndchk_Init(pCharInfo);

        // Each action data holds one routine index per INTELLIGENCE value, so one action can be
        // targeted differently depending on intelligence.
        int index = pCharInfo.ai_params.p_action_data.secondChk[(int)intelligence];

        // An index outside 0 to 117 triggers Debug.Assert and falls back to routine 0 rather than
        // indexing past the table.
        if (index < 0 || index >= 118) {
            Debug.Assert(false);
            index = 0;
        }

        bool pr = afnSecondChk[index]();

        return pr;
    }

    /// <summary>
    /// Default targeting. Direction is tested before range: a zero direction or zero range targets
    /// self, ME targets self and BOTH goes through _2ndchk_zentai. Only after that does range
    /// choose a side, a random group or a random character. Returns true on every path, including
    /// the asserted fallback.
    /// </summary>
    protected bool _2ndchk_nocheck() {
        BTL_AI_PARAM aip = m_pOwn.ai_params;

        if (aip.direction == 0 || aip.range == 0)
        {
            _2ndchk_null();
        }
        else if (aip.direction == TARGET_DIR.ME)
        {
            _2ndchk_jibun_1();
        }
        else if (aip.direction == TARGET_DIR.BOTH)
        {
            _2ndchk_zentai();
        }
        else if (aip.range == TARGET_RANGE.ALL || aip.range == TARGET_RANGE.ALL_OMIT_SELF)
        {
            _2ndchk_teki_or_mikata_zentai();
        }
        else if (aip.range == TARGET_RANGE.GROUP || aip.range == TARGET_RANGE.GROUP_OMIT_SELF)
        {
            _2ndchk_life_teki_or_mikata_group();
        }
        else if (aip.range == TARGET_RANGE.ONE)
        {
            _2ndchk_life_teki_or_mikata_1();
        }
        else
        {
            Debug.Assert(false);
            _2ndchk_null();
        }

        return true;
    }

    /// <summary>
    /// Points the target at the acting character itself. With m_pOwn null nothing is written, yet
    /// true is still returned. Many routines below use it as their self-target or fallback.
    /// </summary>
    protected bool _2ndchk_jibun_1() {
        if(m_pOwn != null)
        {
            BTL_AI_PARAM aip = m_pOwn.ai_params;
            aip.target_group_id = m_pOwn.group_id;
            aip.target_group_list_id = m_pOwn.group_list_id;
        }
        return true;
    }

    /// <summary>
    /// Whole-field and null targets both write the actor itself into the target fields.
    /// </summary>
    protected bool _2ndchk_zentai() {
        _2ndchk_jibun_1();
        return true;
    }

    protected bool _2ndchk_null() {
        _2ndchk_jibun_1();
        return true;
    }

    /// <summary>
    /// Picks a whole side without first removing dead candidates.
    /// </summary>
    protected bool _2ndchk_teki_or_mikata_zentai() {
        _chooseSide();
        return true;
    }

    /// <summary>
    /// Dead candidates are removed before the random draw; both of these return true without
    /// checking whether any candidate remained.
    /// </summary>
    protected bool _2ndchk_life_teki_or_mikata_group() {
        _eraseDeadTargetSide();
        _chooseRandomGroup();
        return true;
    }

    protected bool _2ndchk_life_teki_or_mikata_1() {
        _eraseDeadTargetSide();
        _chooseRandomChar();
        return true;
    }

    /// <summary>
    /// Excludes the actor and the dead, then aims at the character _getNearestChar returns for the
    /// actor's own group ids. Returns false, leaving the target fields unchanged, when no candidate
    /// is marked or no nearest character is found.
    /// </summary>
    protected bool _2ndchk_life_mikata_1_confused() {
        BTL_AI_PARAM aip = m_pOwn.ai_params;
        BTL_CHARA_INFO pUnit = null;

        _eraseDeadTargetSide();
        _eraseMyself();

        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            pUnit = _getNearestChar(m_pOwn.group_id, m_pOwn.group_list_id, true);
            if(pUnit == null)
            {
                return false;
            }
            aip.target_group_id = pUnit.group_id;
            aip.target_group_list_id = pUnit.group_list_id;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps hitting the same character across turns through aim_group_id and aim_group_list_id. If
    /// that character is still found it is targeted again; otherwise a random one is drawn and
    /// stored as the new aim. Returns false only when nothing is marked.
    /// </summary>
    protected bool _2ndchk_life_teki_1_until_die() {
        BTL_AI_PARAM aip = m_pOwn.ai_params;

        _eraseDeadTargetSide();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            if(_isFoundChar(aip.aim_group_id, aip.aim_group_list_id))
            {
                aip.target_group_id = aip.aim_group_id;
                aip.target_group_list_id = aip.aim_group_list_id;
                return true;
            }

            _chooseRandomChar();

            aip.aim_group_id = aip.target_group_id;
            aip.aim_group_list_id = aip.target_group_list_id;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies _eraseHPFine after removing the dead, then draws at random from the rest; returns
    /// false when none remain.
    /// </summary>
    protected bool _2ndchk_life_teki_1_HP_min() {
        _eraseDeadTargetSide();
        _eraseHPFine();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Erases every group id from 0 to 5 except the one already in target_group_id, so that field
    /// must hold a group before this runs. It then targets the marked node nearest the tail, which
    /// is the last one in queue order.
    /// </summary>
    protected bool _2ndchk_life_teki_1_bottom() {
        BTL_AI_PARAM aip = m_pOwn.ai_params;
        _eraseDeadTargetSide();

        for (int bSide = 0; bSide < 6; bSide++)
        {
            if(bSide != (int)aip.target_group_id)
            {
                _eraseGroup(bSide);
            }
        }
        // m_tail itself is not examined, because the pointer moves to prevQueue before the first
        // mark test.
        ACTION_CHAR_LIST pNode = m_tail;
        while(pNode.prevQueue != null)
        {
            pNode = pNode.prevQueue;
            if (!pNode.mark)
                continue;

            aip.target_group_id = pNode.pCharInfo.group_id;
            aip.target_group_list_id = pNode.pCharInfo.group_list_id;
            return true;
        }
        return false;
    }

    /// <summary>
    /// _undoMarks is called when the bit 8 filter or the bit 262144 filter leaves no candidate, so
    /// neither status filter alone can empty the choice. _calcDamage runs before _eraseHP_GT_Min,
    /// and that last filter is never undone, so false is still possible.
    /// </summary>
    protected bool _2ndchk_special_against_monster() {
        _eraseDeadTargetSide();
        _calcDamage();
        _eraseStatusOn(8L);
        if(_getTargetCharCount(CHAR_E.MARK) <= 0)
        {
            _undoMarks();
        }
        _eraseStatusOn(262144L);
        if(_getTargetCharCount(CHAR_E.MARK) <= 0)
        {
            _undoMarks();
        }
        _eraseHP_GT_Min();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks a candidate with weighted odds from aTargetPlayerRate. The row is the number of marked
    /// candidates minus one, and the column index becomes the position of the chosen candidate
    /// among the marked nodes in queue order.
    /// </summary>
    protected bool _2ndchk_special_against_player() {
        int nCount;
        int nRand;
        int nRate;
        int randCount;

        BTL_AI_PARAM aip = m_pOwn.ai_params;
        _eraseDeadTargetSide();

        nCount = _getTargetCharCount(CHAR_E.MARK);
        if(nCount > 0)
        {
            nCount--;
            // Each column's rate is subtracted from the roll until one column covers what is left.
            // Example with 3 marks and row rates 50, 30, 20: a roll of 65 misses column 0 and
            // leaves 15, then column 1 (30 >= 15) wins, so the second marked character is
            // targeted.
            nRand = Conversion.rand() % 100 + 1;

            for(randCount = 0; randCount < 5; randCount++)
            {
                nRate = getBattleTablePtr().aTargetPlayerRate[nCount,randCount];
                if(nRate >= nRand)
                {
                    break;
                }
                nRand = nRand - nRate;
            }
            // When no column covers the roll, randCount ends at 5; any position past the last
            // candidate is clamped to the last marked one.
            if(randCount > nCount)
            {
                randCount = nCount;
            }
            
            ACTION_CHAR_LIST pNode = m_head;
            while(pNode.nextQueue != null)
            {
                pNode = pNode.nextQueue;
                if (pNode.priorityQueue == ACTION_PRIORITY.END)
                    break;

                if (!pNode.mark)
                    continue;
                if(randCount == 0)
                {
                    aip.target_group_id = pNode.pCharInfo.group_id;
                    aip.target_group_list_id = pNode.pCharInfo.group_list_id;
                    return true;
                }
                randCount--;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks a side with no filtering at all.
    /// </summary>
    protected bool _2ndchk_seireinouta() {
        _chooseSide();
        return true;
    }

    /// <summary>
    /// Prefers another living character; when the actor is the only candidate left it targets
    /// itself, so it always returns true.
    /// </summary>
    protected bool _2ndchk_life_mikata_1_tanin_yuusen() {
        _eraseDeadTargetSide();
        _eraseMyself();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
        }
        else
        {
            _2ndchk_jibun_1();
        }
        return true;
    }

    /// <summary>
    /// Drops characters with status bit 2048 and targets one of the rest at random; returns false
    /// when none remain. Several _forK routines call it first as a gate before their own filters.
    /// </summary>
    protected bool _2ndchk_mahokantakei_1() {
        _eraseDeadTargetSide();
        _eraseStatusOn(2048L);
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Group version of the bit 2048 filter, followed by a rule on how many members of each group
    /// are left.
    /// </summary>
    protected bool _2ndchk_mahokantakei_group() {
        _eraseDeadTargetSide();
        _eraseStatusOn(2048L);

        // Example: a group with 3 living members and 2 left gives 6 <= 6 and is erased, while one
        // with all 3 left gives 9 > 6 and stays. A group with no living members gives 0 <= 0 and
        // is always erased.
        for(int i = 0; i < 6; i++)
        {
            //Erase groups whose remaining targets are at most 2/3 of the living members.
            if(m_cChar[i] * 3 <= m_cCharAlive[i] * 2)
            {
                _eraseGroup(i);
            }
        }
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    //Choose the side only if the remaining targets exceed 2/3 of the living targets
    protected bool _2ndchk_mahokantakei_zentai() {
        int nAll, nRemain;

        _eraseDeadTargetSide();
        // nAll is counted before the bit 2048 filter and nRemain after it. Example: with 6
        // candidates, 5 left gives 15 > 12 and the side is chosen; 4 left gives 12 > 12, which
        // fails, so false is returned.
        nAll = _getTargetCharCount(CHAR_E.MARK);
        _eraseStatusOn(2048L);
        nRemain = _getTargetCharCount(CHAR_E.MARK);
        if(nRemain * 3 > nAll * 2)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_megante_forN() {
        // Allowed only at or below one third of max HP. Example with max 90: 30 HP gives 90 > 90,
        // which is false, so the side is chosen; 31 HP gives 93 > 90 and the routine returns
        // false.
        if(dq_monster_ai._g_getCurrentHP(m_pOwn) * 3 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_megante_forK() {
        // The same check at one half: with max 100, 50 HP still qualifies and 51 does not.
        if(dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        _chooseSide();
        return true;
    }

    /// <summary>
    /// Removes holders of status bit 16 and draws a random remaining group; returns false when no
    /// group is marked.
    /// </summary>
    protected bool _2ndchk_rariho_forN() {
        _eraseDeadTargetSide();
        _eraseStatusOn(16L);
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_rariho_forK() {
        // The _forK routines of this shape run a bit 2048 gate first, and only if it finds a
        // target does the _forN routine run its own filters and decide the result.
        if(_2ndchk_mahokantakei_group())
        {
            return _2ndchk_rariho_forN();
        }
        return false;
    }

    protected bool _2ndchk_manusa_forNK() {
        _eraseDeadTargetSide();
        _eraseStatusOn(448L);
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahoton_forN() {
        _eraseDeadTargetSide();
        _eraseStatusOn(32768L);
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stacks three filters before the random group draw: bit 32768, bit 2048 and _eraseMPZero.
    /// </summary>
    protected bool _2ndchk_mahoton_forK() {
        _eraseDeadTargetSide();
        _eraseStatusOn(32768L);
        _eraseStatusOn(2048L);
        _eraseMPZero();
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forP_forN() {
        _eraseDeadTargetSide();
        _eraseStatusOn(262144L);
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forP_forK() {
        if(_2ndchk_mahokantakei_group())
        {
            return _2ndchk_medapani_forP_forN();
        }
        return false;
    }

    protected bool _2ndchk_medapani_forM_forN() {
        _eraseDeadTargetSide();
        _eraseStatusOn(262144L);
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forM_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            return _2ndchk_medapani_forM_forN();
        }
        return false;
    }

    protected bool _2ndchk_mahotora_forN() {
        _eraseDeadTargetSide();
        _eraseMPZero();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahotora_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            return _2ndchk_mahotora_forN();
        }
        return false;
    }

    /// <summary>
    /// Targets the actor itself unless its own current status already has bit 2048, in which case
    /// it returns false.
    /// </summary>
    protected bool _2ndchk_mahokanta_forN() {
        if((dq_monster_ai._g_getCurrentStatus(m_pOwn) & 2048L) != 0L)
        {
            return false;
        }
        _2ndchk_jibun_1();
        return true;
    }

    protected bool _2ndchk_mahokanta_forK() {
        // direction is ENEMY while the erase and count steps run, and is set back to ME on both
        // exits before _2ndchk_mahokanta_forN decides on the self-target, so callers always see ME
        // afterwards.
        m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;

        _eraseDeadTargetSide();
        _eraseStatusOn(32768L);
        _eraseMPZero();

        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            m_pOwn.ai_params.direction = TARGET_DIR.ME;
            return _2ndchk_mahokanta_forN();
        }
        m_pOwn.ai_params.direction = TARGET_DIR.ME;
        return false;
    }

    protected bool _2ndchk_rukani_forN() {
        _eraseDeadTargetSide();
        _eraseDefenceZero();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// After the single-target gate, _eraseRukaniMax runs before the _forN filters.
    /// </summary>
    protected bool _2ndchk_rukani_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            _eraseRukaniMax();
            return _2ndchk_rukani_forN();
        }
        return false;
    }

    protected bool _2ndchk_rukanan_forN() {
        _eraseDeadTargetSide();
        _eraseDefenceZero();
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_rukanan_forK() {
        if(_2ndchk_mahokantakei_group())
        {
            _eraseRukaniMax();
            return _2ndchk_rukanan_forN();
        }
        return false;
    }

    protected bool _2ndchk_sukara_forN() {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_sukara_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            return _2ndchk_sukara_forN();
        }
        return false;
    }

    /// <summary>
    /// Self-target only while current defence is below the limit from _getLimitDefence; at or above
    /// it the routine returns false.
    /// </summary>
    protected bool _2ndchk_jisukara_forNK() {
        int limitDefence = _getLimitDefence(m_pOwn);
        if (dq_monster_ai._g_getCurrentDefence(m_pOwn) < limitDefence)
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Prefers another character that survives _eraseDefenceMax. Otherwise it falls back to the
    /// defence-limit self check, so it returns false only when both fail.
    /// </summary>
    protected bool _2ndchk_tasukara_forN() {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        _eraseMyself();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return _2ndchk_jisukara_forNK();
    }

    protected bool _2ndchk_tasukara_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            return _2ndchk_tasukara_forN();
        }
        return false;
    }

    protected bool _2ndchk_sukuruto_forNK() {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_piorimu_forNK() {
        _eraseDeadTargetSide();
        _eraseAgilityMax();
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bomios_forN() {
        _eraseDeadTargetSide();
        _eraseAgilityZero();
        if(_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bomios_forK() {
        if(_2ndchk_mahokantakei_group())
        {
            return _2ndchk_bomios_forN();
        }
        return false;
    }

    /// <summary>
    /// Requires bit 1 of the actor's battleFlags and returns false before any filtering without it.
    /// A whole side is chosen when at least one candidate without status bit 1024 remains.
    /// </summary>
    protected bool _2ndchk_fubaha_forNK() {
        if((m_pOwn.ai_params.battleFlags & 1) == 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseStatusOn(1024L);
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bikilt_forN() {
        _eraseDeadTargetSide();
        _eraseStatusOn(512L);
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bikilt_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            return _2ndchk_bikilt_forN();
        }
        return false;
    }

    /// <summary>
    /// Removes only dead candidates before the random pick.
    /// </summary>
    protected bool _2ndchk_mosyasu_forN() {
        _eraseDeadTargetSide();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the _forN version, it also applies _eraseStillMosyasu after the gate.
    /// </summary>
    protected bool _2ndchk_mosyasu_forK() {
        if(_2ndchk_mahokantakei_1())
        {
            _eraseDeadTargetSide();
            _eraseStillMosyasu();
            if(_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// After the single-target gate, _eraseHP_GE_Half runs before the random pick; returns false
    /// when either step leaves nothing.
    /// </summary>
    protected bool _2ndchk_hoimi_forNK() {
        if (_2ndchk_mahokantakei_1())
        {
            _eraseHP_GE_Half();
            if(_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Self-target only below half of max HP: with max 100, 49 HP gives 98 &lt; 100 and qualifies,
    /// while 50 does not.
    /// </summary>
    protected bool _2ndchk_jihoimi_forNK() {
        if(dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 < dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Prefers another character; when only the actor would remain, it falls back to the half-HP
    /// self check in _2ndchk_jihoimi_forNK.
    /// </summary>
    protected bool _2ndchk_tahoimi_forNK() {
        if (_2ndchk_mahokantakei_1())
        {
            _eraseHP_GE_Half();
            _eraseMyself();
            if(_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
            else
            {
                return _2ndchk_jihoimi_forNK();
            }
        }
        return false;
    }

    /// <summary>
    /// After _eraseHP_GE_Half, the marked count must be at least two thirds of the living count: 2
    /// of 3 gives 6 &gt;= 6 and passes, 1 of 3 does not. _2ndchk_mahokantakei_zentai then makes the
    /// final decision with its own filters.
    /// </summary>
    protected bool _2ndchk_behomara_forNK() {
        int nMarked;
        int nAlive;

        _eraseDeadTargetSide();
        _eraseHP_GE_Half();
        nMarked = _getTargetCharCount(CHAR_E.MARK);
        nAlive = _getTargetCharCount(CHAR_E.ALIVE);
        if(nMarked * 3 >= nAlive * 2)
        {
            return _2ndchk_mahokantakei_zentai();
        }
        return false;
    }

    /// <summary>
    /// Draws a random character after _eraseAliveTargetSide, then finds its unit_id by matching the
    /// chosen target ids against the actor's side from ChooseSide. Heroes always pass; any other
    /// unit passes only when MemoryCheck2 reports that one id as loaded.
    /// </summary>
    protected bool _2ndchk_zaoriku_forNK() {
        int unit_id;
        BTL_CHARA_INFO chrInfo = null;
        BTL_CHARA_INFO[] sideBuf = new BTL_CHARA_INFO[32];

        _eraseAliveTargetSide();
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();

            unit_id = -1;

            int nSideCount = dq_battle.btlChrMan.ChooseSide(m_pOwn.IsSide(), sideBuf, 32, false, true, false, -1, false);

            if(nSideCount <= 0)
            {
                return false;
            }

            for (int i = 0; i < nSideCount; i++)
            {
                chrInfo = sideBuf[i];
                if(chrInfo.group_id == m_pOwn.ai_params.target_group_id &&
                    chrInfo.group_list_id == m_pOwn.ai_params.target_group_list_id)
                {
                    unit_id = chrInfo.unit_id;
                    break;
                }
            }

            // When no entry matched, unit_id stays -1 and false is returned, even though chrInfo
            // then holds the last entry scanned.
            if (chrInfo == null || unit_id <= 0)
            {
                return false;
            }
            if(chrInfo.GetUnitCategory() == UNIT_CATEGORY.HERO)
            {
                return true;
            }

            int[] pnUnitId = new int[12];
            pnUnitId[0] = unit_id;

            int nLoaded = buildMonster.btlBuildMonster.MemoryCheck2(pnUnitId, 1);
            return (nLoaded == 1);
        }
        return false;
    }

    /// <summary>
    /// At least half of the existing candidates must be marked after _eraseAliveTargetSide, for
    /// example 2 of 4 gives 4 &gt;= 4. When IsSide() is 0 or lower, true is returned without the
    /// memory check. Otherwise every non-hero unit id on the actor's side goes to MemoryCheck2, and
    /// all of them must be reported as loaded.
    /// </summary>
    protected bool _2ndchk_megazaru_forNK() {
        int nMarked;
        int nExist;
        BTL_CHARA_INFO chrInfo = null;
        BTL_CHARA_INFO[] sideBuf = new BTL_CHARA_INFO[32];
        int[] pnUnitId = new int[12];

        _eraseAliveTargetSide();
        nMarked = _getTargetCharCount(CHAR_E.MARK);
        nExist = _getTargetCharCount(CHAR_E.EXIST);

        if(nMarked * 2 >= nExist)
        {
            _chooseSide();
        }
        else
        {
            return false;
        }

        if((int)m_pOwn.IsSide() <= 0)
        {
            return true;
        }
        chrInfo = null;

        int nSideCount = dq_battle.btlChrMan.ChooseSide(m_pOwn.IsSide(), sideBuf, 32, false, true, false, -1, false);

        if(nSideCount <= 0)
        {
            return false;
        }

        int j = 0;

        for(int i = 0; i < nSideCount; i++)
        {
            chrInfo = sideBuf[i];
            if(chrInfo.GetUnitCategory() != UNIT_CATEGORY.HERO)
            {
                pnUnitId[j++] = chrInfo.unit_id;
            }
        }

        int nLoaded = buildMonster.btlBuildMonster.MemoryCheck2(pnUnitId, j);

        if(nLoaded != j)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// After the single-target gate, _eraseStatusOff with mask 6291456 runs before the random pick.
    /// </summary>
    protected bool _2ndchk_kiari_forNK() {
        if (_2ndchk_mahokantakei_1())
        {
            _eraseStatusOff(6291456L);
            if (_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Needs at least one candidate left after _eraseStatusOff(24L); the final decision and the
    /// side choice come from _2ndchk_mahokantakei_zentai, which starts again with
    /// _eraseDeadTargetSide.
    /// </summary>
    protected bool _2ndchk_kiariku_forNK() {
        _eraseDeadTargetSide();
        _eraseStatusOff(24L);
        if(_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            return _2ndchk_mahokantakei_zentai();
        }
        return false;
    }
}
