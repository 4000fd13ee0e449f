// Steps of the battle record's item list: category select, item view and sort.
namespace nsRecordOfBattle
{
	public enum eRecordOfBattleItemListStatus
	{
		None,
		InitCategorySelect,
		UpdateCategorySelect,
		TermCategorySelect,
		InitItemVeiw,
		UpdateItemVeiw,
		TermItemVeiw,
		InitSort,
		UpdateSort,
		TermSort,
		Term,
	}
}
