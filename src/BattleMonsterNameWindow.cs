/*
 * Fills and places one name plate per enemy group that still has a living member.
 * SetWindowMonsterName stores the group count in groupNum, hides every plate, writes each plate's
 * text and widens its frame, then positions the plates. GetChildTag uses groupNum to pick the
 * prefab child for each slot, so groupNum must be set before GetPosition, GetScale or
 * UpdatePosition run. Slots are numbered by walking from ENEMY_0 and skipping wiped-out groups,
 * and every method walks in that same order so slot numbers match.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BattleMonsterNameWindow : GUIDelayWindow
{
    /// <summary>
    /// Number of enemy groups scanned, taken as consecutive GROUP_ID values starting at ENEMY_0.
    /// </summary>
    const int MonsterWindowGroup = 4;
    /// <summary>
    /// Local y for a raised plate; LOWER_Y sits 56 units below it, so neighbouring plates can
    /// alternate between the two rows.
    /// </summary>
    const float UPPER_Y = 400f;
    const float LOWER_Y = 344f;

    //=====================================================================
    int groupNum;

    //=====================================================================
    public BattleMonsterNameWindow()
    {
    }

    /// <summary>
    /// Returns the world position of the plate showing groupId, found by counting living groups
    /// before it to get its slot; returns Vector3.zero when the group is wiped out or is not among
    /// the four scanned.
    /// </summary>
    public Vector3 GetPosition(GROUP_ID groupId)
    {
        int num = 0;
        for (int i = 0; i < MonsterWindowGroup; i++)
        {
            GROUP_ID id = (GROUP_ID)((int)GROUP_ID.ENEMY_0 + i);
            if (dq_battle.btlChrMan.IsAllDeadInGroup(id))
            {
                // なにもしない
            }
            else
            {
                if (id == groupId)
                {
                    PrefabChildTag tempChild = GetChildTag(num);
                    return tempChild.transform.position;
                }
                num++;
            }
        }

        return Vector3.zero;
    }
    /// <summary>
    /// Same slot search as GetPosition, but returns the plate's own localScale (not its frame
    /// sprite's), or Vector3.one when no plate shows the group.
    /// </summary>
    public Vector3 GetScale(GROUP_ID groupId)
    {
        int num = 0;
        for (int i = 0; i < MonsterWindowGroup; i++)
        {
            GROUP_ID id = (GROUP_ID)((int)GROUP_ID.ENEMY_0 + i);
            if (dq_battle.btlChrMan.IsAllDeadInGroup(id))
            {
                // なにもしない
            }
            else
            {
                if (id == groupId)
                {
                    PrefabChildTag tempChild = GetChildTag(num);
                    return tempChild.transform.localScale;
                }
                num++;
            }
        }

        return Vector3.one;
    }

    /// <summary>
    /// Starts with every plate hidden until SetWindowMonsterName turns on the ones in use.
    /// </summary>
    protected override void PostCreate()
    {
        foreach (PrefabChildTag tag in windowPrefabTag.prefabChildList)
        {
            tag.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a slot number to a prefab child for the current layout; for example, with groupNum 3,
    /// slot 1 gives NameWindowCenter, list entry 0. It returns null when groupNum is 0 or the slot
    /// has no case.
    /// </summary>
    PrefabChildTag GetChildTag(int groupNo)
    {
        PrefabChildListIndex prefabListIdx = PrefabChildListIndex.Invalid;

        Debug.AssertMsg(groupNo < groupNum, "invalid groupNo: {0}", groupNo);

        switch (groupNum)
        {
            case 0:
                prefabListIdx = PrefabChildListIndex.Invalid;
                break;
            case 1:
                prefabListIdx = PrefabChildListIndex.NameWindowCenter;
                break;
            case 2:
                switch (groupNo)
                {
                    case 0:
                        prefabListIdx = PrefabChildListIndex.NameWindowLeft;
                        break;
                    case 1:
                        prefabListIdx = PrefabChildListIndex.NameWindowRight;
                        break;
                }
                break;
            case 3:
                switch (groupNo)
                {
                    case 0:
                        prefabListIdx = PrefabChildListIndex.NameWindowLeft;
                        break;
                    case 1:
                        prefabListIdx = PrefabChildListIndex.NameWindowCenter;
                        break;
                    case 2:
                        prefabListIdx = PrefabChildListIndex.NameWindowRight;
                        break;
                }
                break;
            case 4:
                switch (groupNo)
                {
                    case 0:
                        prefabListIdx = PrefabChildListIndex.NameWindow41;
                        break;
                    case 1:
                        prefabListIdx = PrefabChildListIndex.NameWindow42;
                        break;
                    case 2:
                        prefabListIdx = PrefabChildListIndex.NameWindow43;
                        break;
                    case 3:
                        prefabListIdx = PrefabChildListIndex.NameWindow44;
                        break;
                }
                break;
            default:
                Debug.AssertMsg(false, "invalid groupNum: {0}", groupNum);
                break;
        }

        if (prefabListIdx == PrefabChildListIndex.Invalid)
        {
            return null;
        }
        return windowPrefabTag.prefabChildList[(int)prefabListIdx];
    }

    void SetNameWindowActive(int groupNo, bool active)
    {
        PrefabChildTag tempChild = GetChildTag(groupNo);
        if (tempChild == null)
        {
            return;
        }
        tempChild.gameObject.SetActive(active);
    }
    public void SetWindowMonsterName()
    {
        // Must come first, since GetChildTag, called by both steps below, reads this count.
        groupNum = dq_battle.btlChrMan.GetEnemyGroup();

        // 一旦、全部消す
        foreach (PrefabChildTag tag in windowPrefabTag.prefabChildList)
        {
            tag.gameObject.SetActive(false);
        }

        // Text and frame widths are set before positioning, because UpdatePosition reads each
        // frame's x scale to keep the plate on screen.
        SetMonsterName();

        UpdatePosition();
    }

    void SetMonsterName()
    {
        // グループの数分、モンスター名ウインドウを開いていく
        int num = 0;
        // A group with no chara info found is skipped without taking a slot number.
        for (int i = 0; i < MonsterWindowGroup; i++)
        {
            GROUP_ID id = (GROUP_ID)((int)GROUP_ID.ENEMY_0 + i);
            if (dq_battle.btlChrMan.IsAllDeadInGroup(id))
            {
                // なにもしない
            }
            else
            {
                int liveNum;
                string monsterName = GetMonsterGroupDispName(id, out liveNum);
                if (monsterName == null)
                {
                    // なにもしない
                    continue;
                }

                // オープン
                PrefabChildTag tempChild = GetChildTag(num);
                // PrefabTagIndex.TextLabel and ListIndex.ChildCenter are both 0, so this takes the
                // first label and the first sprite of the plate.
                UILabel lbl = tempChild.textList[(int)PrefabTagIndex.TextLabel];
                UISprite spr = tempChild.spriteList[(int)ListIndex.ChildCenter];
                tempChild.gameObject.SetActive(true);

                // 文字設定
                SetTagString(lbl, num, monsterName, false);
                // Each slot uses its own label id, offset from BATTLE_LABEL_MONSTER by the slot
                // number.
                SetLabelText(lbl, (int)MessageHeader.BATTLE_LABEL_MONSTER+ num);

                num++;

                // The frame's x scale is set to the measured width of the text plus one full-width
                // space, so the frame grows or shrinks with the name and count.
                float width = TextUtility.GetTextWidth(lbl, lbl.text + "\u3000"); // 全角スペース連結
                Vector3 scale = spr.transform.localScale;
                spr.transform.localScale = new Vector3(width, scale.y, scale.z);
            }
        }
    }

    void UpdatePosition()
    {
        // 縮小座標を後で調整
        int num = 0;
        // Positions, frame scales and plates are gathered per slot first, so the row choice below
        // can compare all plates before any are moved.
        Vector3[] pos = new Vector3[MonsterWindowGroup];
        Vector3[] scl = new Vector3[MonsterWindowGroup];
        PrefabChildTag[] tempChild = new PrefabChildTag[MonsterWindowGroup];
        for (int i = 0; i < MonsterWindowGroup; i++)
        {
            GROUP_ID id = (GROUP_ID)((int)GROUP_ID.ENEMY_0 + i);
            if (dq_battle.btlChrMan.IsAllDeadInGroup(id))
            {
                // なにもしない
                continue;
            }

            // 準備
            tempChild[num] = GetChildTag(num);
            // Starts from the current local position, so z, and y when no rule changes it, are
            // kept.
            pos[num] = tempChild[num].transform.localPosition;
            scl[num] = tempChild[num].spriteList[(int)ListIndex.ChildCenter].transform.localScale;

            Rect rect = BattleGUIMain.GetMonsterScreenRectForGUI(id, -1, TARGET_RANGE.GROUP);
            // The screen rect is passed through AdjustPos before its centre is used as the plate's
            // x.
            TouchInputEventBase.AdjustPos(ref rect, false); // はみ出ている可能性もあるので

            // X座標調整
            pos[num].x = rect.center.x;
            // Keeps the frame inside x -320 to 320. For example, a centre of 300 with a frame
            // width of 100 reaches 350, so x becomes 270; a centre of -300 becomes -270.
            if (pos[num].x - scl[num].x / 2f < -320f)
            {
                pos[num].x = -320f + scl[num].x / 2f;
            }
            else if (pos[num].x + scl[num].x / 2f >= 320f)
            {
                pos[num].x = 320f - scl[num].x / 2f;
            }

            num++;
        }

        // Y座標調整
        if (groupNum == 1 || groupNum == 2)
        {
            // ワンパーティ、2パーティは上固定
            for (int i = 0; i < num; i++)
            {
                pos[i].y = UPPER_Y;
            }
        }
        else
        {
            // 上下を動的に変更
            XPosIndexPair[] tempPair = new XPosIndexPair[num];
            // Each x is paired with its slot so the row can be written back to the right plate
            // after sorting.
            for (int i = 0; i < num; i++)
            {
                tempPair[i].xPos = pos[i].x;
                tempPair[i].index = i;
            }

            // ソートした上で偶数番は上
            Array.Sort(tempPair, (XPosIndexPair a, XPosIndexPair b) => { return (int)(a.xPos - b.xPos); });
            for (int i = 0; i < num; i++)
            {
                // Plates are ranked by x from left to right; even ranks go low and odd ranks go
                // high. For example, x values 100, -200 and 50 in slots 0, 1 and 2 sort to slots
                // 1, 2, 0, giving low, high, low.
                pos[tempPair[i].index].y = (i % 2 == 0) ? LOWER_Y : UPPER_Y;
            }
        }
        // 特定条件の場合は上下逆に
        if (groupNum == 2 && (pos[0].x + scl[0].x / 2f >= pos[1].x - scl[1].x / 2f))
        {
            // ２パーティ、かつ左のモンスター窓の右端と右のモンスター窓の左端が接触している
            pos[0].y = LOWER_Y;
        }

        // 最後に代入
        num = 0;
        // Walks the groups in the same skipping order as above so each stored position goes back
        // to the plate it was read from.
        for (int i = 0; i < MonsterWindowGroup; i++)
        {
            GROUP_ID id = (GROUP_ID)((int)GROUP_ID.ENEMY_0 + i);
            if (dq_battle.btlChrMan.IsAllDeadInGroup(id))
            {
                // なにもしない
                continue;
            }

            tempChild[num].transform.localPosition = pos[num];
            num++;
        }
    }

    /// <summary>
    /// Takes its name from the first non-null chara info in the group's positions. When none is
    /// found, it returns null with liveNum 0, and SetMonsterName skips the group.
    /// </summary>
    static string GetMonsterGroupDispName(GROUP_ID groupId, out int liveNum)
    {
        BTL_CHARA_INFO chaInfo = null;
        for (int i = 0; i < (int)BTL_POS.MAX_BTL_POS; ++i)
        {
            chaInfo = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, i);
            if (chaInfo != null)
            {
                break;
            }
        }
        if (chaInfo == null)
        {
            liveNum = 0;
            return null;
        }

        // ここでメッセージ表示用の名前を渡す
        string name = string.Empty;
        btl_mess.GetBtlCharaName(chaInfo.unit_id, out name, chaInfo.IsSide());

        eDQ_LANG_CODE langCode = lang_func.GetLanguageCode();
        if (langCode == eDQ_LANG_CODE.LANG_USA)
        {
            // Applied to the name only when the language code is LANG_USA.
            message.CapSyori(ref name);
        }

        int tempLiveNum = dq_battle.btlChrMan.GetAliveNumInGroup(groupId);
        liveNum = tempLiveNum;
        // The live count's string is added after the name, so the plate shows both in one label.
        name += BattleUtility.GetMonsterNumString(tempLiveNum);

        return name;
    }

    //=====================================================================
    // 列挙
    enum PrefabChildListIndex
    {
        NameWindowCenter = 0,
        NameWindowLeft,
        NameWindowRight,
        NameWindow41,
        NameWindow42,
        NameWindow43,
        NameWindow44,
        NameWindow41Left,
        NameWindow44Right,

        Invalid = -1,
    }
    enum ListIndex
    {
        MoveTween = 0,
        ChildCenter = 0,
        ChildLeft,
        ChildRight,
    }
    enum PrefabTagIndex
    {
        GroupParentObj = 0,
        TextLabel = 0,
        FrameSpr = 0,
    }

    /// <summary>
    /// Carries a plate's x together with its slot index through the sort in UpdatePosition.
    /// </summary>
    struct XPosIndexPair
    {
        public float xPos;
        public int index;
    }
}
