/*
 * Fills a memo window for one of three monsters. Init picks a sprite name and a message ID base
 * from memoNo, writes six consecutive messages into the window's value labels, sets and resizes
 * the monster sprite, and wires the screen button to call PressMorryMemoWindow on the MorryMemo
 * state flow.
 */
using UnityEngine;


/// <summary>
///	モーリーメモウィンドウクラス
/// </summary>
[ExecuteInEditMode]
public class MorryMemoWindow : GUIDelayWindow
{
    private const int MsgOffsetBase = 64000;
    /// <summary>
    /// Each memo owns six consecutive message IDs, its base plus the Idx constants 0 to 5; for
    /// example, memo 2's race text is 64206 + 2 = 64208.
    /// </summary>
    private const int Memo1Base = 64200;
    private const int Memo2Base = 64206;
    private const int Memo3Base = 64212;
    private const int IdxNickName = 0;
    private const int IdxName = 1;
    private const int IdxRace = 2;
    private const int IdxBattleType = 3;
    private const int IdxInfo = 4;
    private const int IdxExplanation = 5;

	// Label情報の並び順で列挙を作る----------
	//下部にウィンドウ内項目とは、一部違う項目が列挙してあります。
	private enum ListIndex
	{
		/// <summary>
		/// Only LabelNicname and the ...Name entries receive text in Init; the other labels are
		/// left as they are. The trailing members all equal 0 because each indexes its own list
		/// (tweens, button invokes, child prefabs), not textList.
		/// </summary>
		LabelNicname =0,
		LabelName,
		LabelMonsterName,
		LabelRace,
		LabelRaceName,
		LabelBattleType,
		LabelBattleTypeName,
		LabelInfo,
		LabelInfoName,
		LabelExplanation,
		LabelExplanationName,

		// Tween情報の並び順に列挙を作る
		MoveTween = 0,
		// BoxCollider情報の並び順でに列挙を作る
		InvokeBtnScreen = 0,
		// ChildSprit情報の並び順に列挙を作る
		ChildMonster = 0,
	}

	// ChildPrefab情報の並びに列挙を作る
	private enum ChildMonsterIndex
	{
		SpriteMonster = 0,
	}

	/// <summary>
	///	初期化
	/// </summary>
	public void Init(int memoNo)
	{
        // These initial values are also what any memoNo other than 0 to 2 keeps, so out-of-range
        // numbers show the slime memo.
        string monsterName = "_memo_slime";
        int nameOffset = Memo1Base;
        
        switch (memoNo)
        {
            case 0:
                monsterName = "_memo_slime";
                nameOffset = Memo1Base;
                break;
            case 1:
                monsterName = "_memo_samayouyoroi";
                nameOffset = Memo2Base;
                break;
            case 2:
                monsterName = "_memo_puchiarnon";
                nameOffset = Memo3Base;
                break;
        }

		// 文字------
		UILabel[]			labelList = windowPrefabTag.textList;

        SetLabelText(labelList[(int)ListIndex.LabelNicname], nameOffset + IdxNickName);
        SetLabelText(labelList[(int)ListIndex.LabelMonsterName], nameOffset + IdxName);
        SetLabelText(labelList[(int)ListIndex.LabelRaceName], nameOffset + IdxRace);
        SetLabelText(labelList[(int)ListIndex.LabelBattleTypeName], nameOffset + IdxBattleType);
        SetLabelText(labelList[(int)ListIndex.LabelInfoName], nameOffset + IdxInfo);
        SetLabelText(labelList[(int)ListIndex.LabelExplanationName], nameOffset + IdxExplanation );

		// モンスター画像--------------
		PrefabChildTag			prefabChildTag = windowPrefabTag.prefabChildList[(int)ListIndex.ChildMonster];
		UISprite				spriteMonster = prefabChildTag.spriteList[(int)ChildMonsterIndex.SpriteMonster];
		spriteMonster.spriteName = monsterName;
		spriteMonster.MakePixelPerfect();	//スプライトサイズに合わせる

		// ウィンドウボタン-----------
		UIButtonInvoke	invoke = windowPrefabTag.setInvokeList[(int)ListIndex.InvokeBtnScreen];
        UIButtonInvoke.SetInvokeParameter(invoke, StateFlowBaseTemplate<MorryMemo, MorryMemoStatus>.Get(), "PressMorryMemoWindow", 0f);
	}
}
