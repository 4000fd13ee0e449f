// Sound streams (BGM, music effects, voices): handles with their file, status, volume and fades, stepped by StreamDecode every frame.
// Nothing is output here; the state is what the game reads back. A stream's data is its file under StreamingAssets (the
// stream's name is its path there): ADPCM, 16 bytes for 28 samples of each channel at STRM_RATE, no header. Its size gives
// the frames it lasts; a stream not looped stops when they have played. A missing file has no data and stops at once.
// snd2/me/me_052 (the inn's fanfare) is a placeholder: 5488 zero bytes, silence of 3 frames in two channels.
using System.IO;
using UnityEngine;

public static class snd_strm
{
	public const float	BASE_FPS	= 30f;		// フェード時間の基準フレームレート
	const int			STRM_MAX	= 8;
	const int			STRM_RATE	= 48000;	// 再生周波数

	// ストリームバッファの情報
	public class BUFF_INFO
	{
		public int		handle		= -1;
		public int		size;
		public string	file;
	}

	// 一時停止位置（ADPCM デコードの状態）
	public class POSITION_INFO
	{
		public int		PauseBlock;
		public int[][]	ips_old		= { new int[3], new int[3] };
		public int[][]	ilp_old		= { new int[3], new int[3] };
	}

	/// <summary>
	/// A handle is the slot index, used for SndStream and every per-stream array below; a nonzero
	/// SndStreamFlag marks the slot in use.
	/// </summary>
	public static CSndStream[]	SndStream		= new CSndStream[STRM_MAX];
	public static int[]			SndStreamFlag	= new int[STRM_MAX];

	static STRM_STAT[]	status			= new STRM_STAT[STRM_MAX];
	static string[]		open_file		= new string[STRM_MAX];
	static bool[]		loop			= new bool[STRM_MAX];
	static int[]		channels		= new int[STRM_MAX];
	static int[]		data_frame		= new int[STRM_MAX];	// データの長さ（フレーム）
	static int[]		play_frame		= new int[STRM_MAX];	// 再生したフレーム
	static float[]		vol				= new float[STRM_MAX];
	static float[]		def_vol			= new float[STRM_MAX];
	static float[]		fade_vol		= new float[STRM_MAX];
	static float[]		fade_step		= new float[STRM_MAX];
	static float[]		fade_target		= new float[STRM_MAX];
	static int[]		fade_wait		= new int[STRM_MAX];
	static float[]		read_timing		= new float[STRM_MAX];
	static float		master_vol		= 1f;
	static bool			play_enable		= false;
	static int			stream_prio		= 0;

	static bool IsHandle(int hdl)
	{
		// This fails for out-of-range handles and for freed slots, which makes most calls below do
		// nothing or report ERR.
		return 0 <= hdl && hdl < STRM_MAX && SndStreamFlag[hdl] != 0;
	}

	public static void InitStream(int prio)
	{
		stream_prio = prio;
		for (int i = 0; i < STRM_MAX; i++) {
			SndStream[i]		= null;
			SndStreamFlag[i]	= 0;
		}
	}

	public static void ExitStream()
	{
		for (int i = 0; i < STRM_MAX; i++) {
			DeleteStream(i);
		}
	}

	public static void PlayStart()
	{
		play_enable = true;
	}

	public static void PlayStop()
	{
		play_enable = false;
		// Clearing play_enable also makes later PlayStream calls do nothing until PlayStart runs.
		for (int i = 0; i < STRM_MAX; i++) {
			StopStream(i);
		}
	}

	// チャンネル数・秒数・周波数から ADPCM バッファサイズ（28サンプルで16バイト）
	public static int ADPCM_BUFF_SIZE(int channel, int sec, int rate)
	{
		// Samples are rounded up to whole 28-sample blocks. Example: 1 channel, 1 s at 48000 gives
		// 1715 blocks × 16 = 27440 bytes.
		return channel * sec * ((rate + 27) / 28) * 16;
	}

