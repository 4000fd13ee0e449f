/*
 * Holds one looping sound's playback state, reset when it is constructed.
 */
using UnityEngine;

public class SND_LOOP_SE_SEQ : CppClass {
	public SND_ID snd_id;
	public short max_cnt;
	public short cnt;
	public short id;
	public float vol;
	public float pan;

	public SND_LOOP_SE_SEQ() {
		Initialize();
	}

	/// <summary>
	/// Resets only snd_id, vol and pan, and leaves max_cnt, cnt and id as they are.
	/// </summary>
	public void Initialize() {
		snd_id = snd_def.SND_ERROR;
		vol = -1.0f;
		pan = 0.0f;
	}
}
