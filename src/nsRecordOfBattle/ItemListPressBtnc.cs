// Button pressed on the battle record's item list: 0 to 7 are the item categories.
namespace nsRecordOfBattle
{
	public enum ItemListPressBtnc
	{
		None = -1,
		Sort = 8,
	}
}
