
/// <summary>
/// Adds a cursor placement style to the cursor record; Reset restores it to None alongside the base
/// reset.
/// </summary>
public class CursorSortRecordData : CursorRecordData
{
	public enum SetStyle
	{
		None,
		FollowLastSelectItem
	}

	private CursorSortRecordData.SetStyle style;

	public CursorSortRecordData.SetStyle Style
	{
		get
		{
			return this.style;
		}
		set
		{
			this.style = value;
		}
	}

	public override void Reset()
	{
		base.Reset();
		this.Style = CursorSortRecordData.SetStyle.None;
	}
}
