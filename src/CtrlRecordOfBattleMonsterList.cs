// Monster list of the battle record: a kind picked on its window (by family, by habitat, all), then the families or
// habitats to pick from, then the monsters of the one picked, named once slain; back goes a step back (from the kinds
// to the record's top), close closes the record.
// The table turns a console-era habitat area number into the touch version's habitat message order.
using System.Collections.Generic;

public class CtrlRecordOfBattleMonsterList
{
	public const int	KIND_LINEAGE	= 0;	// 系統
	public const int	KIND_HABITAT	= 1;	// 生息地
	public const int	KIND_ALL		= 2;	// 全て
	private const int	LINEAGE_NUM		= 14;

	// 生息地：PS2のエリア番号 → タッチ版のメッセージ並び (0-15 町と城、16-17 洞窟、18 城、19- 洞窟、並びは同じ)
	public static readonly int[] habitat_msg_ps2_to_touch_conv_tbl = new int[] {
		0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,
		16, 17, 18, 19, 20, 21, 22, 23,
	};

	private enum Status
	{
		KindSelect,
		GroupSelect,
		MonsterView,
	}

	private RecordOfBattleMonsterListWindow	pMonsterListWindow;
	private FieldBackCloseButtonWindow		pBackCloseBtn;
	private Status							status;
	private int								kind;
	private List<int>						groups;		// the families' first monsters or the habitats shown

	public CtrlRecordOfBattleMonsterList( RecordOfBattleMonsterListWindow monsterListWindow, FieldBackCloseButtonWindow backCloseBtn )
	{
		pMonsterListWindow	= monsterListWindow;
		pBackCloseBtn		= backCloseBtn;
	}

	public void InitCommand()
	{
		pMonsterListWindow.Open();
		pMonsterListWindow.SetMonsterList( new List<int>() );
		pBackCloseBtn.MoveWindow( true );
		pMonsterListWindow.PressBtn	= -1;
		status = Status.KindSelect;
	}

	public nsRecordOfBattle.eRecordOfBattleUIStatus UpdateCommand()
	{
		FieldRecordOfBattle flow = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
		if( flow.PressBtn == PressCommonButton.Close )
		{
			RecordOfBattleUI.SetRecordOfBattleUIExit( nsRecordOfBattle.RecordOfBattleUIExit.Field );
			return nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
		}
		bool back = ( flow.PressBtn == PressCommonButton.Back );
		flow.PressBtn = PressCommonButton.None;

		switch( status )
		{
		case Status.KindSelect:
			if( back )
			{
				pMonsterListWindow.Close();
				return nsRecordOfBattle.eRecordOfBattleUIStatus.InitTop;
			}
			kind = pMonsterListWindow.PressBtn;
			pMonsterListWindow.PressBtn = -1;
			if( kind == KIND_ALL )
			{
				ShowMonsters( mons_dic.GetDicMonsterList() );
			}
			else if( kind == KIND_LINEAGE || kind == KIND_HABITAT )
			{
				ShowGroups();
			}
			break;
		case Status.GroupSelect:
			if( back )
			{
				pMonsterListWindow.SetMonsterList( new List<int>() );
				status = Status.KindSelect;
			}
			else if( pMonsterListWindow.DecideNo >= 0 )
			{
				ShowMonsters( ( kind == KIND_LINEAGE ) ? OfLineage( mons_dic.GetMonsterType( pMonsterListWindow.DecideNo ) ) : OfHabitat( pMonsterListWindow.DecideNo ) );
			}
			break;
		case Status.MonsterView:
			if( back && kind == KIND_ALL )
			{
				pMonsterListWindow.SetMonsterList( new List<int>() );
				status = Status.KindSelect;
			}
			else if( back )
			{
				ShowGroups();
			}
			break;
		}
		return nsRecordOfBattle.eRecordOfBattleUIStatus.None;
	}

	// the families (a monster of each, as the lineage page takes them) or the habitats where monsters live
	private void ShowGroups()
	{
		groups = new List<int>();
		if( kind == KIND_LINEAGE )
		{
			for( int type = 0; type < LINEAGE_NUM; type++ )
			{
				List<int> ids = OfLineage( type );
				if( ids.Count > 0 ) groups.Add( ids[0] );
			}
			pMonsterListWindow.SetLineageList( groups );
		}
		else
		{
			for( int area = 0; area < habitat_msg_ps2_to_touch_conv_tbl.Length; area++ )
			{
				if( OfHabitat( area ).Count > 0 ) groups.Add( area );
			}
			pMonsterListWindow.SetHabitatList( groups );
		}
		status = Status.GroupSelect;
	}

	private void ShowMonsters( List<int> ids )
	{
		mons_dic.SetDispList( ids );
		pMonsterListWindow.SetMonsterList( ids );
		status = Status.MonsterView;
	}

	private List<int> OfLineage( int type )
	{
		return mons_dic.GetDicMonsterList().FindAll( id => mons_dic.GetMonsterType( id ) == type );
	}

	private List<int> OfHabitat( int area )
	{
		short[] list = new short[CSaveBattleData.MONSTER_DATA_MAX];
		int num = mons_dic.MonsterHabitat.GetHabitatByArea( area, ref list, list.Length );
		List<int> ids = new List<int>();
		for( int i = 0; i < num; i++ )
		{
			if( list[i] >= 0 && mons_dic_data.GetMonsterZukanInfo( list[i] ) != null ) ids.Add( list[i] );
		}
		return ids;
	}
}
