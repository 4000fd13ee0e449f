// Tests of the core and the start: the boot scene started into each loop, soft reset and quit, the
// loop switching, the stack allocator, file and pack reading from StreamingAssets.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: TestCollectionOrderer("GameTests.ByClassName", "Game.Tests")]

namespace GameTests;

using Assert = Xunit.Assert;

// The test classes run in the order of their names, the same in every run (xunit's own order is random): the game's
// state is static, and a run is repeatable only in one order.
public class ByClassName : Xunit.ITestCollectionOrderer
{
	public System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<Xunit.Abstractions.ITestCollection> collections)
	{
		return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName, StringComparer.Ordinal);
	}
}

public class CoreTests
{
	[Fact]
	public void Stack_AllocatesUnitsFromTheFrontUntilFullAndClearStartsOver()
	{
		var buff = new BytePtr(new byte[4 * 16]);
		var stack = new mgCStack();
		stack.Init();
		stack.SetBuffer(buff, 4);

		BytePtr a = stack.Alloc(1);
		BytePtr b = stack.Alloc(2);
		Assert.Equal(0, a.pos);
		Assert.Equal(16, b.pos);
		Assert.Same(buff.bytes, b.bytes);
		Assert.Equal(3, stack.GetSize());
		Assert.Equal(1, stack.GetRemain());
		Assert.True(stack.Alloc(2).isNull);		// no room for two more units

		stack.Free(b);							// frees b and what came after it
		Assert.Equal(3, stack.GetRemain());
		stack.Clear();
		Assert.Equal(4, stack.GetRemain());
		Assert.Equal(0, stack.Alloc(4).pos);
	}

	[Fact]
	public void Stack_Alloc64AlignsAndAChildTakesTheParentsRest()
	{
		var parent = new mgCStack();
		parent.Init();
		parent.SetBuffer(new BytePtr(new byte[16 * 16]), 16);
		parent.Alloc(1);
		Assert.Equal(64, parent.Alloc64(1).pos);
		Assert.Equal(11, parent.GetRemain());

		var child = new mgCStack();
		child.Init();
		child.InheritMemory(parent);
		Assert.Equal(11, child.GetRemain());
		Assert.Equal(80, child.Alloc(1).pos);	// the child's memory starts where the parent's use ends
		parent.DeleteChild();
		Assert.Equal(0, child.GetRemain());

		var free = new mgCStack();				// a stack with no buffer hands out fresh memory
		free.Init();
		Assert.Equal(32, free.Alloc(2).bytes.Length);
	}

