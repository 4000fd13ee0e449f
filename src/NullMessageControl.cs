// A message control that shows nothing: the pages are kept and count as drawn at once, for a
// CMessage made without any output.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drawing calls do nothing, and size and width queries return zero; only the page list, NowPage
/// and Reset have any effect.
/// </summary>
public class NullMessageControl : IMessageControl
{
	private List<string> mPages = new List<string>();

	public int NowPage { get; set; }
	public int DrawCount { get; set; }
	public CMessage Owner { get; set; }

	public bool IsOpened() { return false; }

	public void Close() { }

	public void Reset()
	{
		// Clears the pages and both counters; Owner is kept.
		mPages.Clear();
		NowPage = 0;
		DrawCount = 0;
	}

	public void SetDrawType(MessageControlDefs.DrawType type) { }

	public void SetPos(Vector3 pos) { }

	public void SetScale(Vector3 scale) { }

	public Vector3 GetSize()
	{
		return Vector3.zero;
	}

	public void SetLabelPosOfs(Vector2 ofs) { }

	public void SetDispFrame(bool disp) { }

	public bool IsDispFrame()
	{
		return false;
	}

	public float GetTextWidth(string text)
	{
		return 0.0f;
	}

	public bool AddPage(string msg)
	{
		mPages.Add(msg);
		return true;
	}

	public void GoNextPage()
	{
		// NowPage can reach mPages.Count, one past the last page, but not beyond: with 2 pages it
		// goes 0, 1, 2 and then stays at 2.
		if (NowPage < mPages.Count) {
			NowPage++;
		}
	}

	public int GetPageNum()
	{
		return mPages.Count;
	}

	public bool IsDrawFinished()
	{
		// Nothing is animated, so a page counts as fully drawn at once.
		return true;
	}

	public string GetText()
	{
		// Past the last page, or with no pages, the text is an empty string.
		return NowPage < mPages.Count ? mPages[NowPage] : string.Empty;
	}

	public bool UseReplaceTag()
	{
		return true;
	}

	public bool UseBranchTag()
	{
		return true;
	}

	public bool HasNameTab()
	{
		return false;
	}

	public void SetCenteringLabel(bool sw) { }

	public bool IsCenteringLabel()
	{
		return false;
	}
}
