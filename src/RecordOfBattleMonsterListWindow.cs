// Monster list window of the battle record: its kind buttons (invoked from its prefab: by family, by habitat, all)
// and its list of rows, which the families', habitats' or monsters' page class draws a page at a time; a row tapped
// twice is the one picked.
using System.Collections.Generic;

public class RecordOfBattleMonsterListWindow : RecordOfBattleWindowBase
{
	public int	PressBtn = -1;		// the kind pressed (CtrlRecordOfBattleMonsterList.KIND_*), -1: none
	public int	DecideNo = -1;		// the picked row's number (a family's monster, a habitat), -1: none

	private UIAreaItemPanelRadioButton	area;
	private ListPageData				listPageData;

	public override bool Open()
	{
		if( !IsCreateWindow )
		{
			CreateStart();
			Init();
			area = windowPrefabTag.areaItemPanelList[0];
			area.SetTwiceTapDelegate( TwiceTapRow );
		}
		return base.Open();
	}

	public void PressLineage()	{ PressBtn = CtrlRecordOfBattleMonsterList.KIND_LINEAGE; }
	public void PressHabitat()	{ PressBtn = CtrlRecordOfBattleMonsterList.KIND_HABITAT; }
	public void PressAll()		{ PressBtn = CtrlRecordOfBattleMonsterList.KIND_ALL; }

	private void TwiceTapRow()
	{
		DecideNo = area.listItemsOpt[area.selectBtnIndex];
	}

	public void SetLineageList( List<int> ids )
	{
		RecordOfBattleGetSetLineageListPage setter = new RecordOfBattleGetSetLineageListPage();
		setter.SetItemData( Entries( ids, RecordOfBattleLineageListData.Create, false ) );
		ShowList( setter, setter.GetPersonItemData, RecordOfBattleLineageListData.Create, ids.Count );
	}

	public void SetHabitatList( List<int> areas )
	{
		RecordOfBattleGetSetHabitatListPage setter = new RecordOfBattleGetSetHabitatListPage();
		setter.SetItemData( Entries( areas, RecordOfBattleHabitatListData.Create, false ) );
		ShowList( setter, setter.GetPersonItemData, RecordOfBattleHabitatListData.Create, areas.Count );
	}

	// the shown monsters (mons_dic.SudueMonsterList): a row's number is its place there, its value the monster
	public void SetMonsterList( List<int> ids )
	{
		RecordOfBattleGetSetMonsterListPage setter = new RecordOfBattleGetSetMonsterListPage();
		setter.SetItemData( Entries( ids, RecordOfBattleMonsterListData.Create, true ) );
		ShowList( setter, setter.GetPersonItemData, RecordOfBattleMonsterListData.Create, ids.Count );
	}

	// an entry a number (its value; its row number too, or the place when by_place)
	private static T[] Entries<T>( List<int> nos, System.Func<T> create, bool by_place ) where T : ListDataOne
	{
		T[] buf = new T[nos.Count];
		for( int i = 0; i < buf.Length; i++ )
		{
			buf[i] = create();
			buf[i].item_no	= by_place ? i : nos[i];
			buf[i].optValue	= nos[i];
		}
		return buf;
	}

	// the entries into pages of the list's rows, the first page drawn
	private void ShowList( AbstractGetSetListPage setter, AbstractGetSetListPage.GetSourceData getDat, ListPageOne.CreateNewData create, int num )
	{
		int rows = area.listItems.Length;
		listPageData = ListPageData.Create( System.Math.Max( 1, ( num + rows - 1 ) / rows ), rows, create );
		setter.SetListPageData( listPageData, getDat, num );
		setter.SetUIAreaItemPanelFromListPageData( area, listPageData, 0 );
		DecideNo = -1;
	}
}
