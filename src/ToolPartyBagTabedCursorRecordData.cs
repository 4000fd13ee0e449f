// Cursor record of the party bag: tab, page and cursor, and how the tab was last changed (page turn past the end, sort).
public class ToolPartyBagTabedCursorRecordData : TabedCursorRecordData
{
	public enum TabSetStyle
	{
		None,
		PageBack,
		PageNext,
		FollowLastSelectItem,
	}

	public TabSetStyle changeTab = TabSetStyle.None;

	public ToolPartyBagTabedCursorRecordData() : base()
	{
	}
}
