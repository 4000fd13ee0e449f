// 図鑑戦利品一覧のカーソル記録
public class RecordOfBattleItemListCursorRecordData : CursorSortRecordData
{
    /// <summary>
    /// Adds nothing of its own; the cursor and sort record is inherited from CursorSortRecordData.
    /// </summary>
    public RecordOfBattleItemListCursorRecordData() : base()
    {
    }
}
