// Tests of the first-commit game rules: battle and encounter logic, save records, tables, allocators and script runners.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class GameRulesTests
{
	[Fact]
	public void EncountGroups_ChainRatesByModeAndMonsterCounts()
	{
		CEncountGroup.release();
		// Each group links itself into the static chain as it is built, and release() just above
		// empties that chain. So first() and next() see only these two groups, in the order they
		// were made.
		var multi = new CEncountGroupMulti(new ENCOUNT_GROUP_MULTI { appearRate = 10, cMaxMonster = 0, iMonster = 5 });
		var single = new CEncountGroupSingle(new ENCOUNT_GROUP_SINGLE { appearRate = 20, iMonster = 0xFFFF });
		Assert.Same(multi, CEncountGroup.first());
		Assert.Same(single, multi.next());

		multi._create(true);
		// The rate depends on the retrieve mode asked for: this multi group reports 10 for
		// RETRIEVE_MULTI and 0 for RETRIEVE_SINGLE.
		Assert.Equal(10, multi.getAppearRate(CEncountGroup.RETRIEVE_MULTI));
		Assert.Equal(0, multi.getAppearRate(CEncountGroup.RETRIEVE_SINGLE));
		Assert.Equal(1, multi.getMonsterCount());	// a maximum below 1 counts as 1
		// appear() answers with the mode that came up, and one appearance leaves the group count
		// at 1.
		Assert.Equal(CEncountGroup.RETRIEVE_MULTI, multi.appear());
		Assert.Equal(1, multi.getGroupCount());

		// no monster: the group stays off; a special vision turns it on with new data
		single._create(true);
		// With iMonster 0xFFFF the single group reports rate 0. appearBySP swaps in new data,
		// after which the rate is 5 and the monster count 1.
		Assert.Equal(0, single.getAppearRate());
		single.appearBySP(new ENCOUNT_GROUP_SINGLE { appearRate = 5, iMonster = 3 });
		Assert.Equal(5, single.getAppearRate());
		Assert.Equal(1, single.getMonsterCount());

		var f = new CEncountGroupSingle();
		// f is one empty single group given in all four group slots, so its group count shows
		// whether the special party placed anything.
		var sp = new CEncountGroupSpecial(new ENCOUNT_GROUP_SPECIAL { appearRate = 4, iParty = 0xFF }, f, f, f, f);
		sp._create(true);
		Assert.Equal(0, sp.getAppearRate());
		// a party without monsters (none in the data) makes no group appear
		sp = new CEncountGroupSpecial(new ENCOUNT_GROUP_SPECIAL { appearRate = 4, iParty = 200 }, f, f, f, f);
		// For party 200, appear() still returns the data's rate of 4, yet f gains no group.
		Assert.Equal(4, sp.appear());
		Assert.Equal(0, f.getGroupCount());
		// Released again so these groups stay out of the chain that other tests read.
		CEncountGroup.release();
	}

	[Fact]
	public void BattleDataMan_TurnCapAndTeamCalls()
	{
		var m = new CDQCmdBattleDataMan();
		m.Initialize();
		// CountTurn stops at 10000, so after 10005 calls GetNowTurn reads 10000.
		for (int i = 0; i < 10005; i++) m.CountTurn();
		Assert.Equal(10000, m.GetNowTurn());
		m.CallTeam(1);
		Assert.True(m.CheckCalledTeam(1));
		Assert.False(m.CheckCalledTeam(0));
		m.CallTeam(5);	// only teams 0 and 1 are flagged
		// IsNowTeamCallingID keeps the last id passed to CallTeam, 5, although team 5 gets no
		// flag.
		Assert.Equal(5, m.IsNowTeamCallingID());
		m.SetBatteMagicPosData(2, 3, 7);
		// Initialize clears both the magic position table and the team flags: cell (2, 3), set to
		// 7, reads 0 again, and team 1 is no longer called.
		m.Initialize();
		Assert.Equal(0, m.GetBatteMagicPosData(2, 3));
		Assert.False(m.CheckCalledTeam(1));
	}

	[Fact]
	public void BrsValueAndDamage_KeepOriginAndAnswerTheirInterfaces()
	{
		var d = new brsCDamage();
		d.SetOriginValue(50);
		d.SetResultValue(30);
		// Origin (50) and result (30) are kept apart, and GetValue returns the origin.
		Assert.Equal(50, d.GetValue());
		Assert.Equal(30, d.GetResultValue());
		// Interface is true for the damage and value types and false for heal. A plain brsCValue
		// answers false for damage.
		Assert.True(d.Interface(brsACTION_TYPE.brsACT_DAMAGE));
		Assert.True(d.Interface(brsACTION_TYPE.brsACT_VALUE));
		Assert.False(d.Interface(brsACTION_TYPE.brsACT_HEAL));
		Assert.False(new brsCValue().Interface(brsACTION_TYPE.brsACT_DAMAGE));
	}

	[Fact]
	public void SaveStructure_ClampsCountsAndWrapsProgress()
	{
		var casino = new CASINO_SAVE_DATA();
		// Coin is clamped to 0..99999999: 100000005 reads back as 99999999, and -5 as 0.
		casino.Coin = 100000005;
		Assert.Equal(99999999, casino.Coin);
		casino.Coin = -5;
		Assert.Equal(0, casino.Coin);

		var fusion = new CFUSION_ITEM_SELL();
		// AddProgress(2) twice yields 1 and then 0, so progress wraps rather than summing. The
		// exchange count stops at 100 after 105 calls.
		fusion.AddProgress(2);
		Assert.Equal(1, fusion.GetProgress());
		fusion.AddProgress(2);
		Assert.Equal(0, fusion.GetProgress());
		for (int i = 0; i < 105; i++) fusion.AddExchangeNum(0);
		Assert.Equal(100, fusion.GetExchangeNum());

		var used = new CUsedPresentCode();
		Assert.True(used.Set(3));
		Assert.False(used.Set(3));

		var persist = new CPersistItem();
		persist.Genki = 12;
		persist.Seisui = 300;
		// Assignments are capped: Genki at 10 and Seisui at 255.
		Assert.Equal(10, persist.Genki);
		Assert.Equal(255, persist.Seisui);
	}

	[Fact]
	public void PresentCode_StoresEachCodeOnceUntilFull()
	{
		var pc = new CPresentCode();
		// Set returns a code's slot: A takes 0 and B takes 1. Setting A again returns 0 and keeps
		// its first id "1", not "x".
		Assert.Equal(0, pc.Set("A", "1"));
		Assert.Equal(1, pc.Set("B", "2"));
		Assert.Equal(0, pc.Set("A", "x"));
		Assert.Equal("1", pc.Id[0]);
		// Codes C2 to C499 fill slots 2 to 499, making 500 in all, so the new code D is refused
		// with -1.
		for (int i = 2; i < 500; i++) pc.Set("C" + i, "");
		Assert.Equal(-1, pc.Set("D", ""));
	}

	[Fact]
	public void MessageLookups_FindByNumberOrId()
	{
		var msgs = new[] { new CMsgString(3, "three"), new CMsgString(5, "five") };
		// GetStr matches the stored number, not the array index: 5 finds "five" at index 1, and
		// the absent 4 gives null.
		Assert.Equal("five", CMsgString.GetStr(msgs, 5));
		Assert.Null(CMsgString.GetStr(msgs, 4));

		var t1 = new ACTION_MESSAGE_TEXT { message_id = (BTLMES_ID)7 };
		var t2 = new ACTION_MESSAGE_TEXT { message_id = (BTLMES_ID)9 };
		var eff = new CActionEffMessageTextList { message_text_list = new[] { t1, t2 }, message_text_num = 2 };
		var ext = new CActionExtMessageTextList { message_text_list = new[] { t1, t2 }, message_text_num = 1 };
		Assert.Same(t2, eff.GetMessageText((BTLMES_ID)9));
		// only the first message_text_num entries are searched
		Assert.Null(ext.GetMessageText((BTLMES_ID)9));
		Assert.Same(t1, ext.GetMessageText((BTLMES_ID)7));
		eff.Initialize();
		Assert.Null(eff.GetMessageText((BTLMES_ID)7));
	}

	[Fact]
	public void NpcListInfo_ComparesTheFieldChosenByType()
	{
		var n = new CNpcListInfo { chara_id = 1, unique_id = 2, map_id = 3 };
		// The first argument picks the field: 0 is chara_id, 1 is unique_id and 2 is map_id. Type
		// 3 matches nothing and gives false.
		Assert.True(n.Comp(0, 1));
		Assert.True(n.Comp(1, 2));
		Assert.True(n.Comp(2, 3));
		Assert.False(n.Comp(0, 2));
		Assert.False(n.Comp(3, 1));
	}

	[Fact]
	public void LoadChrInfo_CapsIdListsAndGuardsMotionNames()
	{
		var info = new LoadChrInfo();
		for (int i = 0; i < 10; i++) info.AddMotDataID(i);
		// AddMotDataID stops at MAX_ID_NUM entries. Index 7 still holds 7, so ids keep their add
		// order and MAX_ID_NUM is above 7.
		Assert.Equal(LoadChrInfo.MAX_ID_NUM, info.mot_num);
		Assert.Equal(7, info.mot_data_id[7]);
		Assert.False(info.unity.IsFlag(LoadChrInfo.Unity.Flag.Motion));
		info.unity.AddMotion("walk");
		// AddMotion sets only the Motion flag. A name index past those stored gives an empty
		// string, not null.
		Assert.True(info.unity.IsFlag(LoadChrInfo.Unity.Flag.Motion));
		Assert.False(info.unity.IsFlag(LoadChrInfo.Unity.Flag.Model));
		Assert.Equal("walk", info.unity.GetMotionName(0));
		Assert.Equal(string.Empty, info.unity.GetMotionName(1));
	}

	[Fact]
	public void EnterIMGInfo_ChecksTheBlockRange()
	{
		var e = new mgCEnterIMGInfo();
		e.Init();
		e.block_no[3] = 7;
		Assert.Equal(7, e.GetBlockNo(3));
		// Index 3 returns what was written, while indexes 0 and 32 both give -1, and
		// GetBlockNum(-1) gives 0.
		Assert.Equal(-1, e.GetBlockNo(0));
		Assert.Equal(-1, e.GetBlockNo(32));
		Assert.Equal(0, e.GetBlockNum(-1));
	}

	[Fact]
	public void SoundMemory_AllocatesAlignedFromTheFrontOrTheEnd()
	{
		var m = new sndCSoundMemory();
		var blocks = new sndCSoundMemory.MEMORY_BLOCK[3];
		for (int i = 0; i < blocks.Length; i++) blocks[i] = new sndCSoundMemory.MEMORY_BLOCK();
		// Three block records back a heap that starts at 0x1000 and is 0x1000 bytes long, ending
		// at 0x2000. A fourth allocation finds no record left and returns 0.
		m.SetMemoryBlock(blocks, 0);
		m.SetHeapMemory(0x1000, 0x1000);
		Assert.Equal(0x1000u, m.Malloc(0x10));
		// Malign rounds the next free address, 0x1010 after the first 0x10 bytes, up to 0x1100.
		Assert.Equal(0x1100u, m.Malign(0x10, 0x100));
		// MendAlign takes from the top: 0x2000 less 0x20 gives the expected 0x1FE0.
		Assert.Equal(0x1FE0u, m.MendAlign(0x20, 0x100));
		// no block record left
		Assert.Equal(0u, m.Malloc(0x10));
	}

	[Fact]
	public void StaticQueue_IsARingThatRefusesWhenFull()
	{
		var q = new file_strm.StaticQueue<int>(2);
		int v = 0;
		// With capacity 2 a third Push is refused. Once a Pop frees the oldest slot, Push succeeds
		// again.
		Assert.True(q.Push(1));
		Assert.True(q.Push(2));
		Assert.False(q.Push(3));
		Assert.True(q.Pop(ref v));
		Assert.Equal(1, v);
		Assert.True(q.Push(3));
		q.Pop(ref v);
		// Get reads the front entry without removing it; the Pop after it is what empties the
		// queue.
		Assert.True(q.Get(ref v));
		Assert.Equal(3, v);
		q.Pop(ref v);
		Assert.True(q.isEmpty());
		Assert.False(q.Pop(ref v));
	}

	[Fact]
	public void Mgfs_ReadsOnFromWhereTheLastReadStopped()
	{
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
		mgfs.InitFileSystem();
		int fd = mgfs.Open(path);
		Assert.True(fd >= 0);
		Assert.Equal(10, mgfs.GetSize(fd, out int size));
		BytePtr a = BytePtr.Null, b = BytePtr.Null;
		// Each Read continues where the last stopped, so the second 4-byte read gets bytes 5 to 8.
		Assert.Equal(4, mgfs.Read(fd, ref a, 4));
		Assert.Equal(4, mgfs.Read(fd, ref b, 4));
		Assert.Equal(new byte[] { 5, 6, 7, 8 }, b.bytes);
		Assert.Equal(0, mgfs.Close(fd));
		// After Close the descriptor is rejected with -1, and opening the deleted file also gives
		// -1.
		Assert.Equal(-1, mgfs.Read(fd, ref a, 4));
		File.Delete(path);
		Assert.Equal(-1, mgfs.Open(path));
	}

	[Fact]
	public void NGUIDebugScriptRunner_BranchesWaitsAndEnds()
	{
		// Builds a five-step script whose CBRA branches on cond with offsets 2 and 1. waits counts
		// C's calls, so C finishes on its second call.
		string Run(int cond)
		{
			string log = "";
			int waits = 0;
			var script = new[] {
				new NGUIDebugScript(ISDS.CBRA, v => cond, 2, 1),
				new NGUIDebugScript(ISDS.WAIT, v => { log += "B"; return 1; }),
				new NGUIDebugScript(ISDS.WAIT, v => { log += "C"; return ++waits >= 2 ? 1 : 0; }),
				new NGUIDebugScript(ISDS.END),
				new NGUIDebugScript(ISDS.WAIT, v => { log += "X"; return 1; }),
			};
			var r = new NGUIDebugScriptRunner();
			r.Init();
			r.Load(script);
			r.Run();
			// The extra updates show that END stops the script, since X is never logged.
			for (int i = 0; i < 30; i++) r.Update();
			return log;
		}
		// true jumps two ahead, false one; a wait that says 0 is asked again
		Assert.Equal("CC", Run(1));
		Assert.Equal("BCC", Run(0));
	}

	class Upd : LatestUpdateEngine.iUpdater
	{
		public string name; public List<string> log; public bool dead;
		public bool IsDead() { return dead; }
		public void Update() { log.Add(name); }
	}

	[Fact]
	public void LatestUpdateEngine_RunsByPriorityAndDropsTheDead()
	{
		var log = new List<string>();
		var a = new Upd { name = "a", log = log };
		var b = new Upd { name = "b", log = log };
		var c = new Upd { name = "c", log = log };
		LatestUpdateEngine.AddUpdater(LatestUpdateEngine.PRIORITY.Test2, a);
		LatestUpdateEngine.AddUpdater(LatestUpdateEngine.PRIORITY.SKY, b);
		LatestUpdateEngine.AddUpdater(LatestUpdateEngine.PRIORITY.Test2, c);
		LatestUpdateEngine.Update();
		// SKY runs before Test2, and within Test2 a and c keep their add order.
		Assert.Equal(new[] { "b", "a", "c" }, log);
		b.dead = true;
		LatestUpdateEngine.Update();
		// Update drops b once it reports dead, leaving two updaters; removing a and c then leaves
		// the static engine empty.
		Assert.Equal(2, LatestUpdateEngine.updater_count);
		LatestUpdateEngine.RemoveUpdater(a);
		LatestUpdateEngine.RemoveUpdater(c);
		Assert.Equal(0, LatestUpdateEngine.updater_count);
	}

	[Fact]
	public void PathManager_ListedAssetBundlesAreReportedMissing()
	{
		// Paths on the missing list are reported absent, while other paths report present.
		Assert.False(PathManager.IsExistAsset("Data/chara/dead.unity3d"));
		Assert.False(PathManager.IsExistAsset("Data/effect/blur_a.unity3d"));
		Assert.True(PathManager.IsExistAsset("Data/chara/hero.unity3d"));
	}

	[Fact]
	public void PS2MenuDebug_KeyRecordIsOffInAReleaseBuild()
	{
		Assert.Equal(-1, PS2MenuDebug.CreateRecordActiveKeyBuffer(3));
		Assert.Equal(0, PS2MenuDebug.GetActiveKeyBufferSize());
	}

	[Fact]
	public void CampaignWrappers_WithoutThePluginReportNoResults()
	{
		EngineHost.Reset();
		var w = new GameObject().AddComponent<CampaignWrapper>();
		// Without the plugin the wrapper reports memory shortage, fails to start, and reports the
		// fetch as ended with null results.
		Assert.Equal(CampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE, w.GetError());
		Assert.False(w.StartGetCampaignInfo());
		Assert.True(w.IsEndGetCampaignInfo());
		Assert.Null(w.GetCampaignInfo());
		Assert.Null(w.GetAuthCodeResult());
		var cw = new GameObject().AddComponent<CCampaignWrapper>();
		Assert.Equal(CCampaignWrapper.Campaign_Error.CAMPAIGN_ERROR_MEMORY_SHORTAGE, cw.GetError());
		Assert.Null(cw.GetDistCode());
		EngineHost.Reset();
	}

	[Fact]
	public void TouchGUILocalizeParams_PicksTheLanguagesParams()
	{
		EngineHost.Reset();
		var p = new GameObject().AddComponent<TouchGUILocalizeParams>();
		// languageCode picks the _params entry that currentParam returns, so 1 gives "eng". The
		// field is static, so it is set back to 0.
		TouchGUILocalizeParams.languageCode = 1;
		Assert.Equal("eng", p.currentParam.langName);
		Assert.Equal("ger (no use)", p._params[2].langName);
		TouchGUILocalizeParams.languageCode = 0;
		EngineHost.Reset();
	}

	[Fact]
	public void RayHitObjectInfo_KeepsHitsUpToItsCapacity()
	{
		var r = new RayHitObjectInfo();
		r.InitRayHitObject(2);
		// InitRayHitObject(2) makes room for two hits, and index 2 is refused. A stored hit's
		// m_FingerId equals its index, and reset marks entries with -1.
		Assert.True(r.SetRayHitObject(0, null, Vector3.one));
		Assert.True(r.SetRayHitObject(1, null, Vector3.one));
		Assert.False(r.SetRayHitObject(2, null, Vector3.one));
		Assert.Equal(1, r.GetRayHitObject(1).m_FingerId);
		r.ResetRayHitObject();
		Assert.Equal(0, r.GetRayHitObjectCount());
		Assert.Equal(-1, r.GetRayHitObject(0).m_FingerId);
	}

	[Fact]
	public void ResourceManager_TracksLoadedPaths()
	{
		EngineHost.Reset();
		var m = new GameObject().AddComponent<NGUIResourceManagerForResource>();
		m.Load("UI/Menu");
		// Two loads and one unload leave the path unloaded, so loads are not counted.
		m.Load("UI/Menu");
		Assert.True(m.IsLoaded("UI/Menu"));
		Assert.True(m.IsExist("UI/Menu"));
		m.Unload("UI/Menu");
		Assert.False(m.IsLoaded("UI/Menu"));
		EngineHost.Reset();
	}

	[Fact]
	public void StackFrameUtility_ListsFramesWithTheirSourceLine()
	{
		string st = "top\nFoo.Bar () (at Assets/Scripts/Foo.cs:42)\nBaz.Qux ()\n";
		// With 1 passed, "top" is left out and frames are numbered from 1. An "(at ...)" location
		// becomes the file name and line after "---"; a frame without one gets nothing there.
		Assert.Equal("StackTrace:\n1: Foo.Bar () --- Foo.cs:42\n2: Baz.Qux () --- \n",
			StackFrameUtility.GetStringForScreenDisp(st, 1));
	}

	[Fact]
	public void AssertCore_ReportsTheFirstErrorOnly()
	{
		var got = new List<string>();
		// The dump hook is replaced to capture output. Only the first Error is reported, with its
		// format args applied and shown as AssertCore.Error(). The hook is set back to null
		// afterwards.
		AssertCore.DumpMethod = (file, line, method, msg) => got.Add(method + ": " + msg);
		AssertCore.Error(0, false, "hp {0}", 7);
		AssertCore.Error(0, false, "again");
		AssertCore.DumpMethod = null;
		Assert.Equal(new[] { "AssertCore.Error(): hp 7" }, got);
	}
}
