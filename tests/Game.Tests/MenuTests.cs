// Tests of the field menu part: bag sort, equipping, giving items, the battle record's item list and the menu's event record.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class MenuTests
{
	// items of StreamingAssets/item/itemlist.bin: 1, 2 tools (type 6), 4, 7 weapons (type 1), 6 armour (type 2)
	static CUserData NewParty()
	{
		dq_main.SaveData = new CDqSaveData();
		return dq_main.SaveData.UserData;
	}

	static short[] BagNos(CPartyItemData pd, int n)
	{
		short[] nos = new short[n];
		for (int i = 0; i < n; i++) nos[i] = pd.hukuro[i].item_no;
		return nos;
	}

	// job: sort the bag (FieldTool sort command -> HUKURO_SEIRI_EXE)
	[Fact]
	public void BagSort_ByCategoryOrdersByItemTypeAndPacksTheGaps()
	{
		CPartyItemData pd = NewParty().PartyItemData;
		pd.GetItemHukuro(1, 3);
		pd.GetItemHukuro(6, 1);
		pd.GetItemHukuro(7, 2);
		pd.GetItemHukuro(2, 5);
		pd.GetItemHukuro(4, 1);
		pd.DeleteItem(CPartyItemData.HUKURO_WHO, 6, 1);	// leaves a hole

		int num = ItemUtility.HUKURO_SEIRI_EXE((int)HUKURO_SEIRI.HUKURO_SEIRI_CATEGORY);

		Assert.Equal(4, num);
		Assert.Equal(new short[] { 4, 7, 1, 2, 0 }, BagNos(pd, 5));
		Assert.Equal(2, pd.hukuro[1].num);	// counts move with their items
		Assert.Equal(5, pd.hukuro[3].num);
	}

	[Fact]
	public void BagSort_ByNameFallsBackToItemNumberForEqualNamesAndEmptyBagGivesZero()
	{
		CPartyItemData pd = NewParty().PartyItemData;
		Assert.Equal(0, ItemUtility.HUKURO_SEIRI_EXE((int)HUKURO_SEIRI.HUKURO_SEIRI_NAME));
		pd.GetItemHukuro(7, 1);
		pd.GetItemHukuro(2, 1);
		pd.GetItemHukuro(4, 1);
		Assert.Equal(3, ItemUtility.HUKURO_SEIRI_EXE((int)HUKURO_SEIRI.HUKURO_SEIRI_NAME));
		Assert.Equal(new short[] { 2, 4, 7, 0 }, BagNos(pd, 4));
	}

	// equipping's rules (the strategy equip screen's job: MenuJobsTests.EquipScreen_ListsTheMembersWeaponsAndEquipsAndRemovesThePicked)
	[Fact]
	public void Equip_RefusesToolsAndEmptySlotsAndKeepsMarksWhenItemsAreTaken()
	{
		CPartyItemData pd = NewParty().PartyItemData;
		pd.GetItem(1, 1);
		pd.GetItem(1, 6);
		Assert.Equal(0, pd.EquipItem(1, 0));	// a tool
		Assert.Equal(0, pd.EquipItem(1, 5));	// nothing there
		Assert.Equal(1, pd.EquipItem(1, 1));

		// the equipped armour can't be taken; taking the tool packs the list and the mark follows
		Assert.Equal(0, pd.DeleteItem(1, 6, 1));
		Assert.Equal(1, pd.DeleteItem(1, 1, 1));
		Assert.Equal(6, pd.GetItemListNo(1, 0));
		Assert.Equal(1, pd.CheckEquipListNo(1, 0));
	}

	// job: give or swap an item (tool menu's pass -> fldcmd_item)
	[Fact]
	public void GiveItem_IsAnExchangeOnlyWhenTheOtherMembersSlotIsTaken()
	{
		CPartyItemData pd = NewParty().PartyItemData;
		pd.GetItem(0, 1);
		pd.GetItem(1, 2);
		int exchange = -1;

		Assert.Equal(1200, fldcmd_item.get_item_exchange_mesno(0, null, 1, 0, ref exchange));
		Assert.Equal(1, exchange);
		fldcmd_item.get_item_exchange_mesno(0, null, 1, 1, ref exchange);
		Assert.Equal(0, exchange);
		fldcmd_item.get_item_exchange_mesno(0, null, 0, 0, ref exchange);
		Assert.Equal(0, exchange);	// within one member it is a move

		// a give: taken from one member, added to the other
		Assert.Equal(1, pd.DeleteItem(0, 1, 1));
		Assert.Equal(1, pd.GetItem(1, 1));
		Assert.Equal(0, pd.CountNumChara(0));
		Assert.Equal(2, pd.CountNumChara(1));
	}

	// the common table is kept once set (a booted main loop loads the menu's): a test's own replaces it
	internal static void SetCommonMsg(byte[] table)
	{
		typeof(MessageManager).GetField("commonMsgTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		MessageManager.SetCommonMsgBuff(table);
	}

	// a common message table as the loader reads it: count, text offset, (number, size) pairs, then the texts
	internal static byte[] CommonMsgTable(int num, string text)
	{
		byte[] str = System.Text.Encoding.UTF8.GetBytes(text + "\0");
		var data = new System.Collections.Generic.List<byte> { 1, 0, 8, 0 };
		data.AddRange(System.BitConverter.GetBytes((ushort)num));
		data.AddRange(System.BitConverter.GetBytes((ushort)str.Length));
		data.AddRange(str);
		return data.ToArray();
	}

	// job: the battle record's item list (StrategyTop Record -> FieldRecordOfBattle -> CtrlRecordOfBattleItemList)
	[Fact]
	public void RecordOfBattleItems_PickACategoryThenViewItsItemsAndCloseGoesBackToTheField()
	{
		EngineHost.Reset();
		CPartyItemData pd = NewParty().PartyItemData;
		pd.GetItemHukuro(7, 1);
		var flow = new GameObject("record").AddComponent<FieldRecordOfBattle>();
		var window = new GameObject("itemlist").AddComponent<RecordOfBattleItemListWindow>();
		window.dispNumLabel = new GameObject("num").AddComponent<UILabel>();
		window.descriptionLabel = new GameObject("desc").AddComponent<UILabel>();
		window.categoryLabel = new GameObject("cat").AddComponent<UILabel>();
		SetCommonMsg(CommonMsgTable(61000 + 841 + 1 * 2, "Weapons"));
		var ctrl = new CtrlRecordOfBattleItemList(window, null);
		ctrl.itemListStatus = nsRecordOfBattle.eRecordOfBattleItemListStatus.InitCategorySelect;

		ctrl.UpdateCommand();
		Assert.Equal(nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect, ctrl.itemListStatus);
		ctrl.UpdateCommand();	// no button yet
		Assert.Equal(nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateCategorySelect, ctrl.itemListStatus);

		window.PressBtn = (nsRecordOfBattle.ItemListPressBtnc)1;	// weapons
		ctrl.UpdateCommand();
		Assert.Equal(1, window.SelectedCategory);
		Assert.Equal("Weapons", window.categoryLabel.text);
		Assert.Equal(nsRecordOfBattle.ItemListPressBtnc.None, window.PressBtn);
		ctrl.UpdateCommand();
		ctrl.UpdateCommand();
		Assert.Equal(nsRecordOfBattle.eRecordOfBattleItemListStatus.UpdateItemVeiw, ctrl.itemListStatus);
		ctrl.UpdateCommand();
		// first in collection order is the sword not had yet
		Assert.Equal(MsgUtility.GetInvalidListItemString(), window.descriptionLabel.text);
		window.SetItemCollectionDispNum();
		Assert.Equal("1/5", window.dispNumLabel.text);

		flow.PressBtn = PressCommonButton.Close;
		Assert.Equal(nsRecordOfBattle.eRecordOfBattleUIStatus.Close, ctrl.UpdateCommand());
		EngineHost.Reset();
	}

	// the console menu's record of the event it drove (memo, flute, pad reorder close)
	[Fact]
	public void MenuEventDriven_RecordsTheDrivenEventUntilItIsCheckedOnce()
	{
		var ev = new CMenuEventDriven();
		Assert.False(ev.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO));
		ev.DriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO);
		Assert.False(ev.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_YAMABIKO_HUE));
		Assert.True(ev.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO));
		Assert.True(ev.IsCheckDriveEvent_3(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO));
		Assert.False(ev.IsCheckDriveEvent_3(menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO));
		ev.Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP, true);
		Assert.True(ev.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP));
		ev.Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP, false);
		Assert.False(ev.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP));
	}

	// job: cast a field spell (FieldMagicTopWindow's spell list -> MagicSpellUtility's MP rules)
	[Fact]
	public void FieldSpell_CastableOnlyWithTheMpItCosts()
	{
		CUserData ud = NewParty();
		ud.GetUnitParamCharaID(0).SetMpMax(20);
		ud.AddMp(0, 5);
		var heal = new ACTION_DATA();
		heal.usedMP = 3;
		Assert.Equal(1, MagicSpellUtility.CheckUseActionMP(0, heal));
		heal.usedMP = 8;
		Assert.Equal(0, MagicSpellUtility.CheckUseActionMP(0, heal));
		Assert.Equal(0, MagicSpellUtility.CheckUseActionMP(0, (ACTION_DATA)null));

		// at 0 MP any cost is refused, and so is a free MP-raising effect
		ud.AddMp(0, -5);
		heal.usedMP = 1;
		Assert.Equal(0, MagicSpellUtility.CheckUseActionMP(0, heal));
		heal.usedMP = 0;
		Assert.Equal(1, MagicSpellUtility.CheckUseActionMP(0, heal));
		heal.effectType = ACTION_EFFECT_E.MAHOAGERU;
		Assert.Equal(0, MagicSpellUtility.CheckUseActionMP(0, heal));
	}

	// job: Rula and its destination list (FieldMagcLuraWindow -> RulaDestinationListPage -> MagicSpellUtility)
	[Fact]
	public void RulaDestinations_ListTheVisitedMapsWithTitlesAndIcons()
	{
		NewParty();
		normal_cmd._rula_map_no = new int[] { 1, 0 };
		fldcmd_tactics._rula_map_num = 2;
		Assert.Equal(2, MagicSpellUtility.CheckRulaDestination(0, 0));
		Assert.Equal(1, MagicSpellUtility.GetRulaDestination(0));
		Assert.Equal(-1, MagicSpellUtility.GetRulaDestination(2));
		Assert.Equal(-1, MagicSpellUtility.GetRulaDestination(-1));
		Assert.Equal("Village", MagicSpellUtility.GetRulaMapTitle(MagicSpellUtility.GetRulaDestination(0)));
		Assert.Equal("_iconCastle", MagicSpellUtility.GetLuraIconName(0));
		Assert.Equal("_iconCave", MagicSpellUtility.GetLuraIconName(201));
		normal_cmd._rula_map_no = new int[0];
		fldcmd_tactics._rula_map_num = 0;
	}

	// job: view status (the character tab's status window -> AbnormalStatusUtility)
	[Fact]
	public void StatusView_ShowsDeadBeforePoisonAndNothingForAHealthyMember()
	{
		CUserData ud = NewParty();
		SetCommonMsg(CommonMsgTable(61000 + 841 + 1 * 2, "Weapons"));
		ud.GetUnitParamCharaID(2).SetHpMax(30);
		ud.AddHp(2, 30);
		string label = null, sprite = null;
		Assert.False(AbnormalStatusUtility.GetDisplayFieldInfo(2, ref label, ref sprite));

		ud.SetStatusInfo(2, 4194304L, 1);	// poison
		Assert.True(AbnormalStatusUtility.GetDisplayFieldInfo(2, ref label, ref sprite));
		Assert.Equal("_statusWindow_Abnormale", sprite);

		ud.AddHp(2, -30);
		Assert.True(AbnormalStatusUtility.GetDisplayFieldInfo(2, ref label, ref sprite));
		Assert.Equal("_statusWindow_Dead", sprite);
	}

	// job: allot skill points (StrategySkillDivideUp -> SkillUtility): the points left go with the member, not the place in the line
	[Fact]
	public void SkillPoints_RemainWithTheMemberWhateverTheirPlaceAndLinesStopAtTheLimit()
	{
		CUserData ud = NewParty();
		ud.party_line = new int[] { 2, 0, 1, 3 };
		int before = SkillUtility.GetRemainSkillPointByOrder(0);
		SkillUtility.AddRemainSkillPoint(2, 7);
		Assert.Equal(before + 7, SkillUtility.GetRemainSkillPointByOrder(0));

		ud.party_line = new int[] { 0, 1, 2, 3 };
		Assert.Equal(before + 7, SkillUtility.GetRemainSkillPointByOrder(2));
		SkillUtility.AddRemainSkillPoint(2, -7);
		Assert.Equal(before, SkillUtility.GetRemainSkillPointByOrder(2));

		// a line with nothing more to learn asks for the limit
		Assert.Equal(SkillUtility.GetLimitSkillPoint(0), SkillUtility.GetNeedSkillPoint(0, SKILL_INDEX_ID.SKILL_ID_BRAVE, 0));
		Assert.Equal(0, SkillUtility.GetGetSkillLevel(0, 0));
	}

	// the skill lines of skill_info.txt: a skill's first record names the member whose next line it is; a line's
	// skills come at their points, one short learns nothing, and only those with an action are on the action lists
	[Fact]
	public void SkillLines_BelongToTheirMembersAndTeachAtTheirPoints()
	{
		CUserData ud = NewParty();
		ud.party_line = new int[] { 0, 1, 2, 3 };
		Assert.Equal(SKILL_INDEX_ID.SKILL_ID_FIGHT, SkillUtility.GetSkillIndexID(0, 0));
		Assert.Equal(SKILL_INDEX_ID.SKILL_ID_SWORD, SkillUtility.GetSkillIndexID(1, 0));
		Assert.Equal(new[] { 4, 8 }, new[] { SkillUtility.GetNeedSkillPoint(0, SKILL_INDEX_ID.SKILL_ID_FIGHT, 0), SkillUtility.GetNeedSkillPoint(0, SKILL_INDEX_ID.SKILL_ID_FIGHT, 1) });
		Assert.Equal(0, SkillUtility.GetLearnedNum(0, SKILL_INDEX_ID.SKILL_ID_FIGHT, 3));
		Assert.Equal(2, SkillUtility.GetLearnedNum(0, SKILL_INDEX_ID.SKILL_ID_FIGHT, 8));
		var list = new LEARN_SKILL_INFO[128];
		Assert.Equal(1, player_grow.GetLearningSkill(0, SKILL_INDEX_ID.SKILL_ID_FIGHT, 100, 1, list, 1, true));
		Assert.Equal((short)ACTION_LIST_E.MIGAWARI, list[0].action_id);
	}

	class MoveTween : UITweener
	{
		protected override void OnUpdate(float factor, bool isFinished) { }
	}

	static T MakeWindow<T>(string name) where T : GUIDelayWindow
	{
		var prefab = new GameObject(name + "_prefab");
		var tag = prefab.AddComponent<PrefabTag>();
		var tw = prefab.AddComponent<MoveTween>();
		tw.duration = 0.05f;
		tw.enabled = false;
		tag.tweenList = new UITweener[] { tw };
		var panel = new GameObject(name + "_panel").AddComponent<UIPanel>();
		var win = new GameObject(name).AddComponent<T>();
		win.transform.parent = panel.transform;
		win.windowPrefab = prefab;
		return win;
	}

	// job: tutorials (the help screens' TutorialFoundation page): shown on request, taken down by the close button
	[Fact]
	public void Tutorial_CreatesItsWindowsOnRequestAndTakesThemDownOnClose()
	{
		EngineHost.Reset();
		var tut = new GameObject("tutorial").AddComponent<TutorialFoundation>();
		tut.windowControl = MakeWindow<TutorialFoundationWindow>("howto");
		tut.closeBtn = MakeWindow<FieldCloseButtonWindow>("close");
		EngineHost.RunFrame(0.016f);
		Assert.False(tut.windowControl.IsCreateWindow);

		tut.createSwitch = true;
		EngineHost.RunFrame(0.016f);
		Assert.False(tut.createSwitch);
		Assert.True(tut.windowControl.IsCreateWindow);
		Assert.True(tut.closeBtn.IsCreateWindow);

		tut.CloseButton();
		tut.CloseButton();	// the windows go down once
		for (int i = 0; i < 8; i++) EngineHost.RunFrame(0.02f);
		Assert.False(tut.windowControl.IsCreateWindow);
		Assert.False(tut.closeBtn.IsCreateWindow);
		EngineHost.Reset();
	}

	// job: browse the bag by tabs (FieldToolCommonItemWindowsTabCtrl's tabs -> ItemUtility's narrowing)
	[Fact]
	public void BagTabs_ListOnlyTheTabsTypesWithTheirBagPlacesAndCountEachType()
	{
		CPartyItemData pd = NewParty().PartyItemData;
		pd.GetItemHukuro(1, 3);
		pd.GetItemHukuro(4, 1);
		pd.GetItemHukuro(6, 1);
		pd.GetItemHukuro(7, 2);
		var dst = new PARTYBAG_USER_ITEM_DATA[CPartyItemData.HUKURO_MAX];
		for (int i = 0; i < dst.Length; i++) dst[i] = new PARTYBAG_USER_ITEM_DATA();

		Assert.Equal(2, ItemUtility.HUKURO_SHIBORIKOMI_EXE(dst, new ITEMTYPE[] { ITEMTYPE.ITEMTYPE_WEP }));
		Assert.Equal(4, dst[0].item_no);
		Assert.Equal(1, dst[0].hukuroIdx);
		Assert.Equal(7, dst[1].item_no);
		Assert.Equal(2, dst[1].num);
		Assert.Equal(3, dst[1].hukuroIdx);
		Assert.Equal(2, ItemUtility.HUKURO_SHIBORIKOMI_EXE(dst, new ITEMTYPE[] { ITEMTYPE.ITEMTYPE_DRESS, ITEMTYPE.ITEMTYPE_ITEM }));
		Assert.Equal(0, ItemUtility.HUKURO_SHIBORIKOMI_EXE(dst, new ITEMTYPE[] { ITEMTYPE.ITEMTYPE_SHIELD }));
		Assert.Equal(4, ItemUtility.HUKURO_SHIBORIKOMI_EXE(dst));

		int[] typeNum = new int[9];
		ItemUtility.HUKURO_SHIBORIKOMI_GET_NUM_EXE(ref typeNum);
		Assert.Equal(2, typeNum[(int)ITEMTYPE.ITEMTYPE_WEP]);
		Assert.Equal(1, typeNum[(int)ITEMTYPE.ITEMTYPE_DRESS]);
		Assert.Equal(1, typeNum[(int)ITEMTYPE.ITEMTYPE_ITEM]);
	}
}
