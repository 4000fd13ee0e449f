// What the battle record screen does next when one of its parts ends.
namespace nsRecordOfBattle
{
	public enum eRecordOfBattleUIStatus
	{
		None,
		Close,
		InitTop,
	}
}
