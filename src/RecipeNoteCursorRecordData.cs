/// <summary>
///  レシピノートのカーソル記録.
/// </summary>
public class RecipeNoteCursorRecordData : CursorSortRecordData
{
	/// <summary>
	/// Adds nothing of its own; all cursor and sort state comes from CursorSortRecordData.
	/// </summary>
	public RecipeNoteCursorRecordData() : base()
	{
		
	}
}
