// Open/close by tween of a battle record window, with its moving state, and the text of its tags.
using UnityEngine;

public class RecordOfBattleWindowUtility
{
	private bool openFlg = false;
	private bool moveFlg = false;

	public GUIDelayWindow Window { get; set; }

	public bool IsMove
	{
		get { return moveFlg; }
	}

	public bool IsOpen
	{
		get { return openFlg; }
	}

	// 開く(move_no:再生するTween)
	public bool Open(int move_no)
	{
		if (openFlg) {
			return false;
		}
		Play(true, move_no);
		openFlg = true;
		return true;
	}

	public bool Close(int move_no)
	{
		if (!openFlg) {
			return false;
		}
		Play(false, move_no);
		openFlg = false;
		return true;
	}

	private void Play(bool sw, int move_no)
	{
		moveFlg = true;
		Window.SetPrefabTagTweenWhinished(move_no, Window.gameObject, "MoveFinishCallback");
		Window.windowPrefabTag.tweenList[move_no].Play(sw);
	}

	public void MoveFinishCallback()
	{
		moveFlg = false;
	}

	public void Destroy()
	{
		Window.TweenFinished();
	}

	// メッセージのタグを文字に置き換える
	public string ParseTag(string str)
	{
		return TextReplacer.ReplaceGaiji(str);
	}
}
