// Tests of first-commit files that compile against the stand-ins alone.
using System.Collections.Generic;
using TextDataAnalyzer;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class FoundationTests
{
	[Fact]
	public void AtMarkIndexFormat_SplitsElementsAtTheirIndexMarksAndStopsAt999()
	{
		var f = new AtMarkIndexFormat();
		Assert.True(f.Exec("@3\nfirst // note\nsecond\n@7\nthird\n@999\n@8\nlost"));
		Assert.Equal(2, f.GetElementNum());
		Assert.Equal(3, f.GetElement(0).index);
		Assert.Equal(new List<string> { "first // note", "second" }, f.GetElement(0).lines);
		Assert.Equal(7, f.GetElement(1).index);
		Assert.Null(f.GetElement(2));
		// without the end mark the text is incomplete
		Assert.False(new AtMarkIndexFormat().Exec("@1\nline"));
		// lines before the first index mark belong to no element
		Assert.True(f.Exec("\n@1\nline\n@999"));
		Assert.Equal(new List<string> { "line" }, f.GetElement(0).lines);
	}

	[Fact]
	public void ColorConvert_RgbToHsvGivesHueSaturationValue()
	{
		ColorConvert.RgbToHsv(out float h, out float s, out float v, 0f, 0f, 1f);
		Assert.Equal(240f, h, 3);
		Assert.Equal(1f, s, 3);
		Assert.Equal(1f, v, 3);
		// a grey has no saturation, and a hue below zero wraps round
		ColorConvert.RgbToHsv(out h, out s, out v, new Color(0.5f, 0.5f, 0.5f));
		Assert.Equal(0f, s, 3);
		ColorConvert.RgbToHsv(out h, out s, out v, 1f, 0f, 0.5f);
		Assert.Equal(330f, h, 3);
	}

	[Fact]
	public void GameDeltaFrame_CountsWholeConsoleFramesAndCarriesTheRest()
	{
		EngineHost.Reset();
		Time.maximumDeltaTime = 1f;
		EngineHost.RunFrame(1f / 20f);
		GameDeltaFrame.Init();
		GameDeltaFrame.Step();
		// 1/20 s is 1.5 frames at 30 fps: rounds to 2, carrying -0.5 frame
		Assert.Equal(2, GameDeltaFrame.GetDeltaFrame());
		GameDeltaFrame.Step();
		Assert.Equal(1, GameDeltaFrame.GetDeltaFrame());
		// at 20 fps a 30 fps count of 10 is scaled to 20/30 of it
		Assert.Equal(6, GameDeltaFrame.TIMESPEED_ADJUSTRATE(10));
	}
}