	public static int CreateStream(int channel, BytePtr buff, int size)
	{
		// The first free slot is taken and its volumes and fade are reset. When all 8 slots are in
		// use, -1 is returned.
		for (int i = 0; i < STRM_MAX; i++) {
			if (SndStreamFlag[i] != 0) {
				continue;
			}
			SndStream[i]		= new CSndStream();
			SndStreamFlag[i]	= 1;
			status[i]			= STRM_STAT.IDLE;
			open_file[i]		= null;
			channels[i]			= channel;
			vol[i]				= 1f;
			def_vol[i]			= 1f;
			fade_vol[i]			= 1f;
			fade_step[i]		= 0f;
			fade_wait[i]		= 0;
			return i;
		}
		return -1;
	}

	public static void DeleteStream(int hdl)
	{
		// Only the range is checked, so an already freed slot can be deleted again; the slot's
		// status becomes DEL.
		if (0 <= hdl && hdl < STRM_MAX) {
			SndStreamFlag[hdl]	= 0;
			status[hdl]			= STRM_STAT.DEL;
		}
	}

	public static CSndStream GetStream(int hdl)
	{
		if (!IsHandle(hdl)) {
			return null;
		}
		return SndStream[hdl];
	}

	public static int OpenStream(int hdl, string name)
	{
		if (!IsHandle(hdl)) {
			return -1;
		}
		open_file[hdl]	= name;
		loop[hdl]		= false;
		string path		= Path.Combine(Application.streamingAssetsPath, name);
		long size		= File.Exists(path) ? new FileInfo(path).Length : 0;
		// Frames are size × 30 divided by the bytes per second, rounded up. Example: stereo uses
		// 54880 bytes/s, so 109760 bytes last 60 frames; a missing file gives 0.
		data_frame[hdl]	= (int)System.Math.Ceiling(size * BASE_FPS / ADPCM_BUFF_SIZE(channels[hdl], 1, STRM_RATE));
		status[hdl]		= STRM_STAT.STOP;
		return 1;
	}

	// ループ再生で開く
	public static int OpenLpStream(int hdl, string name)
	{
		int ret = OpenStream(hdl, name);
		if (ret == 1) {
			// OpenStream resets loop to false, so looping is set only after it succeeds.
			loop[hdl] = true;
		}
		return ret;
	}

	public static void CloseStream(int hdl)
	{
		if (IsHandle(hdl)) {
			open_file[hdl]	= null;
			status[hdl]		= STRM_STAT.IDLE;
		}
	}

	public static void PlayStream(int hdl)
	{
		// Playback needs an opened file and play_enable; every call restarts the frame count at 0.
		if (IsHandle(hdl) && open_file[hdl] != null && play_enable) {
			status[hdl]		= STRM_STAT.PLAY;
			play_frame[hdl]	= 0;
		}
	}

	public static void StopStream(int hdl)
	{
		// Only a playing stream changes to STOP; other states are left as they are.
		if (IsHandle(hdl) && status[hdl] == STRM_STAT.PLAY) {
			status[hdl] = STRM_STAT.STOP;
		}
	}

	public static STRM_STAT GetStatus(int hdl)
	{
		if (!IsHandle(hdl)) {
			return STRM_STAT.ERR;
		}
		return status[hdl];
	}

	// 再生中の音量レベル
	public static int GetNowVoiceLevel(int hdl)
	{
		if (GetStatus(hdl) != STRM_STAT.PLAY) {
			return 0;
		}
		// The four volume factors and the master volume are multiplied and scaled to 127, then
		// truncated. Example: a fade volume of 0.5 with the rest at 1 gives 63.
		return (int)(vol[hdl] * def_vol[hdl] * fade_vol[hdl] * master_vol * 127f);
	}

	public static bool SyncStream(int hdl, eSTRM_SYNC_MODE mode)
	{
		return IsHandle(hdl);
	}

	public static void SetReadTiming(int hdl, float ratio)
	{
		if (IsHandle(hdl)) {
			read_timing[hdl] = ratio;
		}
	}

	public static void ReadStreamData(int hdl)
	{
	}

	public static void SetMasterVol(float v)
	{
		master_vol = v;
	}

	public static void SetStreamVol(int hdl, float v)
	{
		if (IsHandle(hdl)) {
			vol[hdl] = v;
		}
	}

	public static void SetStreamDefVol(int hdl, float v)
	{
		if (IsHandle(hdl)) {
			def_vol[hdl] = v;
		}
	}

