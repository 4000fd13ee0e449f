/// <summary>
/// Sets canTouchEmptyToolItem to false before each base radio-button fill, so empty slots in this
/// ability list cannot be touched.
/// </summary>
public class AbilityNoTouchEmptyListPage : AbilityListPage
{
	public AbilityNoTouchEmptyListPage()
	{
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		this.canTouchEmptyToolItem = false;
		return base.SetUIRadioButtonFromListDataOne(setArea, listItemTag, dat, dataIndex);
	}
}
