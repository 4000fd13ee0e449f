// What a message's output does for CMessage: a message window, a selector, a label or nothing;
// pages of text, how they are drawn, and where.
using UnityEngine;

public interface IMessageControl
{
	int NowPage { get; set; }				// 現在のページ番号
	int DrawCount { get; set; }				// 文字表示数
	CMessage Owner { get; set; }

	bool IsOpened();
	void Close();
	void Reset();
	void SetDrawType(MessageControlDefs.DrawType type);
	void SetPos(Vector3 pos);
	void SetScale(Vector3 scale);
	Vector3 GetSize();
	void SetLabelPosOfs(Vector2 ofs);
	void SetDispFrame(bool disp);
	bool IsDispFrame();
	float GetTextWidth(string text);
	bool AddPage(string msg);				// 追加された場合は true
	void GoNextPage();
	int GetPageNum();
	bool IsDrawFinished();
	string GetText();
	bool UseReplaceTag();
	bool UseBranchTag();
	bool HasNameTab();
	void SetCenteringLabel(bool sw);
	bool IsCenteringLabel();
}
