// Tests of the sound part: audio placed in scenes (SeHolder registering its sources with SePlayer, BgmPlayer looping).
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
}
