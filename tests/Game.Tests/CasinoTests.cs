// Tests of the casino part: starting, running and ending a casino game (casino.InitCasinoGame, CasinoGameLoop),
// the slot machine's pattern textures (SlotMesh, as SlotController sets the bet ratio's look).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class CasinoTests
{
	static Texture2D Tex(string name)
	{
		Texture2D t = new Texture2D();
		t.name = name;
		return t;
	}

	// an object with a renderer under parent whose main texture is tex
	static Material Part(string name, Transform parent, Texture tex)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		Material mat = go.AddComponent<Renderer>().material;
		mat.SetTexture("_MainTex", tex);
		return mat;
	}

	static SlotMesh Machine(Texture2D[] patterns, out Material body, out Material lamp)
	{
		GameObject machine = new GameObject("slot");
		SlotMesh mesh = machine.AddComponent<SlotMesh>();
		mesh.textures = patterns;
		body = Part("body", machine.transform, Tex("slot01"));
		lamp = Part("lamp", machine.transform, Tex("lamp"));
		return mesh;
	}

	[Fact]
	public void SlotMesh_SetPatternPutsThePatternOnTheMachineAndTheThreeDrums()
	{
		EngineHost.Reset();
		Texture2D[] patterns = { Tex("slot01"), Tex("slot01"), Tex("slot01"), Tex("slot01"), Tex("slot01") };
		Material body, lamp;
		SlotMesh mesh = Machine(patterns, out body, out lamp);
		Texture lampTex = lamp.GetTexture("_MainTex");
		Material[] drums = new Material[3];
		for (int i = 0; i < 3; i++) {
			GameObject drum = new GameObject("Drum" + (i + 1));
			drums[i] = Part("reel", drum.transform, Tex("slot01"));
		}
		Material elsewhere = Part("poster", null, Tex("slot01"));
		Texture elsewhereTex = elsewhere.GetTexture("_MainTex");

		mesh.SetPattern(2);
		Assert.Same(patterns[2], body.GetTexture("_MainTex"));
		foreach (Material m in drums) {
			Assert.Same(patterns[2], m.GetTexture("_MainTex"));
		}
		Assert.Same(lampTex, lamp.GetTexture("_MainTex"));			// only textures named slot01
		Assert.Same(elsewhereTex, elsewhere.GetTexture("_MainTex"));	// only the machine and the drums

		// the patterns are slot01 textures too, so the look can change again
		mesh.SetPattern(4);
		Assert.Same(patterns[4], drums[1].GetTexture("_MainTex"));
		EngineHost.Reset();
	}

	[Fact]
	public void SlotMesh_TexturesNotNamedSlot01StayAndAMissingDrumStopsTheChange()
	{
		EngineHost.Reset();
		Texture2D[] patterns = { Tex("p0"), Tex("p1"), Tex("p2"), Tex("p3"), Tex("p4") };
		Material body, lamp;
		SlotMesh mesh = Machine(patterns, out body, out lamp);
		Material drum1 = Part("reel", new GameObject("Drum1").transform, Tex("slot01"));
		Material drum2 = Part("reel", new GameObject("Drum2").transform, Tex("slot01"));

		// no Drum3: the machine and the first two drums change, then the missing drum throws
		Assert.Throws<NullReferenceException>(() => mesh.SetPattern(1));
		Assert.Same(patterns[1], body.GetTexture("_MainTex"));
		Assert.Same(patterns[1], drum2.GetTexture("_MainTex"));

		// once changed, a texture is named after its pattern and is no longer swapped
		Part("reel", new GameObject("Drum3").transform, Tex("slot01"));
		mesh.SetPattern(3);
		Assert.Same(patterns[1], body.GetTexture("_MainTex"));
		Assert.Same(patterns[1], drum1.GetTexture("_MainTex"));
		EngineHost.Reset();
	}

	[Fact]
	public void CasinoGame_StartsRunsUntilClosedThenFadesOutAndEnds()
	{
		EngineHost.Reset();
		SceneEventTests.NewApp();		// App and its camera manager, as the boot scene holds them
		casino.ExitCasinoGame();
		mglib.mgInit(SCR.SCR_512_448);			// as mloop starts the drawing
		mloop.GetMainScene().InitScene();
		CasinoGameInfo info = new CasinoGameInfo();
		info.m_slot_type = 2;

		Assert.True(casino.InitCasinoGame(casino.CSL.SLOT, info));
		Assert.True(casino.IsRunCasinoGame());
		Assert.Same(info, casino.cinfo);
		Assert.Equal(casino.CSL.SLOT, casino.CasinoGameLoop());
		Assert.Equal(casino.CSL.SLOT, casino.CasinoGameLoop());

		// the game asks to close: a fade-out, and the game ends when it is over
		casino.Close = true;
		casino.CSL csl = casino.CSL.SLOT;
		int frames = 0;
		while (csl != casino.CSL.NONE && frames < 200) {
			csl = casino.CasinoGameLoop();
			frames++;
		}
		Assert.Equal(casino.CSL.NONE, csl);
		Assert.True(frames > 2);
		Assert.False(casino.IsRunCasinoGame());
		EngineHost.Reset();
	}

	[Fact]
	public void CasinoGame_NoGameLoopsToNoneAndExitIsAlwaysFalse()
	{
		EngineHost.Reset();
		SceneEventTests.NewApp();		// App and its camera manager, as the boot scene holds them
		casino.ExitCasinoGame();
		Assert.False(casino.IsRunCasinoGame());
		Assert.Equal(casino.CSL.NONE, casino.CasinoGameLoop());
		Assert.False(casino.ExitCasinoGame());

		// a game ended directly (as the slot machine does) is over at once; Close is cleared by the next start
		casino.Close = true;
		casino.InitCasinoGame(casino.CSL.BINGO, new CasinoGameInfo());
		Assert.False(casino.Close);
		Assert.False(casino.ExitCasinoGame());
		Assert.Equal(casino.CSL.NONE, casino.CasinoGame);
		Assert.Equal(casino.CSL.NONE, casino.CasinoGameLoop());
		EngineHost.Reset();
	}

	static T Part<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static GameObject Button(GameObject parent, string name)
	{
		GameObject b = Part<BoxCollider>(parent, name).gameObject;
		Part<UISlicedSprite>(b, "sprite");
		return b;
	}

	// a casino GUI scene as it holds its objects: the root (CasinoNGUI of the kind, whose start loads its root prefab, handed
	// in here as its bundle, and puts it in the scene), the background it shows (its atlas a resource) and the system's
	// message window that it moves
	static void CasinoScene(CasinoNGUI.Kind kind, GameObject rootPrefab)
	{
		if (NGUIResource.Instance.IsLoaded(BackGroundUI.DEFAULT_PREFAB_PATH)) NGUIResource.Instance.Unload(BackGroundUI.DEFAULT_PREFAB_PATH);	// left by other tests
		EngineHost.AddResource(BackGroundUI.DEFAULT_PREFAB_PATH, Part<UIAtlas>(rootPrefab.transform.parent.gameObject, "outside_screen").gameObject);
		TownJobsTests.MessageWindows();		// the system scene's, its prefabs loaded
		new GameObject("MessageWindowRoot");
		var bgPanel = new GameObject("BackGroundPanel").AddComponent<UIPanel>();
		Part<BackGroundUI>(bgPanel.gameObject, "BackGroundUI")._panel = bgPanel;
		App.cameraManager.menuBgCamera = Part<Camera>(App.cameraManager.gameObject, "MenuBgCamera");
		EngineHost.AddAssetBundle(System.IO.Path.Combine(Application.streamingAssetsPath, "NGUI/Casino/" + rootPrefab.name + ".unity3d"), rootPrefab);
		var root = new GameObject(kind.ToString());
		root.SetActive(false);
		CasinoNGUI ngui = root.AddComponent<CasinoNGUI>();
		ngui._kind = kind;
		root.SetActive(true);
		for (int f = 0; f < 10 && App.GUIRoot != ngui; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Same(ngui, App.GUIRoot);
	}

	// the Slot GUI scene: the drums, the machine's mesh and the SlotRoot prefab's controller and parts
	static SlotController SlotScene()
	{
		for (int i = 0; i < 3; i++) {
			new GameObject("Drum" + (i + 1)).AddComponent<DrumController>();
		}
		new GameObject("SlotMesh").AddComponent<SlotMesh>().textures = new Texture2D[5];
		string[] lights = { "_7_L_2", "_7_c_1", "_7_R_2", "grid56", "grid54", "grid55", "cube13", "cube12", "cube11", "cube10",
			"cube9", "cube8", "cube7", "lamp01__v0_1", "lamp02__v0_1", "lamp03__v0_1", "lamp04__v0_1", "lamp05__v0_1" };
		foreach (string l in lights) {
			new GameObject("slot01:" + l).AddComponent<Renderer>();
		}

		var assets = new GameObject("assets");
		assets.SetActive(false);
		var machine = new GameObject("SlotRoot");		// the prefab
		machine.transform.parent = assets.transform;
		SlotController slot = machine.AddComponent<SlotController>();
		slot._uiCamera = Part<Camera>(machine, "camera");
		slot._slotUI = machine.AddComponent<SlotUI>();
		slot._slotUI._prefabTag = machine.AddComponent<PrefabTag>();
		var coin = Part<PrefabChildTag>(machine, "coin");
		coin.spriteList = new UISprite[] { coin.gameObject.AddComponent<UISprite>() };
		slot._slotUI._prefabTag.prefabChildList = new[] { coin };
		slot._slotUI._upBtn = Button(machine, "up");
		slot._slotUI._downBtn = Button(machine, "down");
		slot._slotUI._startBtn = Button(machine, "start");
		slot._message = machine.AddComponent<SlotMessage>();
		slot._message._frameSprite = Part<UISprite>(machine, "frame");
		slot._message._centerBarSprite = Part<UISprite>(machine, "bar");
		slot._message._upperLabel = Part<UILabel>(machine, "upper");
		slot._message._lowerLabel = Part<UILabel>(machine, "lower");
		slot._message._bigLabel = Part<UILabel>(machine, "big");
		slot._message._coinLabel = Part<UILabel>(machine, "coins");
		slot._message._betLabel = Part<UILabel>(machine, "bet");
		slot._coinCounter = machine.AddComponent<CoinCounter>();
		slot._coinCounter._label = Part<UILabel>(machine, "counter");
		slot._lightController = machine.AddComponent<LightController>();
		slot._closeBtn = Part<BoxCollider>(machine, "close").gameObject;
		slot._closeBtn.SetActive(false);
		CasinoScene(CasinoNGUI.Kind.Slot, machine);
		return SlotController.Instance;
	}

	// job: a casino game, started by the slot machine's talk (villager 8 of the town e01, whose program's _CASINO_GAME
	// starts machine type 13, 20:1000, 10 tokens a line, and asks for the Slot GUI scene), is played in its GUI scene
	// while the main loop runs the casino loop; the back key closes the machine, the main loop fades out and ends the
	// game, the field screen is asked for again and the talk is over
	[Fact]
	public void SlotGame_TheMainLoopRunsItUntilTheBackKeyClosesTheMachineAndTheFadeEndsIt()
	{
		TownJobsTests.BootTown();
		casino.ExitCasinoGame();
		dq_main.SaveData.CasinoData.Coin = 35;
		TownJobsTests.TalkInTown(8);
		for (int f = 0; f < 10 && !casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal("Slot", EngineHost.LoadedAdditiveLevel);
		new GameObject("ui").AddComponent<UICamera>();
		SlotController slot = SlotScene();
		for (int f = 0; f < 4; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(10, slot.bet_ratio);
		Assert.True(slot._closeBtn.activeSelf);		// ready to bet
		Assert.True(slot._slotUI._upBtn.GetComponent<BoxCollider>().enabled);
		slot.gameObject.SendMessage("BetPlusOne");	// the up button's message
		Assert.Equal(25, CasinoCommon.Coin);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal("Tokens", slot._message._upperLabel.text);		// the bar's texts
		Assert.Equal("Bet 10", slot._message._betLabel.text);

		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.RunFrame(1f / 30f);			// let go: the slot on top of the back-key stack closes
		Assert.True(casino.Close);
		Assert.False(slot._slotUI._upBtn.GetComponent<BoxCollider>().enabled);
		Assert.True(casino.IsRunCasinoGame());		// fading out
		for (int f = 0; f < 30 && casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		Assert.False(casino.IsRunCasinoGame());
		Assert.Equal(35, dq_main.SaveData.CasinoData.Coin);		// the save keeps the tokens of the last spin
		for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
		Assert.False(UICamera.IsBlockInput());		// input let go
		App.GUIRoot = null;
		TownJobsTests.Done();
	}

	// too few tokens for the machine (villager 8's, 10 a line): a tap leaves, back to the field
	[Fact]
	public void SlotGame_TooFewTokensForTheMachineATapLeaves()
	{
		TownJobsTests.BootTown();
		casino.ExitCasinoGame();
		dq_main.SaveData.CasinoData.Coin = 5;
		TownJobsTests.TalkInTown(8);		// machine 13: 10 tokens a line
		for (int f = 0; f < 10 && !casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		new GameObject("ui").AddComponent<UICamera>();
		SlotController slot = SlotScene();
		for (int f = 0; f < 4; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(10, slot.bet_ratio);
		Assert.False(casino.Close);
		EngineHost.SetMouseButton(0, true, Vector3.zero);
		EngineHost.RunFrame(1f / 30f);
		EngineHost.SetMouseButton(0, false, Vector3.zero);
		Assert.True(casino.Close);
		for (int f = 0; f < 30 && casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		Assert.False(casino.IsRunCasinoGame());
		for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);		// the casino's root let go
		Assert.Null(CasinoNGUI.Instance);
		Assert.False(UICamera.IsBlockInput());		// input let go
		App.GUIRoot = null;
		TownJobsTests.Done();
	}

	static GameObject Model(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		return go;
	}

	// the Bingo GUI scene's machine as the BingoRoot prefab holds it: the machine, its card UI, message,
	// the crane slime with its clips, the boards, lights and the ball and tile prefabs
	static BingoMachine BingoScene()
	{
		var assets = new GameObject("assets");
		assets.SetActive(false);
		foreach (string n in new[] { "kanban:aka__n1", "kanban:ao__n1", "kanban:murasaki__n1", "ball_nullb", "null117", "body_in:ef01", "body_in:ef02" }) {
			new GameObject(n);
		}
		GameObject won = new GameObject("4BINGO");		// the bingo board, its tweens played by a win
		won.AddComponent<TweenPosition>().enabled = false;
		won.AddComponent<TweenColor>().enabled = false;
		foreach (string n in new[] { "0start", "1reach", "2reach", "3reach" }) {
			GameObject board = new GameObject(n);
			board.AddComponent<UISprite>();
			board.AddComponent<TweenDelayPlay>();
		}
		GameObject hit = new GameObject("HitNumber");
		hit.AddComponent<PrefabTag>().tweenList = new UITweener[5];
		for (int i = 0; i < 5; i++) {
			hit.GetComponent<PrefabTag>().tweenList[i] = hit.AddComponent<UiCommonTests.MoveTween>();
		}
		hit.AddComponent<Animation>();
		new GameObject("HitNumberBG").AddComponent<UISprite>();
		new GameObject("Number").AddComponent<UISprite>();

		var machineObj = new GameObject("BingoRoot");		// the prefab
		machineObj.transform.parent = assets.transform;
		BingoMachine machine = machineObj.AddComponent<BingoMachine>();
		machine._orthoCamera = Part<Camera>(machineObj, "ortho");
		machine._persCamera = Part<Camera>(machineObj, "pers");
		machine._messageWindowCamera = Part<Camera>(machineObj, "msg");
		machine._closeBtn = Part<BoxCollider>(machineObj, "close").gameObject;
		UIButtonInvoke.SetInvokeParameter(machine._closeBtn.AddComponent<UIButtonInvoke>(), machine, "CloseBingo");
		machine.hat_light_prefab = Model("hat");
		machine.hat_light_prefab.transform.parent = assets.transform;
		for (int i = 0; i < machine.hat_lights.Length; i++) {
			machine.hat_lights[i] = new GameObject("hat" + i);
		}
		machine.ballPrefabs = new GameObject[24];
		BingoUI ui = Part<BingoUI>(machineObj, "ui");
		ui._prefabTag = ui.gameObject.AddComponent<PrefabTag>();
		ui.tilePrefabs = new GameObject[24];
		for (int i = 0; i < 24; i++) {
			machine.ballPrefabs[i] = new GameObject("ball" + (i + 1));
			machine.ballPrefabs[i].transform.parent = assets.transform;
			ui.tilePrefabs[i] = new GameObject("tile" + (i + 1));
			ui.tilePrefabs[i].transform.parent = assets.transform;
		}
		ui.flippedPrefab = Model("flipped");
		ui.flippedPrefab.transform.parent = assets.transform;
		ui.glowPrefab = Model("glow");		// the reach's glow on a card's tiles
		ui.glowPrefab.transform.parent = assets.transform;
		for (int i = 0; i < ui.emphasis.Length; i++) {
			ui.emphasis[i] = new GameObject("emphasis" + i);
		}
		foreach (string b in new[] { "up", "down", "start" }) {
			GameObject btn = Button(ui.gameObject, b);
			Part<UILabel>(btn, "label");
			btn.AddComponent<UIRepeatButton>();
			if (b == "up") ui._upBtn = btn; else if (b == "down") ui._downBtn = btn; else ui._startBtn = btn;
		}
		machine._bingoUI = ui;
		BingoMessage msg = Part<BingoMessage>(machineObj, "message");
		msg._frameSprite = Part<UISprite>(msg.gameObject, "frame");
		msg._centerBarSprite = Part<UISprite>(msg.gameObject, "bar");
		msg._upperLabel = Part<UILabel>(msg.gameObject, "upper");
		msg._lowerLabel = Part<UILabel>(msg.gameObject, "lower");
		msg._bigLabel = Part<UILabel>(msg.gameObject, "big");
		msg._coinLabel = Part<UILabel>(msg.gameObject, "coins");
		msg._betLabel = Part<UILabel>(msg.gameObject, "bet");
		machine._message = msg;
		machine._slime = Part<BingoSlime>(machineObj, "slime");
		machine._slime._crane = new GameObject("crane");
		Animation anim = machine._slime._crane.AddComponent<Animation>();
		foreach (string clip in new[] { "待ち", "下がり", "下がり待ち", "上がり", "上がり待ち", "落とす01", "落とす02" }) {
			anim.AddClip(new AnimationClip { length = 0.2f }, clip);
		}
		CasinoScene(CasinoNGUI.Kind.Bingo, machineObj);
		return CasinoNGUI.Instance.GetComponentInChildren<BingoMachine>();
	}

	// job: bingo (CasinoNGUI Bingo scene, BingoMachine, from villager 9's talk): the game started for bingo, a bet placed
	// with the up button and the start button; the crane fetches the first ball, it is shown and marked on the card; the
	// game played to its end, the machine's close button closes it, the main loop fades out and ends the game, back to the field
	[Fact]
	public void Bingo_BetAndStartTheCraneDrawsTheBallsOntoTheCardAndAfterTheGameTheCloseButtonLeaves()
	{
		TownJobsTests.BootTown();
		casino.ExitCasinoGame();
		eDQ_LANG_CODE lang = lang_func.GetLanguageCode();
		lang_func.SetLanguageCode(eDQ_LANG_CODE.LANG_KAN, false);	// boards from the atlas: the English ones take textures from bundles
		dq_main.SaveData.CasinoData.Coin = 8;
		var log = new System.IO.StringWriter();
		var was = System.Console.Out;
		System.Console.SetOut(log);
		TownJobsTests.TalkInTown(9);
		for (int f = 0; f < 10 && !casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		EngineHost.RunFrame(1f / 30f);
		Assert.Equal("Bingo", EngineHost.LoadedAdditiveLevel);
		new GameObject("ui").AddComponent<UICamera>();
		BingoMachine bingo = BingoScene();
		for (int f = 0; f < 4; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal(100, bingo.bet_max);
		Assert.True(bingo._closeBtn.activeSelf);
		Assert.False(bingo._bingoUI._startBtn.GetComponent<BoxCollider>().enabled);	// nothing bet yet

		bingo.gameObject.SendMessage("PlusBetButton");		// the buttons' messages
		bingo.gameObject.SendMessage("PlusBetButton");		// 10 would be more than the 8 tokens held
		Assert.True(bingo._bingoUI._startBtn.GetComponent<BoxCollider>().enabled);
		Assert.False(bingo._bingoUI._upBtn.GetComponent<BoxCollider>().enabled);
		bingo.gameObject.SendMessage("StartButton");
		Assert.False(bingo._closeBtn.activeSelf);			// no leaving while the balls are drawn
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (bingo.lottery_cnt < 1 && clock.ElapsedMilliseconds < 5000) {
			System.Threading.Thread.Sleep(5);
			EngineHost.RunFrame(1f / 30f);
		}
		Assert.Equal(1, bingo.lottery_cnt);				// the first ball is in, the crane goes for the next
		Assert.Equal(2, bingo._bingoUI.GetComponentsInChildren<Renderer>().Length);	// the free centre and the ball's number turned
		Assert.Equal(1, bingo._bingoUI.transform.Cast<Transform>().Count(t => t.name.StartsWith("tile") && t.localPosition.x == 168f));	// the ball in the history
		while (!bingo._closeBtn.activeSelf && clock.ElapsedMilliseconds < 30000) {		// the game played to its end
			System.Threading.Thread.Sleep(5);
			EngineHost.RunFrame(1f / 30f);
			if (dq_sound.IsOpenStreamingMe()) dq_sound.CloseStreamingMe();		// a win's fanfare has run out
		}
		Assert.True(bingo._closeBtn.activeSelf);
		Assert.NotEqual(8, dq_main.SaveData.CasinoData.Coin);		// the bet lost or won, the tokens saved
		bingo._closeBtn.SendMessage("OnClick");		// the machine's close button
		Assert.True(casino.Close);
		for (int f = 0; f < 30 && casino.IsRunCasinoGame(); f++) EngineHost.RunFrame(1f / 30f);
		Assert.False(casino.IsRunCasinoGame());
		for (int f = 0; f < 3; f++) EngineHost.RunFrame(1f / 30f);
		Assert.Equal("FieldNGUI", EngineHost.LoadedAdditiveLevel);
		Assert.Equal(CM.CM_NORMAL, dq_main.GetMainCtrlMode());
		Assert.False(UICamera.IsBlockInput());		// input let go
		System.Console.SetOut(was);
		Assert.DoesNotContain("Exception", log.ToString());
		App.GUIRoot = null;
		lang_func.SetLanguageCode(lang, false);
		TownJobsTests.Done();
	}
}
