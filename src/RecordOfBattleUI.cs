// Root of the battle record screen: remembers where the screen goes when it closes.
using UnityEngine;

public class RecordOfBattleUI : MonoBehaviour
{
	private static nsRecordOfBattle.RecordOfBattleUIExit uiExit = nsRecordOfBattle.RecordOfBattleUIExit.Field;

	public static void SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit exit)
	{
		uiExit = exit;
	}
}
