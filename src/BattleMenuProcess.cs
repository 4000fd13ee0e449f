/*
 * Holds the battle commands of up to four party members for each turn and runs the menus that fill
 * them in. Each member has three command slots in _playerCommandMngr. SetPlayerMoves writes
 * Inputing while the player edits, CopyInputingToDecide or FillNoInputMoves fill Decide, and
 * NotSet is the last fallback for display. The Attack, Tools, Spell, Ability and Strategy
 * sub-menus are each run by a newly created process object that GetCurrentProcess picks through
 * CurrentCommandMenu, and enemy selection ends in DecideSelectMonster, which stores the chosen
 * target. Each member's balloon label is built from that member's best available slot and turns
 * green when it differs from the snapshot taken by CommitPrevCommandData.
 */
using System;

//! バトルメニュー

public class BattleMenuProcess
{
    /// <summary>
    /// Base message id for command names: MakeSetText adds the enum value of an Attack command to
    /// it to look up the common message shown as the action's name.
    /// </summary>
    const int COMMAND_MSG_NO_OFFSET = 62100;

    /// <summary>
    /// Supplies the enemy list and the current cursor target. The constructor stores it and every
    /// enemy-selection path uses it.
    /// </summary>
    private EnemySelectManager _enemySelectManager;
    
    /// <summary>
    /// One process per sub-menu. Each field is replaced by a new instance every time its
    /// BattleCommand... method opens that menu, and GetCurrentProcess returns only the one matching
    /// CurrentCommandMenu.
    /// </summary>
    private BattleMenuAttackProcess     _attackProcess;
    private BattleMenuToolProcess       _toolProcess;
    private BattleMenuMagicProcess      _magicProcess;
    private BattleMenuAbilityProcess    _abilityProcess;
    private BattleMenuStrategyProcess   _strategyProcess;
	
	
	/// <summary>
	/// Snapshot of each member's decided command, indexed by party order 0 to 3.
	/// IsChangeCommandFromPrev compares against it to choose the label colour, so
	/// InitPrevCommandData must run before any label is drawn.
	/// </summary>
	private BattlePlayerCommand[] _aPrevCommandData;
	
	/// <summary>
	/// Owns the Inputing, Decide and NotSet command slots of each party order.
	/// </summary>
	private BattlePlayerCommandManager _playerCommandMngr = new BattlePlayerCommandManager();
	
    /// <summary>
    /// Balloon labels indexed by party order, supplied by SetActionTextUILabel and written by
    /// MakeSetText.
    /// </summary>
    private UILabel[] actionText;
    /// <summary>
    /// The last text MakeSetText built for each member, kept so SetCurrentActionText can show it
    /// again without rebuilding it.
    /// </summary>
    private string[] recordAction;
	
    /// <summary>
    /// Set by StartMonsterDeciding and consumed by UpdateShowMonster, so the target decision runs
    /// on a later update call rather than inside the call that queued it.
    /// </summary>
    private bool enableShowMonster;
	
	#region 味方共通
	// 戦う/逃げる/敵の作戦
    private BattleMenu partyMoves = BattleMenu.Battle;
	#endregion
	
	/// <summary>
	/// Takes the enemy manager as the only dependency. Command slots, snapshots and labels are set
	/// up later by InitPlayerPartyInput and SetActionTextUILabel.
	/// </summary>
	public BattleMenuProcess(EnemySelectManager enemySelectMngr)
    {
        _enemySelectManager = enemySelectMngr;
	}
	
	///##########################################
	/// 味方
	///##########################################
	
    public void InitPlayerPartyInput()
    {
        // Order matters: the slots are reset first, then the snapshot. InitRecordActionText comes
        // last because it reads recordAction through SetCurrentActionText.
        _playerCommandMngr.Init();
        
        // 前回の命令データ初期化
        InitPrevCommandData();

        InitRecordActionText();
    }
    
    private void InitPrevCommandData()
    {
        // Four entries, one per possible party order, each built with its own index.
        _aPrevCommandData = new BattlePlayerCommand[4];
         for (int i = 0; i < _aPrevCommandData.Length; i++)
         {
            _aPrevCommandData[i] = new BattlePlayerCommand(i);
         }
         
        
    }
    
