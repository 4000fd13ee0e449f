// Tests of the sound part: audio placed in scenes (SeHolder registering its sources with SePlayer, BgmPlayer looping)
// and the sound tables (the volume text, the audio cfg text).
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SoundTests
{
	// a scene object holding SE sources, as a scene would place it
	static SeHolder PlaceHolder(SePlayer.HolderId id, int num)
	{
		AudioSource[] sources = new AudioSource[num];
		for (int i = 0; i < num; i++) {
			sources[i] = new GameObject("se" + i).AddComponent<AudioSource>();
		}
		SeHolder holder = new GameObject("SeHolder" + id).AddComponent<SeHolder>();
		holder.holderId = id;
		holder.audioSources = sources;
		return holder;
	}

	[Fact]
	public void SeHolderInScene_PlaysItsCopyThroughSePlayerUntilDestroyed()
	{
		EngineHost.Reset();
		SeHolder holder = PlaceHolder(SePlayer.HolderId.SYSTEM, 3);
		AudioSource prefab = holder.audioSources[1];
		EngineHost.RunFrame(0.02f);

		AudioSource played = SePlayer.Play(SePlayer.SeId.SY_000_003);
		Assert.NotNull(played);
		Assert.NotSame(prefab, played);			// Start made a copy under the holder
		Assert.Same(holder.transform, played.transform.parent);
		Assert.True(played.isPlaying);
		Assert.False(prefab.isPlaying);

		Object.Destroy(holder.gameObject);
		EngineHost.RunFrame(0.02f);
		Assert.Null(SePlayer.Get(SePlayer.SeId.SY_000_003));
		EngineHost.Reset();
	}

	[Fact]
	public void SePlayer_OneHolderAnIdAndLookupsOutsideTheSources()
	{
		EngineHost.Reset();
		SeHolder field = PlaceHolder(SePlayer.HolderId.FIELD, 2);
		field.audioSources[0] = null;
		SeHolder second = PlaceHolder(SePlayer.HolderId.FIELD, 4);
		SeHolder battle = PlaceHolder(SePlayer.HolderId.BATTLE, 6);
		EngineHost.RunFrame(0.02f);

		// the second holder of FIELD is refused, and removing it changes nothing
		Assert.False(SePlayer.SetSeHolder(SePlayer.HolderId.FIELD, second));
		Assert.False(SePlayer.RemoveSeHolder(SePlayer.HolderId.FIELD, second));
		Assert.False(SePlayer.SetSeHolder(SePlayer.HolderId.SYSTEM, null));

		// an empty slot of FIELD falls through to the next holder; an id past every holder is null
		Assert.Same(battle.audioSources[0], SePlayer.Get(SePlayer.SeId.SY_000_000));
		Assert.Same(field.audioSources[1], SePlayer.Get(SePlayer.SeId.SY_000_003));
		Assert.Same(battle.audioSources[5], SePlayer.Get(SePlayer.SeId.BS_999_014));
		Assert.Null(SePlayer.Play(SePlayer.SeId.BS_999_015));
		Assert.Null(SePlayer.Get(SePlayer.SeId.NONE));

		// the instance call plays as the static one does
		field.gameObject.AddComponent<SePlayer>().PlaySe(SePlayer.SeId.SY_000_003);
		Assert.True(field.audioSources[1].isPlaying);
		EngineHost.Reset();
	}

	[Fact]
	public void BgmPlayer_StartsOnStartAndLoopsKeepingTheOvershoot()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("bgm");
		BgmPlayer player = go.AddComponent<BgmPlayer>();
		player.bgm = go.AddComponent<AudioSource>();
		player.loopStartPoint = 1000;
		player.loopEndPoint = 5000;
		EngineHost.RunFrame(0.02f);
		Assert.True(player.bgm.isPlaying);

		player.bgm.timeSamples = 4999;
		EngineHost.RunFrame(0.02f);
		Assert.Equal(4999, player.bgm.timeSamples);
		player.bgm.timeSamples = 5030;
		EngineHost.RunFrame(0.02f);
		Assert.Equal(1030, player.bgm.timeSamples);

		// no end point: no loop
		player.loopEndPoint = 0;
		player.bgm.timeSamples = 9000;
		EngineHost.RunFrame(0.02f);
		Assert.Equal(9000, player.bgm.timeSamples);
		EngineHost.Reset();
	}

	static BytePtr Text(string s) { return new BytePtr(System.Text.Encoding.UTF8.GetBytes(s)); }

	[Fact]
	public void VolumeText_ReadsTheAndroidBlockUntilEnd()
	{
		VolumeSetting vs = new VolumeSetting();
		vs.LoadTxt(Text("iOS\nBGM 10\nAndroid\nBGM 64\nSE 127\nSY 32\nEN 0\nME abc\nXX 5\nEND\nCH 0\n"));
		Assert.Equal(64f / 127f, vs.BgmVol);
		Assert.Equal(1f, vs.SeVol);
		Assert.Equal(1f, vs.MeVol);					// a value that is no number is full volume
		Assert.Equal(32f / 127f, vs.GetPortVol(6));	// SY
		Assert.Equal(0f, vs.GetPortVol(5));			// EN
		Assert.Equal(1f, vs.GetPortVol(7));			// CH comes after END
		// another platform's block only: nothing read, all full
		vs.LoadTxt(Text("iOS\nBGM 10\nEND\n"));
		Assert.Equal(1f, vs.BgmVol);
	}

	[Fact]
	public void AudioCfgText_OneSeALineUntilEndWithDefaults()
	{
		int num;
		AudioCfgInfo[] info;
		sndPortInfo.LoadAudioCfgTxt(Text(
			"ID\tIDX\tCOMMENT\tBANK\tSEQ\tPROG\tKEY\tLOOP\tNAME\tVOL\tRP\tUP\tLO\n" +
			"0\t0\tok\t0\t*\t12\t60\t*\tSY_OK\t100\t*\t1.5\t0.5\n" +
			"1\t1\tng\t0\t*\tx\ty\t*\tSY_NG\tz\t*\tu\tv\n" +
			"END\n2\t2\tafter\t0\t*\t1\t1\t*\tLATE\t1\t*\t1\t1\n"), out num, out info);
		Assert.Equal(3, num);				// the heading line is counted, the lines after END are not
		Assert.Equal("SY_OK", info[0].name);
		Assert.Equal(SE_TYPE.NORMAL, info[0].type);
		Assert.Equal(12, info[0].prog_no);
		Assert.Equal(60, info[0].key_no);
		Assert.Equal(1, info[0].loop);
		Assert.Equal(100f / 127f, info[0].vol);
		Assert.Equal(1.5f, info[0].pitchUpper);
		// numbers that do not read: program and key 0, volume 63
		Assert.Equal("SY_NG", info[1].name);
		Assert.Equal(0, info[1].prog_no);
		Assert.Equal(0, info[1].key_no);
		Assert.Equal(63, info[1].def_vol);
		Assert.Equal(0f, info[1].pitchLower);
		Assert.Null(info[2].name);			// the heading's place stays empty
	}
}
