// Monster list of the battle record: the table that turns a console-era habitat area number into
// the touch version's habitat message order.
public static class CtrlRecordOfBattleMonsterList
{
	// 生息地：PS2のエリア番号 → タッチ版のメッセージ並び (0-15 町と城、16-17 洞窟、18 城、19- 洞窟、並びは同じ)
	public static readonly int[] habitat_msg_ps2_to_touch_conv_tbl = new int[] {
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,
		16, 17, 18, 19, 20, 21, 22, 23,
	};
}