    public void CommitPrevCommandData()
    {
        BattlePlayerCommand  command = null;
         // Copies each member's Decide command into its snapshot entry. After this call every
         // member compares as unchanged until new input arrives.
         for (int i = 0; i < _aPrevCommandData.Length; i++)
         {
            command = _playerCommandMngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide);
            command.Copy(_aPrevCommandData[i]);
         }
    }
    
	// 変更している箇所があるか
    private bool IsChangeCommandFromPrev(int partyOrder, BattlePlayerCommand nowCommand)
    {
        // Compares fields from coarse to fine and stops at the first rule that decides. A change
        // of tactics always counts, and for any tactics other than MeireiSasero nothing else is
        // compared. Under MeireiSasero a different command counts; Guard, Store and Strategy then
        // ignore targets and subject; a different target counts; Attack ignores subject; otherwise
        // only the subject decides. Example: MeireiSasero and Spell on both turns, same target,
        // different spell id, returns true.
        BattlePlayerCommand prevCommand = _aPrevCommandData[partyOrder];
        
        if (nowCommand.operation != prevCommand.operation)
        {
            return true;
        }
        
        if (nowCommand.operation != BattleTactics.MeireiSasero)
        {
            return false;
        }
        
        if (nowCommand.command != prevCommand.command)
        {
            return true;
        }
        
        if (nowCommand.command == BattleCommand.Guard ||
            nowCommand.command == BattleCommand.Store ||
            nowCommand.command == BattleCommand.Strategy)
        {
            return false;
        }
        
        if (nowCommand.targetGroupId != prevCommand.targetGroupId ||
            nowCommand.targetGroupListId != prevCommand.targetGroupListId ||
            nowCommand.targetIndexInAll != prevCommand.targetIndexInAll ||
            nowCommand.targetIndexOfGroup != prevCommand.targetIndexOfGroup)
        {
            return true;
        }
        
        if (nowCommand.command == BattleCommand.Attack)
        {
            return false;
        }
        
        if (nowCommand.subject == prevCommand.subject)
        {
            return false;
        }
        
        return true;
    }


    #region Balloon Tacticts

	///	右吹出し表示
    public void SetActionTextUILabel(UILabel[] txt)
    {
        // Stores the labels, then fills one label per current party member. Labels beyond
        // GetCurrentPartyPlayerNum keep the text they already had.
        actionText = txt;

        for (int i = 0; i < GUIUtility.GetCurrentPartyPlayerNum(); ++i)
        {
            SetPlayerActionText(i);
        }
    }
    
	//! 個別吹き出し戦闘命令登録
    public void SetPlayerActionText(int order)
    {
        // The result of BattleGUIMain.CanAction is passed as MakeSetText's bChangeColor, so the
        // green or white tint is updated only when it returns true. The command shown is the slot
        // chosen by GetValidPlayerMovesInputing.
        bool bIncapacitate = BattleGUIMain.CanAction(order);
        MakeSetText(order, GetValidPlayerMovesInputing(order), bIncapacitate);
    }
    
    //! 左上の自キャラ名表示
    public void SetCurrentActionText(int order)
    {
        // Shows the text MakeSetText last recorded for this member. Before any text is built this
        // is the empty string set by InitRecordActionText. The order must be 0 to 3.
        GetCommandMenu().windowControl.SetCharacterCurrentActionText(recordAction[order]);
    }
    
    //! モンスター名取得
    public static string GetMonsterName(GROUP_ID groupId, short groupListId, bool withAlphabet)
    {
        // Looks up the battle character by group and list id and takes its display name. With
        // withAlphabet and a monster_sub_id of 1 or more, a letter is appended: sub id 1 gives A
        // and 3 gives C. US English and French insert a space first, so a name N with sub id 2
        // becomes "N B" there and "NB" elsewhere. Sub id 0 adds nothing.
        BTL_CHARA_INFO charInfo = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, groupListId);
        string str = string.Empty;

        // アルファベットをつけて表示
        btl_mess.GetBtlCharaName(charInfo.unit_id, out str, charInfo.IsSide());
        if (withAlphabet && 1 <= charInfo.monster_sub_id)
        {
            switch (lang_func.GetLanguageCode())
            {
            case eDQ_LANG_CODE.LANG_USA:
            case eDQ_LANG_CODE.LANG_FRA:
                {
                    str += " ";
                }
                break;
            }
            char index = (char)('A' + ( charInfo.monster_sub_id - 1 ));
            str += index;
        }
        
        return str;
    }

    //! グループのモンスター名取得
    public static string GetMonsterGroupName(GROUP_ID groupId, bool withAliveNum)
    {
        // Returns the name of the first alive group member whose unit has monster parameters,
        // skipping dead members and units without parameters. In US English the name is passed
        // through message.CapSyori. With withAliveNum, the group's alive count formatted by
        // BattleUtility.GetMonsterNumString is appended. If no member qualifies, the result is
        // empty.
        foreach (BTL_CHARA_INFO charInfo in dq_battle.btlChrMan.GetCharaInfoPtr())
        {
            if (charInfo.group_id != groupId)       { continue; }
            if (!charInfo.IsAlive())                { continue; }
            
            BTL_MONSTER_PARAM monsterParam = dq_battle_data.btlMonsterParam.GetMonsterParam(charInfo.unit_id);
            if (monsterParam == null)               { continue; }
            string str = string.Empty;

            btl_mess.GetBtlCharaName(charInfo.unit_id, out str, charInfo.IsSide());

            switch (lang_func.GetLanguageCode())
            {
            case eDQ_LANG_CODE.LANG_USA:
                {
                    message.CapSyori(ref str);
                }
                break;
            }

            if (withAliveNum)
            {
                // 生きている数
                int aliveNum = dq_battle.btlChrMan.GetAliveNumInGroup(groupId);
                str += BattleUtility.GetMonsterNumString(aliveNum);
            }
            return str;
        }

        // グループが見つからない？
        return string.Empty;
    }

    /// <summary>
    /// The same count that GetMonsterGroupName appends when withAliveNum is true.
    /// </summary>
    public static int GetMonsterGroupAliveNum(GROUP_ID groupId)
    {
        return dq_battle.btlChrMan.GetAliveNumInGroup(groupId);
    }
    
    //! 作戦設定後の戦闘命令文字列テキスト取得
    public string GetTargetMonsterName(TARGET_RANGE attackAttr, GROUP_ID groupId, short groupListId)
    {
        // Builds the target part of a balloon text from a range. ONE gives the lettered name of a
        // single monster. GROUP and GROUP_OMIT_SELF give the group name with its alive count. ALL
        // and ALL_OMIT_SELF give common message 62012 whatever the ids. NONE and any other range
        // give an empty string, and the US English branches pass names through message.CapSyori.
        string str = string.Empty;

        // 攻撃相手
        switch (attackAttr)
        {
            case TARGET_RANGE.NONE:
            default:
                {
                    str += string.Empty;
                }
                break;
            case TARGET_RANGE.ONE:
                {
                    string tmpStr = GetMonsterName(groupId, groupListId, true);
                    switch (lang_func.GetLanguageCode())
                    {
                    case eDQ_LANG_CODE.LANG_USA:
                        {
                            message.CapSyori(ref tmpStr);
                        }
                        break;
                    }
                    str += tmpStr;
                }
                break;
            case TARGET_RANGE.GROUP:
            case TARGET_RANGE.GROUP_OMIT_SELF:
                {
                    string tmpStr = GetMonsterGroupName(groupId, true);
                    switch (lang_func.GetLanguageCode())
                    {
                    case eDQ_LANG_CODE.LANG_USA:
                        {
                            message.CapSyori(ref tmpStr);
                        }
                        break;
                    }
                    str += tmpStr;
                }
                break;
            case TARGET_RANGE.ALL:
            case TARGET_RANGE.ALL_OMIT_SELF:
                {
                    str += MessageManager.GetCommonMsgBody(62012, true);
                }
                break;
        }
        
        return str;
    }
    #endregion

	#region Action Text
    //! 戦闘命令文字列登録
    private void InitRecordActionText()
    {
        // Four empty entries, one per party order, so SetCurrentActionText works for any order
        // before a text has been built.
        recordAction = new string[4];
        for (int i = 0; i < recordAction.Length; i++)
        {
            recordAction[i] = string.Empty;
        }

        SetCurrentActionText(0); // 一人目のパーティはデフォルトで　コマンドは(None)
    }
    
    /// <summary>
    /// Joins the actor or action name and the target with MsgUtility.MarkRArrow, choosing the
    /// target from the action's direction and range. ME and NONE read targetGroupListId as a party
    /// order. ENEMY sends ALL and GROUP through GetTargetMonsterName and every other range,
    /// OMIT_SELF included, down the single-monster path. SIDE shows common message 62012 for any
    /// group or all range and otherwise the party member at targetGroupListId, and BOTH always
    /// shows 62012. An unlisted direction yields an empty string.
    /// </summary>
    private string GetTargetText(BattlePlayerCommand playermoves, string name, ACTION_DATA actData)
    {
        switch(actData.direction)
        {
            case TARGET_DIR.ME:
            case TARGET_DIR.NONE:       //　敵はいずれかのパーティメンバーが選択しているとしてよい
            {
                string destName = GUIUtility.GetNameByOrder(playermoves.targetGroupListId);
                return (name + MsgUtility.MarkRArrow + destName);
            }
            case TARGET_DIR.ENEMY:
            {
                string destName = string.Empty;
                switch(actData.range)
                {
                case TARGET_RANGE.ALL:
                    {
                        destName = GetTargetMonsterName(TARGET_RANGE.ALL, playermoves.targetGroupId, playermoves.targetGroupListId);
                    }
                    break;
                case TARGET_RANGE.GROUP:
                    {
                        destName = GetTargetMonsterName(TARGET_RANGE.GROUP, playermoves.targetGroupId, playermoves.targetGroupListId);
                    }
                    break;
                default:
                    {
                        destName = GetTargetMonsterName(TARGET_RANGE.ONE, playermoves.targetGroupId, playermoves.targetGroupListId);
                    }
                    break;
                }
                return (name + MsgUtility.MarkRArrow + destName);
            }
            case TARGET_DIR.SIDE:
            {
                string destName = string.Empty;
                switch (actData.range)
                {
                    case TARGET_RANGE.GROUP:
                    case TARGET_RANGE.ALL:
                    case TARGET_RANGE.GROUP_OMIT_SELF:
                    case TARGET_RANGE.ALL_OMIT_SELF:
                    {
                        destName = MessageManager.GetCommonMsgBody(62012, true);
                    }
                    break;
                    default:
                    {
                        destName = GUIUtility.GetNameByOrder(playermoves.targetGroupListId);
                    }
                    break;
                }
                return (name + MsgUtility.MarkRArrow + destName);
            }
            case TARGET_DIR.BOTH:
            {
                string destName = MessageManager.GetCommonMsgBody(62012, true);
                return (name + MsgUtility.MarkRArrow + destName);
            }
        }

        return string.Empty;
    }

    /// test:戦闘命令に表示する為の文字列（[宛先] -> [対象] (宛先：誰が、対象：誰に)）
    private void MakeSetText(int order, BattlePlayerCommand playermoves, bool bChangeColor = true)
    {
        // actionText is indexed before the null checks, so SetActionTextUILabel must have run
        // first. A null command or label only logs, leaving both the label and recordAction
        // unchanged.
        UILabel tx = actionText[order];
        
        string talkStr = string.Empty;
        
        if (playermoves == null || tx == null)
        {
            UIDebug.Log("MakeSetText():Fail");
            return;
        }
        
        // Any tactics other than MeireiSasero is shown as the tactics name alone, with no target.
        // BTACT_NONE falls back to the member's own tactics from GUIUtility.
        if (playermoves.operation != BattleTactics.MeireiSasero)
        {
			// 作戦指令が 高い確率で 低い確率で の場合
            talkStr = MsgUtility.GetBattleTacticsString(playermoves.operation);
			if (playermoves.operation == BattleTactics.BTACT_NONE)
				talkStr = GUIUtility.GetTacticsStringByOrder(order);	// no order yet: his own tactics (as the tactics menu begins)
        }
        else
        {
            switch (playermoves.command)
            {
                case BattleCommand.Attack:
                {
                    // たたかう
                    string destName = MessageManager.GetCommonMsgBody(COMMAND_MSG_NO_OFFSET + (int)playermoves.command, true);
                    // The message id is COMMAND_MSG_NO_OFFSET plus the enum value of Attack.
                    // subject is read as an action id to get the direction and range for
                    // GetTargetText.
                    ACTION_DATA data = btl_act.bactGetActionData((ACTION_LIST_E)playermoves.subject);
                    talkStr = GetTargetText(playermoves, destName, data);
                }
                break;
                
                case BattleCommand.Tools:
                {
                    // 道具
                    int itemNo = playermoves.subject;
                    // For Tools, subject is an item number. The item's battle action supplies
                    // direction and range, and the item name forms the left side of the arrow.
                    ACTION_LIST_E actId = (ACTION_LIST_E)itemdata.GetActionBattleID(itemNo);
                    ACTION_DATA data = btl_act.bactGetActionData(actId);
                    string src = MsgUtility.GetNameStringForItem(itemNo);
                    talkStr = GetTargetText(playermoves, src, data);
                }
                break;
                
                case BattleCommand.Spell:
                case BattleCommand.Ability:
                {
                    // 呪文、特技
                    
                    ACTION_LIST_E actId = (ACTION_LIST_E)playermoves.subject;
                    ACTION_DATA data = btl_act.bactGetActionData(actId);
                    string destName = MsgUtility.GetActionName(actId);
					// A team call shows the team chosen by PickCallTeam instead of a target.
					// SetPlayerMoves and CheckCallMonsterTeam therefore pick the team before this
					// text is built.
					if (actId == ACTION_LIST_E.TEAM_CALL)
					{
						talkStr = destName + MsgUtility.MarkRArrow + dq_main.SaveData.MonsterTeam.GetTeamNamePtr(battle_cmd.DQCmdBattleMan.NowCallTeam());
						
					}
					else
					{
						talkStr = GetTargetText(playermoves, destName, data);
					}
                }
                break;

                case BattleCommand.Guard:
                {
                    // ぼうぎょ
                    talkStr = MessageManager.GetCommonMsgBody(62104, true);
                }
                break;

                case BattleCommand.Store:
                {
                    // ちからをためる
                    talkStr = MessageManager.GetCommonMsgBody(62106, true);
                }
                break;

                case BattleCommand.Strategy:
                {
                    // 作戦
                    BattleTactics tactics = (BattleTactics)playermoves.subject;
                    // Strategy keeps its tactics in subject. A MeireiSasero value there is only
                    // logged and is still shown.
                    if (tactics == BattleTactics.MeireiSasero)
                    {
                        // 作戦で命令サセロは無い
                        UIDebug.LogWarning("MakeSetText():" + tactics);
                    }
                    talkStr = MsgUtility.GetBattleTacticsString(tactics);
                }
                break;

                default:
                {
                    talkStr = string.Empty;
                }
                break;
            }
        }
        
        // Recorded before the label is touched, so SetCurrentActionText shows the same text. The
        // label id is 62000 plus the party order, e.g. 62002 for order 2.
        recordAction[order] = talkStr;

        GUIWindow w = GetTopMenu().windowControl;
        w.SetTagString(tx, order, talkStr, false);
        w.SetLabelText(tx, 62000 + order);
            
        if (bChangeColor)
        {
            // Green marks a command that IsChangeCommandFromPrev finds different from the
            // snapshot, and white one that matches. With bChangeColor false, the colour stays as
            // it was.
            if (IsChangeCommandFromPrev(order, playermoves))
            {
                tx.color = UnityEngine.Color.green;
            }
            else
            {
                tx.color = UnityEngine.Color.white;
            }
        }
    }

    private ACTION_LIST_E GetActionIDFromPlayerMoves(int order, BattlePlayerCommand moves)
    {
        // Maps a stored command back to an action id. Attack uses the member's current attack
        // action from BattleUtility and Tools converts the item number through itemdata. Spell and
        // Ability already store the action id, Guard and Store have fixed ids, and Strategy has
        // none. Any other command asserts and returns NONE. GetBattleCommandFromActionID performs
        // the reverse mapping.
        switch (moves.command)
        {
            case BattleCommand.Attack:
            {
				return BattleUtility.GetAttackActionID(order);
            }
            
            case BattleCommand.Tools:
            {
                short actID = itemdata.GetActionBattleID(moves.subject);
                return (ACTION_LIST_E)actID;
            }
            
            case BattleCommand.Spell:
            case BattleCommand.Ability:
            {
                return (ACTION_LIST_E)moves.subject;
            }
            
            case BattleCommand.Guard:
            {
                return ACTION_LIST_E.GUARD;
            }
            
            case BattleCommand.Store:
            {
                return ACTION_LIST_E.ACCMULATE;
            }
            
            case BattleCommand.Strategy:
            {
                return ACTION_LIST_E.NONE;
            }
        }
        Debug.AssertMsg(false, "invalid BattleCommand: {0}", moves.command);
        return ACTION_LIST_E.NONE;
    }
    #endregion

	/// <summary>
    /// 戦闘命令メッセージ表示文言をクリアする
    /// </summary>
    public void ClearBalloonTacticsText()
    {
        // Rebuilds all four balloon texts from the current slots rather than blanking them, then
        // shows the first member's text as InitRecordActionText does.
        for (int i = 0; i < 4; ++i)
        {
            SetPlayerActionText(i);
        }

        SetCurrentActionText(0); // 一人目のパーティはデフォルトで　コマンドは(None)
    }

    public void CancelPlayerInputCommand()
    {
        // Clears only the Inputing slots; decided commands stay.
        _playerCommandMngr.Clear(BattlePlayerCommandManager.InputMoves.Inputing);
    }

    public BattlePlayerCommand GetDecidePlayerMovesExt(int partyOrder)
    {
        // Returns the Decide slot, unlike GetPlayerMoves, which returns the Inputing slot.
        return _playerCommandMngr.GetCommand(partyOrder, BattlePlayerCommandManager.InputMoves.Decide);
    }

    public void DebugDecideAllGuard()
    {
        // Debug-build helper that overwrites the Decide command of all four members directly.
        // isSetted, tactics and the balloon labels are not touched.
        if (Debug.isDebugBuild)
        {
            for (int i = 0; i < 4; i++)
            {
                BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide);
                playerMoves.command = BattleCommand.Guard;
            }
        }
    }

    public void DebugDecideAllAttack()
    {
        if (Debug.isDebugBuild)
        {
            for (int i =0; i < 4; i++)
            {
                GROUP_ID groupId;
                short    groupListId;
                // The target is the manager's initial target for that member.
                _enemySelectManager.GetInitialTargetMonsterIndex( i, out groupId, out groupListId);

                BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide);
                playerMoves.command = BattleCommand.Attack;
                playerMoves.targetGroupId = groupId;
                playerMoves.targetGroupListId = groupListId;
            }
        }
    }

    public void DebugDecideAllStore()
    {
        if (Debug.isDebugBuild)
        {
            for (int i = 0; i < 4; i++)
            {
                BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide);
                playerMoves.command = BattleCommand.Store;
            }
        }
    }

    public void DebugDecideStrategyToAttack()
    {
        if (Debug.isDebugBuild)
        {
            for (int i = 0; i < 4; i++)
            {
                BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(i, BattlePlayerCommandManager.InputMoves.Decide);
                // Only members holding a Strategy command become attackers. The tactics kept in
                // subject is converted to an AI type and applied through
                // dq_menu_sub.ChangeBtlTactics.
                if (playerMoves.command == BattleCommand.Strategy)
                {
                    GROUP_ID    groupId;
                    short       groupListId;
                    _enemySelectManager.GetInitialTargetMonsterIndex(i, out groupId, out groupListId);
                    
                    playerMoves.command = BattleCommand.Attack;
                    playerMoves.targetGroupId = groupId;
                    playerMoves.targetGroupListId = groupListId;
                    
                    PLAYER_AI_TYPE aitype = BattleUtility.ConvertTacticsType((BattleTactics)playerMoves.subject);
                    dq_menu_sub.ChangeBtlTactics(i, aitype);
                }
            }
        }
    }
    #region BattlePlayerCommand
    public void CopyInputingToDecide()
    {
        // Copies every Inputing slot marked isSetted into its Decide slot, leaving unmarked
        // members' decisions as they were. All Inputing slots are then cleared so the next input
        // starts empty.
        for (int partyIndex = 0; partyIndex < 4; ++partyIndex)
        {
            BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(partyIndex, 
                BattlePlayerCommandManager.InputMoves.Inputing);
            if (playerMoves.isSetted)
            {
                playerMoves.Copy(_playerCommandMngr.GetCommand(partyIndex, BattlePlayerCommandManager.InputMoves.Decide));
            }
        }
        _playerCommandMngr.Clear(BattlePlayerCommandManager.InputMoves.Inputing);
    }

    // 全力コマンド
    public void FillNoInputMoves()
    {
        for (int partyIndex = 0; partyIndex < 4; ++partyIndex)
        {
            // ぜんいんに対して
            int order = partyIndex;
            
            // Members for which IsDecide is true are left alone. For the rest, a member with no
            // set input gets a set Strategy command built from the tactics saved for its unit. The
            // Inputing slot, whether already set or just filled, is then copied into Decide.
            if (_playerCommandMngr.IsDecide(order))
            {
                continue;
            }
            
            BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(order, 
                BattlePlayerCommandManager.InputMoves.Inputing);

            if (!playerMoves.isSetted)
            {
                CUserData userdata = dq_main.SaveData.UserData;
                int unitId =GUIUtility.GetUnitIDByOrder(order);
    
                // 選択されていないパーティは作戦で攻撃させる
                PLAYER_AI_TYPE ai = (PLAYER_AI_TYPE)userdata.GetTactics(unitId);
                BattleTactics tactics = BattleUtility.ConvertTacticsType(ai);
                SetPlayerMoves(order, tactics, BattleCommand.Strategy, (int)tactics, GROUP_ID.NONE, -1);
                SetPlayerMovesFlag(order, true);
            }
            
            _playerCommandMngr.Copy(order, 
                BattlePlayerCommandManager.InputMoves.Inputing, 
                BattlePlayerCommandManager.InputMoves.Decide);

        }
    }
    
    public BattlePlayerCommand GetValidPlayerMovesInputing(int order)
    {
        // 確定しているコマンドがあったら優先的に返す
        
        BattlePlayerCommand inputingCommand = _playerCommandMngr.GetCommand(order, BattlePlayerCommandManager.InputMoves.Inputing);
        BattlePlayerCommand decideCommand = _playerCommandMngr.GetCommand(order, BattlePlayerCommandManager.InputMoves.Decide);
        
        // Checks the slots in priority order: a set Inputing command, then a set Decide command,
        // and otherwise the NotSet slot. SetPlayerMovesByBeforeTurnAction fills NotSet with the
        // command carried over from the last turn.
        if (inputingCommand.isSetted)
        {
            return inputingCommand;
        }
        
        if (decideCommand.isSetted)
        {
            return decideCommand;
        }
        
        // どちらも確定していない場合は直前のコマンドを返す
        return _playerCommandMngr.GetCommand(order, BattlePlayerCommandManager.InputMoves.NotSet);
    }
    #endregion

    #region GetSetPartyData
    /// <summary>
    /// Party-wide menu choice, kept apart from the per-member commands.
    /// </summary>
    public void SetPartyMoves(BattleMenu moves) { partyMoves = moves; }
    public BattleMenu GetPartyMoves()  { return partyMoves; }

    public void SetPlayerMoves(int partyOrder, BattleTactics operation, BattleCommand cmd, int sub, 
        GROUP_ID targetGroupId, short targetGroupListId)
    {
        // Always writes the Inputing slot and leaves isSetted alone, so callers follow with
        // SetPlayerMovesFlag for the command to count. A team call chosen through Spell or Ability
        // picks the team at once so its name can be shown.
        BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(partyOrder, BattlePlayerCommandManager.InputMoves.Inputing);

        playerMoves.operation = operation;
        playerMoves.command = cmd;
        playerMoves.subject = sub;
        playerMoves.targetGroupId = targetGroupId;
        playerMoves.targetGroupListId = targetGroupListId;
        if (sub == (int)ACTION_LIST_E.TEAM_CALL && (cmd == BattleCommand.Ability || cmd == BattleCommand.Spell))
        {
            PickCallTeam();	// its order shows the team's name
        }
    }

    public void SetPlayerMovesFlag(int partyOrder, bool sw)
    {
        BattlePlayerCommand playerMoves = _playerCommandMngr.GetCommand(partyOrder, BattlePlayerCommandManager.InputMoves.Inputing);
        // isSetted decides whether GetValidPlayerMovesInputing and CopyInputingToDecide treat the
        // slot as a real choice.
        playerMoves.isSetted = sw;
    }

    // 全味方の行動クリア
    private void ClearPlayerMoves()
    {
        // Resets each Inputing slot to an unset MeireiSasero Attack with no target, then clears
        // the Decide slots.
        for (int i = 0; i < 4; ++i) 
        {
            SetPlayerMoves(i, BattleTactics.MeireiSasero, BattleCommand.Attack, 0, GROUP_ID.NONE, -1);
            SetPlayerMovesFlag(i, false);
        }
        _playerCommandMngr.Clear(BattlePlayerCommandManager.InputMoves.Decide);
    }

    private void SetPlayerMovesByBeforeTurnAction()
    {
        // プレイヤーのターン前回動をセットする
        for (int partyIdx = 0; partyIdx < 4; ++partyIdx)
        {
            int i = partyIdx;
            // Prepares each member's slots for the next turn from its Decide slot. Under
            // MeireiSasero the previous action is rechecked by dq_player_ai.VerifyPreTurnAction,
            // which may rewrite the action id and target. When it returns true the member switches
            // to Strategy with last_op; otherwise command, subject and target are rebuilt from the
            // possibly rewritten action. Under any other tactics the tactics is saved as last_op.
            // The result is then copied into Inputing, marked set, and into NotSet.
            BattlePlayerCommand moves = _playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.Decide);
            // 命令サセロで行動が不正である場合、作戦コマンドに切り替える

			#region 前回作戦対応
			// 命令サセロ以外では作戦を切り替えないので、前回作戦を入れてはいけない
            if (moves.operation == BattleTactics.MeireiSasero)
            {
				// The action and target are copied into locals because VerifyPreTurnAction takes
				// them by reference.
				ACTION_LIST_E actID = GetActionIDFromPlayerMoves(i, moves);
				GROUP_ID targetGroupId = moves.targetGroupId;
				int targetGroupListId = moves.targetGroupListId;
				
                if (dq_player_ai.VerifyPreTurnAction(i, ref actID, ref targetGroupId, ref targetGroupListId))
                {
					// 前回作戦に切り替える
					
                    // コマンドは作戦にチェンジ
                    moves.command = BattleCommand.Strategy;
                    
                    // 前回作戦の場合、初期値が設定されていない可能性がある
                    if (moves.last_op == BattleTactics.Invalid || 
                        moves.last_op == BattleTactics.MeireiSasero ||
                        moves.last_op == BattleTactics.End)
                    {
                        moves.last_op = BattleTactics.BatchiriGanbare;
                    }
                    moves.operation = moves.last_op;
                    
                    // たたかう...作戦
                    // 道具など...命令
                    moves.subject = (int)moves.operation;
                }
                else
                {
                    // Tools keep an item number as subject, so the action id is converted back to
                    // an item. Every other command keeps the action id itself.
                    moves.command = GetBattleCommandFromActionID(actID);
    
                    // 行動IDから通常命令に戻す
                    switch (moves.command)
                    {
                        case BattleCommand.Tools:
                        {
                            moves.subject = itemdata.GetItemNoFromActionID(actID);
                        }
                        break;
                        default:
                        {
                            moves.subject = (int)actID;
                        }
                        break;
                    }
                                        
                    moves.targetGroupId = targetGroupId;
                    moves.targetGroupListId = (short)targetGroupListId;
                }
            }
            else
            {
                // 前回命令保持
                moves.last_op = moves.operation;
            }
            
            UIDebug.Log(string.Format("SetPlayerMovesByBeforeTurnAction {0}: {1}", i, moves.operation));

            // Decideの表示は解除
            moves.isSetted = false;
            
            // Inputingに保存
            BattlePlayerCommand targetMoves = _playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.Inputing);
            moves.Copy(targetMoves);
            targetMoves.isSetted = true;
            
            BattlePlayerCommand notSetCommand = _playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.NotSet);
            moves.Copy(notSetCommand);
			#endregion
        }
    }
	public bool CheckCallMonsterTeam()
	{
		// 会議招集の有無
		int		callPartyOrder	= -1;
		// Scans the Decide slots for MeireiSasero members whose action is a team call. If several
		// do, the highest party order wins.
		for (int partyIdx = 0; partyIdx < 4; ++partyIdx)
		{
			int i = partyIdx;
			BattlePlayerCommand moves = _playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.Decide);
			if (moves.operation == BattleTactics.MeireiSasero)
			{
				ACTION_LIST_E actID = GetActionIDFromPlayerMoves(i, moves);
				if (actID == ACTION_LIST_E.TEAM_CALL)
				{
					callPartyOrder = partyIdx;
					
				}
			}
		}
		if (callPartyOrder == -1)
		{
			return false;
		}
		// When a caller exists, the team is picked and all three slots of every other member are
		// marked unset, leaving only the caller's command as a choice. With no caller this returns
		// false and changes nothing.
		PickCallTeam();
		for (int partyIdx = 0; partyIdx < 4; ++partyIdx)
		{
			if (partyIdx != callPartyOrder)
			{
				_playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.Decide).isSetted = false;
				_playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.Inputing).isSetted = false;
				_playerCommandMngr.GetCommand(partyIdx, BattlePlayerCommandManager.InputMoves.NotSet).isSetted = false;
			}
		}
		return true;
	}
	// the team called: the first the party may call that has not come in this battle
	private void PickCallTeam()
	{
		// Takes the lowest team id below DEF_MONSTEAM_NUM that SaveData allows to be called and
		// that has not yet been called in this battle. If none qualifies, no team is chosen here.
		for (int id = 0; id < user_monsteam.DEF_MONSTEAM_NUM; id++)
		{
			if (dq_main.SaveData.MonsterTeam.EnableCallTeam(id) && !battle_cmd.DQCmdBattleMan.CheckCalledTeam(id))
			{
				battle_cmd.DQCmdBattleMan.NowCallingTeam(id);
				break;
			}
		}
	}
	/// <summary>
	/// 戦闘開始後に装備可能かどうかを調べ、可能なら装備を切り替える
	/// </summary>
	/// <param name="equip_type">装備部位</param>
	/// <returns>装備が変わる場合はtrue</returns>
	public bool CheckChangeEquip( EQUIP_ITEM equip_type )
	{
		// Looks at the current member's best command. Attack counts only for the weapon slot, and
		// Ability counts when player_grow.CheckEnableUseSkill returns non-zero for the skill. When
		// either holds, the command is replaced by a set Strategy command with the member's
		// current tactics, and both texts are refreshed. Returns whether that replacement
		// happened.
		bool	bChange	= false;
		
		int		order	= GetCurrentPlayerOrder();
		BattlePlayerCommand playerCommand = GetValidPlayerMovesInputing(order);
		if (playerCommand.command == BattleCommand.Attack)
		{
			// たたかう
			if (equip_type == EQUIP_ITEM.WEAPON)
			{
				// 武器だけ相手に合わせて変えても良い呪文、特技はない
				bChange = true;
			}
		}
		else if (playerCommand.command == BattleCommand.Ability)
		{
			// 特技
			int		unit_id		= GUIUtility.GetUnitIDByOrder( order );
			ACTION_LIST_E	action_id	= ( ACTION_LIST_E )playerCommand.subject;
			if( player_grow.CheckEnableUseSkill( unit_id, action_id, 1 ) != 0 )
			{
				// 装備が合っていない
				bChange = true;
			}
		}
		
		if (bChange)
		{
			BattleTactics tactics = BattleUtility.ConvertTacticsType(GUIUtility.GetTacticsByOrder(order));
			SetPlayerMoves(order, tactics, BattleCommand.Strategy, (int)tactics, GROUP_ID.NONE, -1);
			SetPlayerMovesFlag(order, true);
			
			SetPlayerActionText(order);
			SetCurrentActionText(order);
		}
		
		return bChange;
	}

	private static BattleCommand GetBattleCommandFromActionID(ACTION_LIST_E actionId)
	{
		// Reverse of GetActionIDFromPlayerMoves. The listed attack variants map to Attack before
		// the action type is checked, and item, magic and skill types map to Tools, Spell and
		// Ability. The fixed GUARD and ACCMULATE ids map to Guard and Store, and anything else
		// asserts and falls back to Guard.
		ACTION_DATA actionData = btl_act.bactGetActionData(actionId);
		
		if (actionId == ACTION_LIST_E.ATTACK ||
		    actionId == ACTION_LIST_E.ATTACK_2 ||
		    actionId == ACTION_LIST_E.ATTACK_BOOMERANG ||
		    actionId == ACTION_LIST_E.ATTACK_TEKKYUU_ALL ||
		    actionId == ACTION_LIST_E.ATTACK_TEKKYUU_GROUP ||
		    actionId == ACTION_LIST_E.ATTACK_WHIP ||
		    actionId == ACTION_LIST_E.ATTACK_WHIP_ALL)
		{
			return BattleCommand.Attack;
		}
		if (actionData.actionType == ACTION_LIST_E_TYPE_NUM.ITEM) 
		{
			return BattleCommand.Tools;
		}
		if (actionData.actionType == ACTION_LIST_E_TYPE_NUM.MAGIC) 
		{
			return BattleCommand.Spell;
		}
		if (actionData.actionType == ACTION_LIST_E_TYPE_NUM.SKILL) 
		{
			return BattleCommand.Ability;
		}
		if (actionId == ACTION_LIST_E.GUARD) 
		{
			return BattleCommand.Guard;
		}
		if (actionId == ACTION_LIST_E.ACCMULATE) 
		{
			return BattleCommand.Store;
		}
		Debug.AssertMsg(false, "invalid actionId: {0}", actionId);
		return BattleCommand.Guard;
	}

    public BattlePlayerCommand GetPlayerMoves(int partyOrder) 
    {
        // Returns the Inputing slot, the one SetPlayerMoves writes.
        return _playerCommandMngr.GetCommand(partyOrder, BattlePlayerCommandManager.InputMoves.Inputing);
    }

    #endregion

    /// <summary>
    /// 現在選択中の味方番号を取得
    /// </summary>

    private int GetCurrentPlayerOrder()
    {
        // The party order the command menu is editing. Every Set... and BattleCommand... method
        // acts on this member.
        return GetCommandMenu().targetPlayerOrder;
    }

	///
	/// 各プロセスクラス操作
	///
	
    public BattleMenuBaseProcess GetCurrentProcess()
    {
        // Returns the process of the open sub-menu. None, Guard and Store have no process, so the
        // result is null with only a log line.
        switch(CurrentCommandMenu)
        {
            case BattleCommand.Attack:
            {
                return _attackProcess;
            }
            case BattleCommand.Tools:
            {
                return _toolProcess;
            }
            case BattleCommand.Spell:
            {
                return _magicProcess;
            }
            case BattleCommand.Ability:
            {
                return _abilityProcess;
            }
            case BattleCommand.Strategy:
            {
                return _strategyProcess;
            }
            
            default:
            {
                UIDebug.Log(string.Format("GetCurrentProcess() {0}", CurrentCommandMenu));
            }
            break;
        }

        // not set
        return null;
    }
    
    /// <summary>
    /// True while one of the five sub-menus is open.
    /// </summary>
    public bool IsProcessLive() { return GetCurrentProcess() != null; }
    
    public void EndProcess() 
    { 
        // Ends the open process, if any, and resets CurrentCommandMenu to None. After that
        // GetCurrentProcess returns null and StartMonsterDeciding is ignored.
        UIDebug.Log("BattleMenuProcess.EndProcess()");
        BattleMenuBaseProcess curProcess = GetCurrentProcess();
        
        if (curProcess != null)
        {
            curProcess.End();
        }
        CurrentCommandMenu = BattleCommand.None;
    }
	
	// MessageWindow 表示した時
	public void WhenBringInBack()
	{
        // コマンドウインドウを移動orもとに戻す
		GetCurrentProcess().CallProcessMoveWindowDelegate(false);
	}

    #region FuntionForBattleProcess
    
    // 行動のキャンセル等で移動するだけのメニュー
    public void BattleCommandKeep()
    {
        // Redraws the current member's balloon and has the command menu restore its attack
        // history, without changing any command.
        SetPlayerActionText(GetCurrentPlayerOrder());

        BattleCommandMenu_V2 state = StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get();
        state.RestoreAttackHistory();
    }

    //!<## Attack
    public void BattleCommandAttack(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD,
                                    BattleMenuBaseProcess.WhenProcessDecideDelegate decideD)
    {
        // CurrentCommandMenu is set before Begin, so calls that reach GetCurrentProcess during
        // Begin find the new process. Each call replaces the previous attack process with a fresh
        // one bound to this object.
        CurrentCommandMenu = BattleCommand.Attack;
        _attackProcess = new BattleMenuAttackProcess(this);
        _attackProcess.SetProcessEndDelegate(endD);
        _attackProcess.SetProcessDecideDelegate(decideD);
        _attackProcess.SetProcessMoveWindowDelegate(moveD);
        _attackProcess.Begin(GetCurrentPlayerOrder());
    }
    
    //!<## Tools
    public void BattleCommandTool(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD,
                                    BattleMenuBaseProcess.WhenProcessDecideDelegate decideD = null)
    {
        // Same sequence as the attack menu, here with the Tools command; the decide delegate may
        // be null.
        CurrentCommandMenu = BattleCommand.Tools;
        _toolProcess = new BattleMenuToolProcess(this);
        _toolProcess.SetProcessEndDelegate(endD);
        _toolProcess.SetProcessDecideDelegate(decideD);
        _toolProcess.SetProcessMoveWindowDelegate(moveD);
        _toolProcess.Begin(GetCurrentPlayerOrder());
    }
    
    //!<## Magic
    public void BattleCommandMagic(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD,
                                    BattleMenuBaseProcess.WhenProcessDecideDelegate decideD = null)
    {
        // Same sequence with the Spell command and a new magic process.
        CurrentCommandMenu = BattleCommand.Spell;
        _magicProcess = new BattleMenuMagicProcess(this);
        _magicProcess.SetProcessEndDelegate(endD);
        _magicProcess.SetProcessDecideDelegate(decideD);
        _magicProcess.SetProcessMoveWindowDelegate(moveD);
        _magicProcess.Begin(GetCurrentPlayerOrder());
    }
    
    //!<## Skill
    public void BattleCommandSkill(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD,
                                    BattleMenuBaseProcess.WhenProcessDecideDelegate decideD = null)
    {
        // Same sequence with the Ability command and a new ability process.
        CurrentCommandMenu = BattleCommand.Ability;
        _abilityProcess = new BattleMenuAbilityProcess(this);
        _abilityProcess.SetProcessEndDelegate(endD);
        _abilityProcess.SetProcessDecideDelegate(decideD);
        _abilityProcess.SetProcessMoveWindowDelegate(moveD);
        _abilityProcess.Begin(GetCurrentPlayerOrder());
    }
    
    //!<## Defence
    public void BattleCommandDefence()
    {
        // Guard needs no sub-menu or target, so the command is written and marked set at once and
        // CurrentCommandMenu is not changed.
        SetPlayerMoves(GetCurrentPlayerOrder(), BattleTactics.MeireiSasero, BattleCommand.Guard, 0, GROUP_ID.NONE, -1);
        SetPlayerMovesFlag(GetCurrentPlayerOrder(), true);
    }
    
    //!<## Store
    public void BattleCommandStore()
    {
        // Same as Guard, with the Store command.
        SetPlayerMoves(GetCurrentPlayerOrder(), BattleTactics.MeireiSasero, BattleCommand.Store, 0, GROUP_ID.NONE, -1);
        SetPlayerMovesFlag(GetCurrentPlayerOrder(), true);
    }

    //!<## Strategy
    public void BattleCommandStrategy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD,
                                    BattleMenuBaseProcess.WhenProcessDecideDelegate decideD = null)
    {
        // Same sequence with the Strategy command; the tactics is stored later through
        // SetUseStrategy.
        CurrentCommandMenu = BattleCommand.Strategy;
        _strategyProcess = new BattleMenuStrategyProcess(this);
        _strategyProcess.SetProcessEndDelegate(endD);
        _strategyProcess.SetProcessDecideDelegate(decideD);
        _strategyProcess.SetProcessMoveWindowDelegate(moveD);
        _strategyProcess.Begin(GetCurrentPlayerOrder());
    }
    #endregion

    #region BackFunctionForBattleProcess
    public void BackBattleCommandAttack()
    {
        // Moves the attack window back and leaves monster selection without a decision.
        _attackProcess.CallProcessMoveWindowDelegate(false);
        EndSelectMonster(false);
    }
    
    //!<## Tools
    public bool BattleCommandToolUseEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD)
    {
        // Tool, magic and skill menus share this entry into enemy selection and the matching
        // return path. The result says whether a selection screen stays open.
        return GotoSelectEnemyAction(moveD, endD);
    }
    
    public void BackBattleCommandToolUse()
    {
        BackFromSelectEnemyAction();
    }
    
    //!<## Magic
    public bool BattleCommandMagicAttackEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD)
    {
        return GotoSelectEnemyAction(moveD, endD);
    }
    
    public void BackBattleCommandMagicAttack()
    {
        BackFromSelectEnemyAction();
    }
    
    //!<## Skill
    public bool BattleCommandSkillAttackEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD)
    {
        return GotoSelectEnemyAction(moveD, endD);
    }
    
    public void BackBattleCommandSkillAttack()
    {
        BackFromSelectEnemyAction();
    }
    
    public bool CheckStartSelectMonster()
    {
        // With more than one candidate the player must choose, so selection continues and true is
        // returned. Otherwise the first list item is taken, and its group, list ids and the
        // member's attack range go to the selector. The decision is queued for the next
        // UpdateShowMonster and false tells the caller to skip the selection step.
        int monsterNum = StartSelectMonster(CurrentCommandMenu);
        if (monsterNum > 1)
        {
            return true; // action continue
        }
        
        // monster only 1
        _enemySelectManager.areaItemPanel.selectBtnIndex = 0; // 常に一番上
        
        int targetPartyOrder = GetCurrentPlayerOrder();
        TARGET_RANGE attackAttr = _enemySelectManager.GetAttackAttr(targetPartyOrder);

        UITwiceTapMonster monsterSender = _enemySelectManager.areaItemPanel.listItems[_enemySelectManager.areaItemPanel.selectBtnIndex].gameObject.GetComponent<UITwiceTapMonster>();
        GROUP_ID    groupId = monsterSender.MonsterGroupId;
        short       groupListId = monsterSender.MonsterGroupListId;
        BattleGUIMain.Instance.EnemySetSelector(groupId, groupListId, attackAttr);
        
        StartMonsterDeciding();
        
        return false; // skip action
    }

    private bool GotoSelectEnemyAction(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate moveD,
                                    BattleMenuBaseProcess.WhenProcessEndDelegate endD)
    {   
        // The end delegate is stored first because, with a single monster, CallEndDelegate later
        // calls it. The window-move delegate is kept and called only when a selection screen is
        // really shown; otherwise it is cleared.
        BattleMenuBaseProcess curProcess = GetCurrentProcess();
        curProcess.SetWhenActionEndDelegate(endD);
        
        // 選択画面へ
        if (CheckStartSelectMonster())
        {
            curProcess.SetActionMoveWindowDelegate(moveD);
            curProcess.CallActionMoveWindowDelegate(true);
            return true;
        }
        
        curProcess.SetActionMoveWindowDelegate(null);
        
        // なし
        return false;
    }
    
    private void BackFromSelectEnemyAction()
    {
        // Reverses GotoSelectEnemyAction: moves the action window back, drops its delegate,
        // returns the strategy panel and ends selection without a decision.
        BattleMenuBaseProcess curProcess = GetCurrentProcess();
        curProcess.CallActionMoveWindowDelegate(false);
        curProcess.SetActionMoveWindowDelegate(null);
        
        GetCommandMenu().windowControl.MovePanelStrategy(false);
        
        EndSelectMonster(false);
    }
    
    private int StartSelectMonster(BattleCommand cmd)
    {
        int result = -1;
        
        // Starts the enemy selector for the current member and command, sets its first cursor and
        // switches the command menu into monster selection. Returns the count from
        // StartEnemySelector.
        int targetPartyOrder = GetCurrentPlayerOrder();
        result = _enemySelectManager.StartEnemySelector(targetPartyOrder, cmd);
        _enemySelectManager.SetInitialMonsterSelect(cmd);

        GetCommandMenu().StartMonsterSelect();

        return result;
    }
    
    private void EndSelectMonster(bool decide)
    {
        // decide tells the command menu whether selection ended with a choice.
        GetCommandMenu().EndMonsterSelect(decide);
    }
    
    public void StartMonsterDeciding()
    {
        // Ignored when no sub-menu is open, since DecideSelectMonster needs CurrentCommandMenu to
        // know what to store.
        if (CurrentCommandMenu == BattleCommand.None)
        {
            return;
        }
        UIDebug.Log("StartMonsterDeciding()");
        enableShowMonster = true;
    }
    
    public void UpdateShowMonster()
    {
        // Runs a queued decision once and clears the flag, so further calls do nothing until
        // StartMonsterDeciding queues another.
        if (enableShowMonster)
        {
            DecideSelectMonster();
            enableShowMonster = false;
        }
    }
    
    public bool IsMonsterDeciding()
    {
        // True between StartMonsterDeciding and the next UpdateShowMonster.
        return enableShowMonster;
    }
    
    private void DecideSelectMonster()
    {
        UIDebug.Log("DecideSelectMonster()");

        int     playersOrder    = GetCurrentPlayerOrder();
        int     command         = 0;

        // subject depends on the open menu: the member's attack action id, or the tool, spell or
        // skill currently chosen in the list window. Any other menu asserts and leaves subject at
        // 0.
        switch (CurrentCommandMenu)
        {
            case BattleCommand.Attack:
            {
				command = (int)BattleUtility.GetAttackActionID(playersOrder);;
            }
            break;
            case BattleCommand.Tools:
            {
                command = GetCommandMenu().listAndCharWindow.GetUseTool();
            }
            break;
            case BattleCommand.Spell:
            {
                command = (int)GetCommandMenu().listAndCharWindow.GetUseMagic();
            }
            break;
            case BattleCommand.Ability:
            {
                command = (int)GetCommandMenu().listAndCharWindow.GetUseSkill();
            }
            break;
            default:
            {
                Debug.AssertMsg(false, "Invalid Action: {0}", CurrentCommandMenu);
            }
            break;

        }
        // Selection is closed before the cursor target is read and stored. The command is then
        // marked set and the menu's end path runs.
        EndSelectMonster(true);

        GROUP_ID   groupId         = _enemySelectManager.GetCurrentMonsterGroupID();
        short      groupListId     = _enemySelectManager.GetCurrentMonsterGroupListID();
        
        SetPlayerMoves(playersOrder, BattleTactics.MeireiSasero, CurrentCommandMenu, command, groupId, groupListId);
        SetPlayerMovesFlag(playersOrder, true);

        CallEndDelegate();
    }
    
    public void CallEndDelegate()
    {
        UIDebug.Log("CallEndDelegate()");

        // Attack ends its process here. Tools, Spell and Ability move their action window back and
        // call the end delegate stored by GotoSelectEnemyAction, leaving their process open. Other
        // menus do nothing.
        switch (CurrentCommandMenu)
        {
            case BattleCommand.Attack:
            {
                EndProcess();
            }
            break;
            case BattleCommand.Tools:
            {
               _toolProcess.CallActionMoveWindowDelegate(false);
               _toolProcess.CallWhenActionEndDelegate();
            }
            break;
            case BattleCommand.Spell:
            {
                _magicProcess.CallActionMoveWindowDelegate(false);
                _magicProcess.CallWhenActionEndDelegate();
            }
            break;
            case BattleCommand.Ability:
            {
               _abilityProcess.CallActionMoveWindowDelegate(false);
               _abilityProcess.CallWhenActionEndDelegate();
            }
            break;
            default:
            {
            }
            break;

        }
    }

    private void DecideMonster(int playersIndex, BattleCommand cmd, int sub, 
        GROUP_ID targetGroupId, short targetGroupListId)
    {
        // Performs the same write as the Set... methods below, with the member and command given
        // by the caller.
        SetPlayerMoves(playersIndex, BattleTactics.MeireiSasero, cmd, sub, targetGroupId, targetGroupListId);
        SetPlayerMovesFlag(playersIndex, true);
    }
    #endregion

	#region get/set command
   // 現在開いている戦闘コマンド
    public BattleCommand CurrentCommandMenu { get; private set; }

	//! 道具 
    public void SetUseTool(short useItemId, GROUP_ID targetGroupId, short targetGroupListId)
    {
        // Each Set... method asserts that its menu is open. It then writes a set MeireiSasero
        // command for the current member with the given subject and target.
        Debug.AssertMsg(CurrentCommandMenu == BattleCommand.Tools, "invalid cmd: {0}", CurrentCommandMenu);
        int playersIndex = GetCurrentPlayerOrder();
        SetPlayerMoves(playersIndex, BattleTactics.MeireiSasero, BattleCommand.Tools, useItemId, targetGroupId, targetGroupListId);
        SetPlayerMovesFlag(playersIndex, true);
    }
    public void SetUseMagic(ACTION_LIST_E useMagicId, GROUP_ID targetGroupId, short targetGroupListId)
    {
        Debug.AssertMsg(CurrentCommandMenu == BattleCommand.Spell, "invalid cmd: {0}", CurrentCommandMenu);
        int playersIndex = GetCurrentPlayerOrder();
        SetPlayerMoves(playersIndex, BattleTactics.MeireiSasero, BattleCommand.Spell, (int)useMagicId, targetGroupId, targetGroupListId);
        SetPlayerMovesFlag(playersIndex, true);
    }
    public void SetUseSkill(ACTION_LIST_E useSkillId, GROUP_ID targetGroupId, short targetGroupListId)
    {
        Debug.AssertMsg(CurrentCommandMenu == BattleCommand.Ability, "invalid cmd: {0}", CurrentCommandMenu);
        int playersIndex = GetCurrentPlayerOrder();
        SetPlayerMoves(playersIndex, BattleTactics.MeireiSasero, BattleCommand.Ability, (int)useSkillId, targetGroupId, targetGroupListId);
        SetPlayerMovesFlag(playersIndex, true);
    }
    public void SetUseStrategy(BattleTactics newTactics)
    {
        // Strategy stores the chosen tactics both as operation and as subject, with no target.
        Debug.AssertMsg(CurrentCommandMenu == BattleCommand.Strategy, "invalid cmd: {0}", CurrentCommandMenu);
        
        int playersIndex = GetCurrentPlayerOrder();
        SetPlayerMoves(playersIndex, newTactics, BattleCommand.Strategy, (int)newTactics, GROUP_ID.NONE, -1);
        SetPlayerMovesFlag(playersIndex, true);
    }

    public void SetNextTurn()
    {
		// リセット可能
        if (DebugDefs.BATTLE_RESET_ACTION)
        {
            ClearPlayerMoves();
        }
		// リセット不可能
        else
        {
            SetPlayerMovesByBeforeTurnAction();
        }

        if (!btl_monsterteam.IsMonsterTeamEnable())
        {
            ClearBalloonTacticsText();
        }
		
		// パーティの名前をリセット
        GetTopMenu().characterTab.DisableCharacterTab();
    }
	#endregion

	#region GUIControl
	BattleCommandMenu_V2 GetCommandMenu()
	{
		// Both menu states are looked up on every call rather than cached.
		return StateFlowBaseTemplate<BattleCommandMenu_V2, BattleCommandMenu_V2Status>.Get();
	}
	BattleTopMenu_V2 GetTopMenu()
	{
		return StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get();
	}
	#endregion

}
