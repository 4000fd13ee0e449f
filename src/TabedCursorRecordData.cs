/// <summary>
/// Extends the cursor record with a tab index that holds INVALID_TAB (-1) until it is set. Set and
/// SetTab mark the record as set, while Reset and ResetTab return the tab to INVALID_TAB.
/// </summary>
public class TabedCursorRecordData : CursorRecordData
{
	public const int INVALID_TAB = -1;
	public const int DEFAULT_TAB = 0;

	protected int tabIndex = INVALID_TAB;

	public TabedCursorRecordData() : base()
	{
	}

	public override void Reset()
	{
		base.Reset();
		tabIndex = INVALID_TAB;
	}

	public virtual void ResetTab()
	{
		tabIndex = INVALID_TAB;
	}

	public virtual void Set(int tabIdx, int pageIdx, int cursorIdx)
	{
		isSet = true;
		tabIndex = tabIdx;
		pageIndex = pageIdx;
		cursorIndex = cursorIdx;
	}
	public virtual void SetTab(int value)
	{
		isSet = true;
		tabIndex = value;
	}

	public int GetTab()
	{
		return tabIndex;
	}


}
