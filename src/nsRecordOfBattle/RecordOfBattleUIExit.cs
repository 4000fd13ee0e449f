// Where the battle record screen goes when it closes.
namespace nsRecordOfBattle
{
	public enum RecordOfBattleUIExit
	{
		Field,
	}
}
