// Tests of the casino part: starting, running and ending a casino game (casino.InitCasinoGame, CasinoGameLoop),
// the slot machine's pattern textures (SlotMesh, as SlotController sets the bet ratio's look).
using System;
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
		App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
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
		App.cameraManager = new GameObject("cameras").AddComponent<AppCameraManager>();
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
}
