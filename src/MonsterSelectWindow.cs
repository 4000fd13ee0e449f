/*
 * Drives the enemy-targeting part of the battle menu: it loads two NGUI prefabs and the target
 * selection window, then pools cursor and attack-marker objects that it creates on demand.
 * StartMonsterSelect places cursors and turns on the rim shader for the chosen targets, and it
 * remembers the group, the index within the group and the range that were chosen. Update makes
 * that rim blink every frame. EndMonsterSelect hides the cursors and, on a decision, uses the
 * remembered choice to show attack markers. It then resets every monster's shader. CreateStart
 * must run before any selection or marker call, because it allocates both pools.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MonsterSelectWindow : MonoBehaviour
{
    private const string SELECT_CURSOR_PREFAB_PATH = "NGUI/Battle/BattleMonstrSelector";
    private const string HISTORIES_PREFAB_PATH = "NGUI/Battle/PlayerSymbol";

    /// <summary>
    /// Pool of up to 16 cursors. A null slot has not been created yet, and an inactive object is
    /// free for reuse.
    /// </summary>
    private BattleMonsterSelecter[] monsterSelecter;
    /// <summary>
    /// Pool of up to 16 attack markers, filled and reused the same way as the cursor pool.
    /// </summary>
    private AttackHistory[] attackHistory;
    /// <summary>
    /// The selection made by StartMonsterSelect, kept until EndMonsterSelect reads it; ClearSelect
    /// resets it to NONE, -1 and NONE.
    /// </summary>
    private GROUP_ID _selectGroupId;
    private short _selectGroupListId;
    private TARGET_RANGE _selectRange;

    public AttackTargetSelectWindow targetSelectWindow;
    public GameObject attackHistroyRoot;

    public PrefabTag prefabTag;
    /// <summary>
    /// Set once a Load request has been sent, so that repeated Load calls send no duplicate request
    /// and Unload releases only what was requested.
    /// </summary>
    private bool _isCallLoadSelectCursor = false;
    private bool _isCallLoadHistoriesPrefab = false;

    /// <summary>
    /// Indices into prefabTag.tweenList: 0 is the slide-in tween and 1 is the tween that returns
    /// the window.
    /// </summary>
    private enum ListIndex : int
    {
        MoveTween,
        ResetTween,
    }

    void Awake()
    {

    }

    void OnDestroy()
    {
        // Releases the prefabs whatever IsLoaded reports, since the flags record what was
        // requested even if loading never finished.
        UnloadSelectCursor();
        UnloadHistoriesPrefab();

        if( UIDebug.IsMeasuresMemoryLeak)
        {
            // Under the leak check, drops references so that the destroyed component keeps none of
            // these objects reachable.
            monsterSelecter = null;
            attackHistory = null;
            targetSelectWindow = null;
            attackHistroyRoot = null;
            prefabTag = null;
        }
    }

    public void Load()
    {
        // IsLoaded is true only when all three parts are ready. While any part is still loading,
        // Load calls through again, and the flags keep the prefab requests from repeating.
        if( IsLoaded)
        {
            return;
        }
        targetSelectWindow.Load();
        LoadSelectCursor();
        LoadHistoriesPrefab();
    }

    public void Unload()
    {
        // While any part is still loading, IsLoaded is false and this returns without unloading
        // anything.
        if( !IsLoaded)
        {
            return;
        }
        targetSelectWindow.Unload();
        UnloadSelectCursor();
        UnloadHistoriesPrefab();
    }

    public bool IsLoaded{
        get{
            return targetSelectWindow.IsLoaded
                    && IsLoadedSelectCursor()
                    && IsLoadedHistoriesPrefab();
        }
    }

    public void CreateStart()
    {
        // Calling this again replaces both pools with empty arrays, so earlier cursors and markers
        // are no longer tracked here.
        monsterSelecter = new BattleMonsterSelecter[16];
        attackHistory = new AttackHistory[16];
        if (!targetSelectWindow.IsCreateWindow)
        {
            targetSelectWindow.CreateStart();
        }
        ClearSelect();      
    }

    public bool IsCreateWindow
    {
        get{
            return targetSelectWindow.IsCreateWindow;
        }
    }

    public void MoveWindow(bool sw)
    {
        // Passes no callback, so only the tween plays.
        MoveWindowAndFinished(sw, null, string.Empty);
    }

    public void MoveWindowAndFinished(bool sw, GameObject callTarget, string callMethod)
    {
        // Showing plays MoveTween forward. Hiding plays the separate ResetTween forward rather
        // than playing MoveTween backward, and only the tween that runs gets the callback.
        if (sw == true)
        {
            GUIUtility.SetTweenParams(prefabTag.tweenList[(int)ListIndex.MoveTween], callTarget, callMethod);
            prefabTag.tweenList[(int)ListIndex.MoveTween].Play(sw);
        }
        else
        {
            GUIUtility.SetTweenParams(prefabTag.tweenList[(int)ListIndex.ResetTween], callTarget, callMethod);
            prefabTag.tweenList[(int)ListIndex.ResetTween].Play(true);
        }

        targetSelectWindow.MoveWindow(sw);
    }

    public void ClearTargetSelectWindow()
    {
        targetSelectWindow.Clear();
    }

    public void SetTargetName(int groupNo, string text, int num)
    {
        targetSelectWindow.SetTargetGroup(groupNo, text, num);
    }

    public void SetSelectCommand(BattleCommand cmd, ACTION_LIST_E actionId)
    {
        targetSelectWindow.SetBattleCommand(cmd, actionId);
    }

    public void SetTargetRange(TARGET_RANGE range)
    {
        targetSelectWindow.SetTargetRange(range);
    }

    public void ResetTarget()
    {
        targetSelectWindow.Reset();
    }

    public void StartMonsterSelect(int order, GROUP_ID groupId, short groupListId, TARGET_RANGE range)
    {
        // Clears the previous choice and hides all cursors first, so cursors from an earlier
        // selection never stay on screen.
        ClearSelect();
        DeactiveAllSelecters();

        dqCScene mainScene = mloop.GetMainScene();

        switch (range)
        {
            // For ONE, a single cursor is placed, and only the monster whose group and index both
            // match gets the rim; every other living monster is set back to the default shader.
            case TARGET_RANGE.ONE:
                {
                    GetFreeSelecter().StartMonsterSelect(groupId, groupListId);
                    foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
                    {
                        CCharacter2 chara = mainScene.GetCharacter(info.scene_id);
                        if (chara != null)
                        {
                            UnityCharacter unityChar = chara.unityCharacter;
                            if (unityChar != null)
                            {
                                UnityCharacter.FCS flag = (info.group_id == groupId && info.group_list_id == groupListId) ?
                                                            UnityCharacter.FCS.RIM : UnityCharacter.FCS.DEFAULT;
                                unityChar.ChangeFlagCombShader(flag);
                                // Starts the rim at white, so Update's first step snaps each
                                // channel to 0.1 and the blink begins from its dark end.
                                unityChar.rimColor = new Color(1, 1, 1, 1);
                            }
                        }
                    }
                    break;
                }
            // For a group, every living member of groupId gets the rim and a cursor of its own.
            // Here the given groupListId only picks nothing and is just stored.
            case TARGET_RANGE.GROUP:
            case TARGET_RANGE.GROUP_OMIT_SELF:
                {
                    foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
                    {
                        CCharacter2 chara = mainScene.GetCharacter(info.scene_id);
                        if (chara != null)
                        {
                            UnityCharacter unityChar = chara.unityCharacter;
                            if (unityChar != null)
                            {
                                unityChar.ChangeFlagCombShader((info.group_id == groupId) ? UnityCharacter.FCS.RIM : UnityCharacter.FCS.DEFAULT);
                                unityChar.rimColor = new Color(1, 1, 1, 1);
                            }
                        }

                        if (info.group_id == groupId)
                        {
                            GetFreeSelecter().StartMonsterSelect(groupId, info.group_list_id);
                        }
                    }
                    break;
                }
            // For ALL, every living monster gets the rim and a cursor, however many groups it
            // spans. A range such as NONE matches no case and shows nothing.
            case TARGET_RANGE.ALL:
            case TARGET_RANGE.ALL_OMIT_SELF:
                {
                    foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
                    {
                        CCharacter2 chara = mainScene.GetCharacter(info.scene_id);
                        if (chara != null)
                        {
                            UnityCharacter unityChar = chara.unityCharacter;
                            if (unityChar != null)
                            {
                                unityChar.ChangeFlagCombShader(UnityCharacter.FCS.RIM);
                                unityChar.rimColor = new Color(1, 1, 1, 1);
                            }
                        }

                        GetFreeSelecter().StartMonsterSelect(info.group_id, info.group_list_id);
                    }
                    break;
                }
        }

        // Clears the enemy-selection manager's choice with the NONE and -1 pair while picking is
        // still in progress.
        BattleGUIMenu.Get().EnemySelectMngr.SetSelectMonster( GROUP_ID.NONE, -1 );

        // Stored for EndMonsterSelect, which needs them to place markers when the choice is
        // decided.
        _selectGroupId = groupId;
        _selectGroupListId = groupListId;
        _selectRange = range;
    }

    public void Update()
    {
        dqCScene mainScene = mloop.GetMainScene();

        // The step is scaled by the game's frame timing, so the blink speed follows the game
        // speed.
        float deltaFrame = GameDeltaFrame.TSPEED_ADJUSTRATE_F(0.2f);
        foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
        {
            CCharacter2 chara = mainScene.GetCharacter(info.scene_id);
            if (chara != null)
            {
                UnityCharacter unityChar = chara.unityCharacter;
                if (unityChar != null)
                {
                    // Only monsters that StartMonsterSelect set to the rim shader blink, so this
                    // loop changes nothing outside a selection.
                    if (unityChar.GetNowFlagComShader() == UnityCharacter.FCS.RIM)
                    {
                        Color col = unityChar.rimColor;
                        // Each channel climbs by the step until it reaches 1, then drops to 0.1.
                        // With a step of 0.2 a channel goes 1, 0.1, 0.3, 0.5, 0.7, 0.9, 1.1, 0.1,
                        // which makes the rim pulse.
                        col.r = (col.r < 1f) ? (col.r + deltaFrame) : 0.1f;
                        col.g = (col.g < 1f) ? (col.g + deltaFrame) : 0.1f;
                        col.b = (col.b < 1f) ? (col.b + deltaFrame) : 0.1f;
                        unityChar.rimColor = col;
                    }
                }
            }
        }

    }

    public void EndMonsterSelect(int order, bool decide)
    {
        // Hides every created cursor. The objects stay in the pool for GetFreeSelecter to reuse.
        for (int i = 0; i < monsterSelecter.Length; ++i)
        {
            if (monsterSelecter[i] == null)
                continue;

            monsterSelecter[i].gameObject.SetActive(false);
        }

        if (decide)
        {
            // Must run before ClearSelect below, because it reads the stored selection fields.
            StartDispHistory(order, _selectGroupId, _selectGroupListId, _selectRange);

            // Passes the stored pair unchanged, so for a group or ALL choice the manager gets the
            // group or index that StartMonsterSelect was given.
            BattleGUIMenu.Get().EnemySelectMngr.SetSelectMonster( _selectGroupId, _selectGroupListId );
        }

        dqCScene mainScene = mloop.GetMainScene();

        foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
        {
            CCharacter2 chara = mainScene.GetCharacter(info.scene_id);
            if (chara != null)
            {
                UnityCharacter unityChar = chara.unityCharacter;
                if (unityChar != null)
                {
                    // Every living monster goes back to the default shader whether or not the
                    // choice was decided, which also stops the blinking in Update.
                    unityChar.ChangeFlagCombShader(UnityCharacter.FCS.DEFAULT);
                    unityChar.rimColor = new Color(1, 1, 1, 1);
                }
            }
        }

        ClearSelect();
    }

    private void ClearSelect()
    {
        _selectGroupId = GROUP_ID.NONE;
        _selectGroupListId = -1;
        _selectRange = TARGET_RANGE.NONE;
    }

    public void ClearHistory()
    {
        // Clears the markers for orders 0 through 3.
        for( int i = 0; i < 4; ++i)
        {
            ClearHistory( i);
        }
    }

    public void ClearHistory( int order)
    {
        // Each marker handles EndDisp for the given order itself; null slots have never been
        // created.
        foreach (AttackHistory history in attackHistory)
        {
            if (history == null)
            {
                continue;
            }

            history.EndDisp( order);
        }

    }
    #region selector

    private void DeactiveAllSelecters()
    {
        foreach (BattleMonsterSelecter selecter in monsterSelecter)
        {
            if (selecter == null)
            {
                continue;
            }
            selecter.gameObject.SetActive(false);
        }
    }

    private void LoadSelectCursor()
    {
        if (!_isCallLoadSelectCursor)
        {
            NGUIResource.Instance.Load(SELECT_CURSOR_PREFAB_PATH);
            _isCallLoadSelectCursor = true;
        }
    }

    private bool IsLoadedSelectCursor()
    {
        return NGUIResource.Instance.IsLoaded(SELECT_CURSOR_PREFAB_PATH);
    }

    private void UnloadSelectCursor()
    {
        if (_isCallLoadSelectCursor)
        {
            NGUIResource.Instance.Unload(SELECT_CURSOR_PREFAB_PATH);
            _isCallLoadSelectCursor = false;
        }
    }

    private BattleMonsterSelecter CreateSelectCursor()
    {
        for (int i = 0; i < monsterSelecter.Length; ++i)
        {
            if (monsterSelecter[i] == null)
            {
                // Fills the first empty slot with a new instance parented under this window. When
                // all 16 slots are taken, it asserts and returns null.
                GameObject obj = GUIUtility.CreatePrefabUI(this.gameObject, SELECT_CURSOR_PREFAB_PATH, null, true);
                Debug.Assert(obj != null);
                monsterSelecter[i] = obj.AddComponent<BattleMonsterSelecter>();
                Debug.Assert(monsterSelecter[i] != null);
                return monsterSelecter[i];
            }
        }
        Debug.Assert(false);
        return null;
    }

    private BattleMonsterSelecter GetFreeSelecter()
    {
        BattleMonsterSelecter selecter = null;
        foreach (BattleMonsterSelecter s in monsterSelecter)
        {
            if (s == null)
            {
                continue;
            }
            // Uses activeInHierarchy, so a cursor counts as free whenever it or one of its parents
            // is inactive.
            if ( !s.gameObject.activeInHierarchy )
            {
                selecter = s;
                break;
            }
        }
        if (selecter == null)
        {
            selecter = CreateSelectCursor();
        }
        if (selecter != null)
        {
            // The cursor is activated before it is returned, so the next search skips it.
            selecter.gameObject.SetActive( true );
            return selecter;
        }
        Debug.Assert(false);
        return null;
    }

    #endregion


    #region history

    private void LoadHistoriesPrefab()
    {
        if (!_isCallLoadHistoriesPrefab)
        {
            NGUIResource.Instance.Load(HISTORIES_PREFAB_PATH);
            _isCallLoadHistoriesPrefab = true;
        }
    }
    private bool IsLoadedHistoriesPrefab()
    {
        return NGUIResource.Instance.IsLoaded(HISTORIES_PREFAB_PATH);
    }

    private void UnloadHistoriesPrefab()
    {
        if (_isCallLoadHistoriesPrefab)
        {
            NGUIResource.Instance.Unload(HISTORIES_PREFAB_PATH);
            _isCallLoadHistoriesPrefab = false;
        }
    }

    public void DeactiveAllHistories()
    {
        foreach (AttackHistory history in attackHistory)
        {
            if (history == null)
            {
                continue;
            }

            history.Exit();
        }
    }

    public void SetHistory(int order, GROUP_ID groupId, short groupListId)
    {
        TARGET_RANGE range;
        // Turns the NONE and -1 pair into a range: both unset means ALL, a group with index -1
        // means GROUP, and anything else means ONE.
        if (groupId == GROUP_ID.NONE && groupListId == -1)
        {
            range = TARGET_RANGE.ALL;
        }
        else if(groupId != GROUP_ID.NONE && groupListId == -1)
        {
            range = TARGET_RANGE.GROUP;
        }
        else
        {
            range = TARGET_RANGE.ONE;
        }

        StartDispHistory(order, groupId, groupListId, range);
    }

    /// <summary>
    /// Places one marker per target, using the same target rules as StartMonsterSelect, and tells
    /// each marker to show the given order.
    /// </summary>
    private void StartDispHistory(int order, GROUP_ID groupId, short groupListId, TARGET_RANGE range)
    {
        switch (range)
        {
            case TARGET_RANGE.ONE:
                {
                    GetAttackHistory(groupId, groupListId).StartDisp( order );
                    break;
                }
            case TARGET_RANGE.GROUP:
            case TARGET_RANGE.GROUP_OMIT_SELF:
                {
                    // A group target is expanded against the living monsters at the moment of the
                    // call, so a member that has died gets no marker.
                    foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
                    {
                        if (info.group_id == groupId)
                        {
                            GetAttackHistory(groupId, info.group_list_id).StartDisp( order );
                        }
                    }
                    break;
                }
            case TARGET_RANGE.ALL:
            case TARGET_RANGE.ALL_OMIT_SELF:
                {
                    foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetAliveMonsters())
                    {
                        GetAttackHistory(info.group_id, info.group_list_id).StartDisp( order );
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Creates a marker under attackHistroyRoot in the first empty slot. When all 16 slots are
    /// taken, it asserts and returns null.
    /// </summary>
    private AttackHistory CreateAttackHistory()
    {
        for (int i = 0; i < attackHistory.Length; ++i)
        {
            if (attackHistory[i] == null)
            {
                GameObject obj = GUIUtility.CreatePrefabUI(attackHistroyRoot.gameObject, HISTORIES_PREFAB_PATH, null, true);
                Debug.Assert(obj != null);
                attackHistory[i] = obj.AddComponent<AttackHistory>();
                Debug.Assert(attackHistory[i] != null);
                return attackHistory[i];
            }
        }
        Debug.Assert(false);
        return null;
    }

    private AttackHistory GetAttackHistory(GROUP_ID groupId, short groupListId)
    {
        // Only groups ENEMY_1 through ENEMY_4 with a real index are accepted; the NONE and -1 pair
        // must already have been expanded by StartDispHistory.
        Debug.AssertMsg(GROUP_ID.GROUP_BATTLE_ENEMY_1 <= groupId && groupId <= GROUP_ID.GROUP_BATTLE_ENEMY_4, "invalid groupId: {0}", groupId);
        Debug.AssertMsg(groupListId != -1, "invalid groupListId: {0}", groupListId);
        UIDebug.Log(string.Format("GetAttackHistory: {0} {1}", groupId, groupListId));

        AttackHistory history = null;
        // First pass: an active marker already on this monster is reused. Several orders aimed at
        // one monster therefore share a single marker, and StartDisp adds each order to it.
        foreach (AttackHistory h in attackHistory)
        {
            if (h == null)
            {
                continue;
            }
            if (h.gameObject.activeInHierarchy && h.groupId == groupId && h.groupListId == groupListId)
            {
                history = h;
                break;
            }
        }
        if (history == null)
        {
            // Second pass: an inactive marker is rebound to this monster through Init.
            foreach (AttackHistory h in attackHistory)
            {
                if (h == null)
                {
                    continue;
                }
                if (!h.gameObject.activeInHierarchy)
                {
                    history = h;
                    history.Init(groupId, groupListId);
                    break;
                }
            }
        }
        // Third step: when no marker can be reused, a new one is created and bound.
        if (history == null)
        {
            history = CreateAttackHistory();
            history.Init(groupId, groupListId);
        }
        if (history != null)
        {
            // The marker is activated before it is returned, so the first pass finds it for later
            // orders aimed at the same monster.
            history.gameObject.SetActive(true);
            return history;
        }
        Debug.Assert(false);
        return null;
    }
    #endregion
}
