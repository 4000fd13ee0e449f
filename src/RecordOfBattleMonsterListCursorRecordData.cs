// 図鑑モンスター一覧のカーソル記録
public class RecordOfBattleMonsterListCursorRecordData : CursorSortRecordData
{
    /// <summary>
    /// Adds nothing of its own; it relies entirely on the CursorSortRecordData base.
    /// </summary>
    public RecordOfBattleMonsterListCursorRecordData() : base()
    {
    }
}
