// Tests of first-commit scene behaviours that switch objects rather than draw: slot lights, animation speeds, shader lists, saved input.
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SceneTests
{
	/// <summary>
	/// The three sevens and three grids that the controller cycles and flashes.
	/// </summary>
	static readonly string[] Sevens = { "slot01:_7_L_2", "slot01:_7_c_1", "slot01:_7_R_2", "slot01:grid56", "slot01:grid54", "slot01:grid55" };
	/// <summary>
	/// The lights that stay off while the sevens cycle.
	/// </summary>
	static readonly string[] Others = { "slot01:cube13", "slot01:cube12", "slot01:cube11", "slot01:cube10", "slot01:cube9", "slot01:cube8", "slot01:cube7",
		"slot01:lamp01__v0_1", "slot01:lamp02__v0_1", "slot01:lamp03__v0_1", "slot01:lamp04__v0_1", "slot01:lamp05__v0_1" };

	/// <summary>
	/// A light counts as lit when its renderer is enabled.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name).renderer.enabled; }

	[Fact]
	public void LightController_CyclesSevensUntilAFruitFlashesThenFlashesAll()
	{
		EngineHost.Reset();
		// The objects are created before the controller, which finds them by name.
		foreach (string n in Sevens) new GameObject(n).AddComponent<Renderer>();
		foreach (string n in Others) new GameObject(n).AddComponent<Renderer>();
		var lc = new GameObject("lights").AddComponent<LightController>();
		// One frame runs the controller's start.
		EngineHost.RunFrame(0.02f);
		Assert.True(lc.IsStartEnd());
		// cycling: the first seven is lit, the others are not, fruit lights start off
		Assert.True(On("slot01:_7_L_2"));
		Assert.False(On("slot01:_7_c_1"));
		Assert.False(On("slot01:cube13"));
		// After eight more frames the cycle has moved on to the centre seven.
		for (int i = 0; i < 8; i++) EngineHost.RunFrame(0.02f);
		Assert.True(On("slot01:_7_c_1"));
		// a flashing fruit switches the sevens off
		lc.SetFruitLightFlash(0, true);
		EngineHost.RunFrame(0.02f);
		Assert.False(On("slot01:_7_c_1"));
		// index FRUIT_NUM flashes the sevens
		lc.SetFruitLightFlash(7, true);
		lc.SetNumberLight(4, true);
		EngineHost.RunFrame(0.02f);
		Assert.True(On("slot01:grid54"));
		Assert.True(On("slot01:cube13"));
		Assert.True(On("slot01:lamp05__v0_1"));
		lc.TurnOffLights();
		Assert.False(On("slot01:lamp05__v0_1"));
		// Reset removes the scene objects so that later tests start empty.
		EngineHost.Reset();
	}

	[Fact]
	public void TweakAnimationSpeed_SetsClipSpeedsAndStopsWithoutRuntimeUpdate()
	{
		EngineHost.Reset();
		var go = new GameObject("chara");
		var anim = go.AddComponent<Animation>();
		var clip = new AnimationClip { name = "run" };
		anim.AddClip(clip, "run");
		var t = go.AddComponent<TweakAnimationSpeed>();
		// The empty second setting is skipped without an error.
		t.animSettings = new[] { new TweakAnimationSpeed.Setting { clip = clip, speed = 2f }, new TweakAnimationSpeed.Setting() };
		EngineHost.RunFrame(0.02f);
		Assert.Equal(2f, anim["run"].speed);
		// After applying the speeds in its first frame, the component disables itself.
		Assert.False(t.enabled);
		EngineHost.Reset();
	}

	[Fact]
	public void TestListShader_ListsOnlyTheShadersThatAreSet()
	{
		var l = new TestListShader();
		// With no list set, ToArray returns null.
		Assert.Null(l.ToArray());
		Shader s = Shader.Find("Diffuse");
		// The entry with no shader is left out of the result.
		l.shaderAssets = new[] { new TestListShader.ShaderAsset { shader = s }, new TestListShader.ShaderAsset() };
		Assert.Equal(new[] { s }, l.ToArray());
	}

	[Fact]
	public void UIInputSaved_LoadsAndSavesItsPlayerPrefsField()
	{
		EngineHost.Reset();
		PlayerPrefs.SetString("tests1.UIInputSaved", "HELLO");
		var go = new GameObject("input");
		// The object stays inactive while the field is set, so the load on activation reads the
		// right key.
		go.SetActive(false);
		var input = go.AddComponent<UIInputSaved>();
		input.playerPrefsField = "tests1.UIInputSaved";
		go.SetActive(true);
		Assert.Equal("HELLO", input.text);
		// onSubmit writes the new text back to the same PlayerPrefs key.
		input.onSubmit("NEW");
		Assert.Equal("NEW", PlayerPrefs.GetString("tests1.UIInputSaved"));
		EngineHost.Reset();
	}
}
