// SEシーケンス再生クラス

public class sndCSeSeq : CppClass {
	/// <summary>
	/// Plays an SE sequence over a fixed array of eight tracks. Initialize runs from the
	/// constructor: it creates any missing tracks, clears the counters, sets the master volume to
	/// 127 and takes a voice ID for each track from snd_mngr. Stop sends a stop through
	/// snd_mngr.sndSeStopPBPrKr for each track, clears the counters and drops seq and nowMes. After
	/// Stop, Step reports the sequence finished, and sndPortInfo.StepSeSq then frees the counter
	/// for it.
	/// </summary>
	public int			port_no;
	public int			bank_no;
	public sndCSeSeqData	seq;
	public sndMidiMes	nowMes;
	public uint			tick_cnt;		// トータルプレイ時間を保存する。
	public int			delta_time;		// イベント間の相対時間。
	public int			MasterVol;
	public int			loop_start;		// ループの始まりが、midiのデータのどの場所から始まるか。
	public sndMidiMes	loop_mes;		// ループ再生時に再生を開始するイベントへのポインタ。
	public int			loop_end_flag;	// ONにすると、最後まで再生した後にループための処理を行う。
	public bool			pause;
	
	private int track_num;
	/// <summary>
	/// Eight slots; Initialize sets track_num to 8, and every track loop is bounded by track_num,
	/// so it must not exceed this length.
	/// </summary>
	private sndTrack[] Track = new sndTrack[8];

	// Track
	// ============================================================================
	
	public sndCSeSeq() {
		Initialize();
	}
	
	// Sequence
	
	// 受け取ったトラック番号が有効な値かどうかを調べる。
	private bool chk_trk(int trk) {
		if (trk < 0 || trk >= track_num) {
			return (false);
		}
		return (true);
	}
	
	public void Pause() {
		pause = true;
	}
	public void RePlay() {
		pause = false;
	}
	public void Stop() {
		AllNoteOff();
		ClearCount();
		seq = null;
		nowMes = null;
	}
	public void ClearDeltaTime() {
		delta_time = 0;
	}
	public void ClearCount() {
		tick_cnt = 0;
		delta_time = 0;
	}
	// true:完了/false:継続中
	public bool Step(float frame_rate) {
		// A missing sequence counts as finished; pausing returns false, so a paused sequence keeps
		// its playback counter.
		if (seq == null) {
			return (true);
		}
		if (pause == true) {
			return (false);
		}
		return (false);
	}
	public void UpdateVol() {
		int	trk;
		
		for (trk=0; trk < track_num; trk ++){
			SendVol(trk);
			SendPan(trk);
		}
	}
	
	private void AllNoteOff() {
		for (int trk = 0; trk < track_num; trk++) {
			TrackNoteOff(trk);
		}
	}
	private void TrackNoteOff(int trk) {
	
		if (!chk_trk(trk)) {
			return;
		}
		sndTrack tp = Track[trk];
		
		// The loop runs once, so only voice 0 of each track is stopped and marked off.
		for(int i=0; i < 1; i++) {
			sndVoice vp = tp.Voice[i];
			snd_mngr.sndSeStopPBPrKr(port_no, bank_no, vp.prog, vp.key, vp.id);
			vp.on = false;
		}
	}
	
	// Track Control =============================================================

	private void SendVol(int trk) {
	}

	private void SendPan(int trk) {
	}
	
	// プレイIDを割り振る（SEの場合はここ、BGMはMainVoice内で行う）
	public void SetSeID(int id) {
		for (int trk = 0; trk < track_num; trk++) {
			// Each track draws a fresh ID from snd_mngr, narrowed to sbyte.
			Track[trk].Id = (sbyte)snd_mngr.sndGetSeSqVoiceID();
		}
	}
	
	// メモリ確保＆初期化
	public void Initialize() {

		tick_cnt = 0;
		delta_time = 0;
		seq = null;
		nowMes = null;
		MasterVol  = 127;
		pause = false;

		track_num = 8;

		for (int i = 0; i<track_num; i++) {
			// Existing tracks are kept and re-initialized, so repeated Initialize calls do not
			// allocate new ones.
			if(Track[i] == null) {
				Track[i] = new sndTrack();
			}
			Track[i].Initialize();
			Track[i].Id = (sbyte)snd_mngr.sndGetSeSqVoiceID();
		}
	}
}