	[Fact]
	public void File_LoadFile2ReadsFromStreamingAssetsAndFailsOnAMissingFile()
	{
		FileBytePtr buff = FileBytePtr.Null;
		Assert.True(@file.LoadFile2("mapinfo.txt", ref buff, out int size));
		byte[] want = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "mapinfo.txt"));
		Assert.Equal(want.Length, size);
		Assert.Equal("mapinfo.txt", buff.filepath);

		FileBytePtr none = FileBytePtr.Null;
		Assert.False(@file.LoadFile2("no/such/file.bin", ref none, out int none_size));
		Assert.Equal(0, none_size);

		// a read in the background is done at once and kept by name until cleared
		FileBytePtr bg = FileBytePtr.Null;
		Assert.True(@file.LoadFileBG("mapinfo.txt", ref bg));
		Assert.False(@file.ReadBGSync());
		Assert.Equal(want.Length, @file.GetReadBGFile("mapinfo.txt").size);
		@file.ClearReadBG();
		Assert.Null(@file.GetReadBGFile("mapinfo.txt"));
	}

	[Fact]
	public void File_APackIsAFolderItsMembersAreReadByNameOrByExtension()
	{
		string name = "test_" + Guid.NewGuid().ToString("N") + ".pak";
		string dir = Path.Combine(Application.streamingAssetsPath, name);
		Directory.CreateDirectory(dir);
		try {
			File.WriteAllText(Path.Combine(dir, "b.txt"), "bee");
			File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
			File.WriteAllText(Path.Combine(dir, "c.bin"), "cc");

			FileBytePtr pack = FileBytePtr.Null;
			Assert.True(@file.LoadFile2(name, ref pack));
			FileBytePtr b = @file.GetPackFile(pack, "b.txt", out int size);
			Assert.Equal(3, size);
			Assert.Equal("bee", Encoding.ASCII.GetString(((BytePtr)b).bytes));
			Assert.True(@file.GetPackFile(pack, "none.txt", out int none).isNull);
			Assert.Equal(0, none);

			// the members of one extension, in name order, from start up to max
			var files = new FileBytePtr[4];
			var sizes = new int[4];
			var names = new string[4];
			Assert.Equal(2, @file.GetPackFileExt(pack, "txt", files, 4, sizes, names));
			Assert.Equal(new[] { "a.txt", "b.txt" }, names[..2]);
			Assert.Equal(new[] { 1, 3 }, sizes[..2]);
			Assert.Equal(1, @file.GetPackFileExt(pack, "txt", files, 4, sizes, names, 1));
			Assert.Equal("b.txt", names[0]);
		} finally {
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void File_PathsSplitIntoFolderNameAndExtension()
	{
		@file.DivPathNameExt("map/e01/e01.pak", out string dir, out string fname, out string ext);
		Assert.Equal(("map/e01/", "e01", "pak"), (dir, fname, ext));
		Assert.Equal("map/e01/e01.info", @file.ReplaceFilename("map/e01/e01.pak", "e01.info"));
		Assert.Equal("meswin/wa.pak", @file.FullpathToDatapath(Path.Combine(Application.streamingAssetsPath, "meswin/wa.pak")));
		Assert.Null(@file.FullpathToDatapath("/elsewhere/wa.pak"));
	}

	// the boot straight into the main loop on the field block a_1, without an exception
	internal static void BootA1(Action atStart = null)
	{
		Assert.DoesNotContain("Exception", Boot(DQLOOP.MAIN, 10, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";
			if (f == 0 && atStart != null) atStart();
			return false;
		}));
	}

	// the boot scene as the host makes it: App with its boot loop and the camera manager under it,
	// an AppSystemData, main; then frames run until the limit. Returns what the log printed.
	internal static string Boot(DQLOOP loop, int frames, out App app, Func<int, bool> onFrame = null)
	{
		EngineHost.Reset();
		while (UICamera.GetLockCount() > 0) UICamera.UnlockInput("boot");	// a new run holds no input lock of another test's
		MessageTextTests.ClearCommonMsg();		// and loads its own message table
		var log = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(log);
		try {
			var sys = new GameObject("AppSystemData");
			sys.AddComponent<AppSystemData>().systemPrefabs = new GameObject[0];
			var appObj = new GameObject("App");
			appObj.SetActive(false);
			new GameObject("AppCameraManager").transform.parent = appObj.transform;
			appObj.transform.GetChild(0).gameObject.AddComponent<AppCameraManager>();
			app = appObj.AddComponent<App>();
			app.bootLoop = loop;
			app.appSystemData = sys;
			if (loop == DQLOOP.DBG_MENU) new GameObject("Debug Camera").AddComponent<Camera>();
			new GameObject("main").AddComponent<main>();
			appObj.SetActive(true);
			for (int f = 0; f < frames && !EngineHost.QuitRequested; f++) {
				if (onFrame != null && onFrame(f)) break;
				EngineHost.RunFrame(1f / 30f);
			}
		} finally {
			Console.SetOut(old);
		}
		return log.ToString();
	}

	[Fact]
	public void Start_IntoTheTitleLoop()
	{
		string log = Boot(DQLOOP.TITLE, 60, out App app);
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
		Assert.Same(app.transform.GetChild(0).GetComponent<AppCameraManager>(), App.cameraManager);
	}

	[Fact]
	public void Start_IntoTheDebugMenuLoop()
	{
		string log = Boot(DQLOOP.DBG_MENU, 10, out App app);
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(DQLOOP.DBG_MENU, mloop.GetNowLoopNo());
	}

	[Fact]
	public void Start_IntoTheMainLoopAtTheDebugStartMap()
	{
		string log = Boot(DQLOOP.MAIN, 10, out App app, f => {
			if (f == 0) main.instance.dbgStartMap = "a_1";	// a field block, as the inspector sets it
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(DQLOOP.MAIN, mloop.GetNowLoopNo());
		Assert.False(mloop.boot);								// the init is over: the main loop runs
		Assert.Equal(dq_mapinfo.SearchMapNo("a_1"), dq_mapjump.GetMainMapNo());
		dqCScene scene = mloop.GetMainScene();
		Assert.Equal(new Vector3(120f, 0f, 340f), scene.GetControlChara().GetPosition());	// map/a_1/a_1.map's start
	}

	[Fact]
	public void LoopSwitching_TheDebugMenuEndsIntoTheLoopSetAsNext()
	{
		var arg = new InitLoopArg();
		string log = Boot(DQLOOP.DBG_MENU, 60, out App app, f => {
			if (f == 5) {
				mloop.NextLoop(DQLOOP.TITLE, arg);
				dbgloop.Exit = true;			// the loop's main now answers NEXT
			}
			return f > 5 && mloop.GetNowLoopNo() == DQLOOP.TITLE;
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
	}

	// the debug menu's pick of the main loop (the debug scene's part): the main loop starts in the town picked,
	// its scene memory laid out as at a boot (the title's init never ran)
	[Fact]
	public void LoopSwitching_TheDebugMenuGoesOnToTheMainLoop()
	{
		string log = Boot(DQLOOP.DBG_MENU, 60, out App app, f => {
			if (f == 5) {
				mloop.NextLoop(DQLOOP.MAIN, new InitLoopArg { MapName = "m01" });
				dbgloop.Exit = true;
			}
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(DQLOOP.MAIN, mloop.GetNowLoopNo());
		Assert.Equal(dq_mapinfo.SearchMapNo("m01"), dq_mapjump.GetMainMapNo());
		Assert.NotNull(mloop.GetMainScene().GetMap(0));
	}

	[Fact]
	public void SoftReset_ExitThenInitStartsTheBootLoopAgain()
	{
		string log = Boot(DQLOOP.DBG_MENU, 60, out App app, f => {
			if (f == 5) {
				mloop.NextLoop(DQLOOP.TITLE, new InitLoopArg());
				dbgloop.Exit = true;
			}
			return f > 5 && mloop.GetNowLoopNo() == DQLOOP.TITLE;
		});
		Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
		var sw = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(sw);
		try {
			app.gameObject.SendMessage("SystemReset");
			Assert.Equal(DQLOOP.DBG_MENU, mloop.GetNowLoopNo());	// back to the boot loop
			new GameObject("Debug Camera").AddComponent<Camera>();	// what the debug menu's scene holds (the title's load let it go)
			for (int f = 0; f < 10; f++) EngineHost.RunFrame(1f / 30f);
		} finally {
			Console.SetOut(old);
		}
		Assert.DoesNotContain("Exception", log + sw);
		Assert.Equal(DQLOOP.DBG_MENU, mloop.GetNowLoopNo());
	}

	[Fact]
	public void Quit_EndsTheRunAfterTheQuitCameraIsUp()
	{
		string log = Boot(DQLOOP.TITLE, 60, out App app, f => {
			if (f == 10) App.Quit();
			return false;
		});
		Assert.DoesNotContain("Exception", log);
		Assert.True(EngineHost.QuitRequested);
		Assert.NotNull(GameObject.Find("quitCamera"));
	}
}
