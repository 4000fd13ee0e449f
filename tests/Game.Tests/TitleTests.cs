// Tests of the title part: the save storage (SaveDataAccessor on StorageAccessor), the campaign code
// redemption into a slot, the save data's flags, and the message string helpers.
using System;
using System.IO;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Each test gets a fresh instance because xUnit builds one per test, so the constructor and
/// Dispose wrap every test with its own GAME_PERSISTENT_PATH and directory.
/// </summary>
public class TitleTests : IDisposable
{
	/// <summary>
	/// The variable's value before the test, possibly null; Dispose puts it back, and passing null
	/// removes the variable again.
	/// </summary>
	readonly string oldPath;
	readonly string dir;

	public TitleTests()
	{
		oldPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
		// The "N" format gives 32 hex digits with no hyphens, so every test gets a directory name
		// of its own under the temp folder.
		dir = Path.Combine(Path.GetTempPath(), "title-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", oldPath);
		// Delete is recursive and runs only if the directory exists, since a test that never
		// creates the storage leaves nothing behind.
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
	}

	// job: checking and creating the save storage, then a slot saved and continued from
	[Fact]
	public void SaveStorage_CreatedThenSlotSavedLoadedAndDeleted()
	{
		// The directory is brand new, so the storage cannot exist yet; the first create is what
		// makes is_created turn true.
		Assert.False(SaveDataAccessor.is_created());
		Assert.True(SaveDataAccessor.create());
		Assert.True(SaveDataAccessor.is_created());

		var data = new CDqSaveData();
		data.UserData.Money = 1234;
		data.SetShortFlag(88, 3);
		data.SetBitFlag(43, true);
		data.MonsterTeam.SetTeamName(0, "Slimes");
		data.CasinoData.Coin = 50;
		// Every kind of value set above (money, a short flag, a bit flag, a team name, casino
		// coins) must survive the round trip through slot 2.
		Assert.True(data.Save(eSaveCommonProcess.Slot02, null));

		var loaded = new CDqSaveData();
		Assert.True(loaded.Load(eSaveCommonProcess.Slot02));
		Assert.Equal(1234, loaded.UserData.Money);
		Assert.Equal(3, loaded.GetShortFlag(88));
		Assert.True(loaded.GetBitFlag(43));
		Assert.Equal("Slimes", loaded.MonsterTeam.GetTeamName(0));
		Assert.Equal(50, loaded.CasinoData.Coin);

		// deleting writes an empty record: the slot counts as missing and loads fail
		Assert.True(SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot02));
		Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot02));
		Assert.False(new CDqSaveData().Load(eSaveCommonProcess.Slot02));
	}

	[Fact]
	public void SaveStorage_DamagedFileFailsToLoadAndLeavesTheDataAsItWas()
	{
		SaveDataAccessor.create();
		var data = new CDqSaveData();
		data.UserData.Money = 7;
		Assert.True(data.Save(eSaveCommonProcess.Slot01, null));

		string file = StorageAccessor.getBinaryFilenameFromSlot(eSaveCommonProcess.Slot01);
		byte[] bytes = File.ReadAllBytes(file);
		// XOR with 0xff flips every bit of the last byte, so the byte always changes: 0x12 becomes
		// 0xED, for example.
		bytes[bytes.Length - 1] ^= 0xff;
		File.WriteAllBytes(file, bytes);

		var target = new CDqSaveData();
		target.UserData.Money = 99;
		// The failed load must leave target's money at 99 and not half-write it with the damaged
		// record.
		Assert.False(target.Load(eSaveCommonProcess.Slot01));
		Assert.Equal(99, target.UserData.Money);
	}

	// job: redeem a campaign code (CodeInput → CCampaignItem): items into a slot's bag, slot saved
	[Fact]
	public void CampaignCode_ItemsGoIntoTheSlotsBagAndTheSlotIsSaved()
	{
		SaveDataAccessor.create();
		Assert.True(new CDqSaveData().Save(eSaveCommonProcess.Slot03, null));
		// The code must be registered in the system save data before the redemption, because its
		// position in PresentCode.Code picks the used flag that is checked afterwards.
		dq_main.SystemSaveData.PresentCode.Set("CODE1", "{\"item\":\"12\",\"num\":\"3\",\"item2\":\"40\",\"num2\":\"1\"}");

		var campaign = new CCampaignItem();
		campaign.LoadSaveData();
		Assert.True(campaign.AddItemAndSave("{\"item\":\"12\",\"num\":\"3\",\"item2\":\"40\",\"num2\":\"1\"}", eSaveCommonProcess.Slot03, "CODE1"));

		var loaded = new CDqSaveData();
		Assert.True(loaded.Load(eSaveCommonProcess.Slot03));
		Assert.Equal(3, loaded.UserData.CountNumItemNo(CUserData.CHARA_MAX, 12));
		Assert.Equal(1, loaded.UserData.CountNumItemNo(CUserData.CHARA_MAX, 40));
		// If CODE1 sits at index 0, the reloaded slot must hold 1 at UsedPresentCode.Code[0].
		int index = Array.IndexOf(dq_main.SystemSaveData.PresentCode.Code, "CODE1");
		Assert.Equal(1, loaded.UsedPresentCode.Code[index]);
	}

	[Fact]
	public void CampaignCode_JsonPairsMayHaveGapsAndBadNumbersThrow()
	{
		var campaign = new CCampaignItem();
		int[] items, nums;
		// Pair 1 gives (5,2) and pair 3 gives (9,4); the missing item2 is skipped, and item4 has
		// no num4, so it is not counted, which makes 2 pairs.
		Assert.Equal(2, campaign.GetItemByJson("{\"item\":\"5\",\"num\":\"2\",\"item3\":\"9\",\"num3\":\"4\",\"item4\":\"8\"}", out items, out nums));
		Assert.Equal(new[] { 5, 9 }, items);
		Assert.Equal(new[] { 2, 4 }, nums);
		// "x" is not an integer, so the item number fails to parse and a FormatException escapes
		// GetItemByJson.
		Assert.Throws<FormatException>(() => campaign.GetItemByJson("{\"item\":\"x\",\"num\":\"1\"}", out items, out nums));
	}

	[Fact]
	public void SaveData_InitializeStartsANewAdventure()
	{
		var data = new CDqSaveData();
		data.SetShortFlag(5, 2);
		data.SetMapFlagOnOff(20, true);
		data.VisitMap(300, true);
		data.AddSmallMedal(4);
		// Medals add up: 4 + 1 makes the 5 asserted below.
		data.AddSmallMedal(1);
		Assert.True(data.GetMapFlagOnOff(20));
		Assert.False(data.GetMapFlagOnOff(21));
		Assert.True(data.GetVisitMap(300));
		Assert.Equal(5, data.GetSmallMedal());

		// Initialize has to clear short flags, map flags, visited maps and medals alike.
		data.Initialize();
		Assert.Equal(0, data.GetShortFlag(5));
		Assert.False(data.GetMapFlagOnOff(20));
		Assert.False(data.GetVisitMap(300));
		Assert.Equal(0, data.GetSmallMedal());
	}

	[Fact]
	public void MonsterTeam_CallableOnlyWhenNamedAndWithinTheEnabledTeams()
	{
		var teams = new CMonsterTeamData();
		// An unnamed team cannot be called.
		Assert.False(teams.EnableCallTeam(0));
		teams.SetTeamName(0, "Team A");
		teams.SetTeamName(1, "Team B");
		Assert.True(teams.EnableCallTeam(0));
		Assert.Equal("Team A", teams.GetTeamCaption(0));
		// the second team opens only with scenario bit 180
		Assert.False(teams.EnableCallTeam(1));
	}

	[Fact]
	public void MessageStrings_EscapesBecomeCharactersAndEnglishNamesAreCapitalised()
	{
		// "&#10;" becomes a newline, and "&#12" becomes a form feed even without its closing
		// semicolon.
		Assert.Equal("a\nb\fc", message.ReplaceSimpleTag("a&#10;b&#12c"));
		Assert.Equal("<color>x", message.TagUnification("< color >x"));
		string name = "slime";
		message.CapSyori(ref name);
		Assert.Equal("Slime", name);
		string empty = "";
		// An empty name must come back unchanged, with no exception.
		message.CapSyori(ref empty);
		Assert.Equal("", empty);
	}

	// job: a new game with a name (CtrlNameInput.Init clears the save data for the new adventure)
	[Fact]
	public void NameInput_InitStartsTheNewAdventuresSaveData()
	{
		// Money, a flag and the main map number are set first, so the asserts after Init show that
		// Init cleared them.
		dq_main.SaveData.UserData.Money = 500;
		dq_main.SaveData.SetShortFlag(7, 4);
		dq_mapjump.SetMainMapNo(12);

		new CtrlNameInput(null, null).Init();

		Assert.Equal(0, dq_main.SaveData.UserData.Money);
		Assert.Equal(0, dq_main.SaveData.GetShortFlag(7));
		// Init sets scenario bit 21 on the new adventure.
		Assert.True(dq_main.SaveData.Scenario.GetBitFlag(21));
		Assert.Equal(0, dq_mapjump.GetMainMapNo());
	}
}