	// フェード率から音量に（聴感に合わせて２乗）
	public static float CalcFadeVol(float rate)
	{
		rate = Mathf.Clamp01(rate);
		// Example: a rate of 0.5 gives 0.25; out-of-range rates are first clamped to 0..1.
		return rate * rate;
	}

	//----------------------------------------------------------------
	// フェード
	//----------------------------------------------------------------
	static void SetFade(int hdl, float sec, float from, float to, int wait)
	{
		if (!IsHandle(hdl)) {
			return;
		}
		// A negative from keeps the current fade volume as the start.
		if (from >= 0f) {
			fade_vol[hdl] = from;
		}
		fade_target[hdl]	= to;
		fade_wait[hdl]		= wait;
		float frame			= sec * BASE_FPS;
		// The step is per frame at 30 fps. Example: 1 to 0 over 2 s gives -1/60. Zero or negative
		// seconds cover the whole distance in one step.
		fade_step[hdl]		= (frame > 0f) ? (to - fade_vol[hdl]) / frame : (to - fade_vol[hdl]);
	}

	// sec 秒で start（負なら今の音量）から 0 へ、delay 秒後に
	public static void VolFadeOut(int hdl, float sec, float target, float delay, float start)
	{
		// The end volume is the target argument; delay is turned into wait frames.
		SetFade(hdl, sec, start, target, (int)(delay * BASE_FPS));
	}

	public static void VolFadeOut(CScene scene, float sec)
	{
		// Fades the active BGM from its current volume to 0 immediately.
		VolFadeOut(scene.GetActiveBGMStream().GetHandle(), sec, 0f, 0f, -1f);
	}

	// sec 秒で start から target へ、delay 秒後に
	public static void VolFadeIn(int hdl, float sec, float start, float target, float delay)
	{
		SetFade(hdl, sec, start, target, (int)(delay * BASE_FPS));
	}

	public static void VolFadeIn(CScene scene, float sec)
	{
		// Fades the active BGM from its current volume up to 1 immediately.
		VolFadeIn(scene.GetActiveBGMStream().GetHandle(), sec, -1f, 1f, 0f);
	}

	// フェードを終わらせる
	public static void VolFadeWait(int hdl)
	{
		if (IsHandle(hdl) && fade_step[hdl] != 0f) {
			fade_vol[hdl]	= fade_target[hdl];
			fade_step[hdl]	= 0f;
		}
	}

	public static void VolFadeReset(int hdl)
	{
		if (IsHandle(hdl)) {
			fade_vol[hdl]	= 1f;
			fade_step[hdl]	= 0f;
			fade_wait[hdl]	= 0;
		}
	}

	public static void VolFadeReset(CScene scene)
	{
		VolFadeReset(scene.GetActiveBGMStream().GetHandle());
	}

	// フェードアウト中のストリームがなければ true
	public static bool AfterFadeOutWait()
	{
		for (int i = 0; i < STRM_MAX; i++) {
			// A negative step means a fade heading down, including one still waiting out its
			// delay.
			if (SndStreamFlag[i] != 0 && fade_step[i] < 0f) {
				return false;
			}
		}
		return true;
	}

	// 毎フレームのストリーム処理（再生フレームを数え、データの終わりで止める。フェードを進める）
	public static void StreamDecode(object arg)
	{
		for (int i = 0; i < STRM_MAX; i++) {
			// Only playing, non-looped streams count frames, so looped streams play until stopped.
			// A stream with 0 frames stops on its first call.
			if (SndStreamFlag[i] != 0 && status[i] == STRM_STAT.PLAY && !loop[i] && ++play_frame[i] >= data_frame[i]) {
				status[i] = STRM_STAT.STOP;
			}
			if (SndStreamFlag[i] == 0 || fade_step[i] == 0f) {
				continue;
			}
			// While the delay counts down, the volume does not change.
			if (fade_wait[i] > 0) {
				fade_wait[i]--;
				continue;
			}
			fade_vol[i] += fade_step[i];
			// On reaching or passing the target, the volume snaps to it and the step is cleared,
			// which ends the fade. Example: a step of -1/60 reaches 0 after 60 calls.
			if ((fade_step[i] < 0f && fade_vol[i] <= fade_target[i]) || (fade_step[i] > 0f && fade_vol[i] >= fade_target[i])) {
				fade_vol[i]		= fade_target[i];
				fade_step[i]	= 0f;
			}
		}
	}
}
