// Sound manager: ports with their loaded sound banks, and the sound effects playing on them (volume, pan, fades and delayed starts).
// A SND_ID holds the port (bits 24-), the bank (bits 16-23) and the sound number (bits 0-15). Nothing is output here.
using System.Collections.Generic;
using UnityEngine;

public static class snd_mngr
{
	const int PORT_MAX		= 32;
	const int SE_SEQ_MAX	= 16;

	// 再生中の効果音
	class SePlay
	{
		public SND_ID	id;
		public int		se_no;
		public int		play_id;
		public float	vol			= 1f;
		public float	pan			= 0f;
		public int		fade_frame	= 0;		// フェードアウト残りフレーム
		public float	fade_step	= 0f;
		public int		delay		= 0;		// 再生開始までのフレーム
		public float	def_vol		= 1f;		// the SE's own volume (its bank's SE table)

		// what is heard: its volume, its own, and its port's
		public float out_vol { get { return vol * def_vol * port_vol[GetPortNo(id)]; } }
	}

	static sndPortInfo[]		ports		= new sndPortInfo[PORT_MAX];
	static int[]				bank_num	= new int[PORT_MAX];
	static List<SePlay>			se_play		= new List<SePlay>();
	static sndCSeSeq[]			se_seq		= new sndCSeSeq[SE_SEQ_MAX];
	static float[]				port_vol	= new float[PORT_MAX];	// the ports' volumes (the sound options)
	static int					voice_id	= 0;
	static bool					init		= false;

	public static void sndInitMngr(object setting)
	{
		// Every port slot is emptied and every port volume is set back to 1, so ports must be
		// created again with sndInitPort after a reset.
		for (int i = 0; i < PORT_MAX; i++) {
			ports[i]	= null;
			bank_num[i]	= 0;
			port_vol[i]	= 1f;
		}
		se_play.Clear();
		init = true;
	}

	public static void sndFinalizeMngr()
	{
		se_play.Clear();
		init = false;
	}

	// フェードと遅延再生を進める
	public static void sndStep(float frame_rate)
	{
		if (!init) {
			return;
		}
		// The loop runs backwards so that RemoveAt(i) does not shift an unvisited entry into index
		// i.
		for (int i = se_play.Count - 1; i >= 0; i--) {
			SePlay se = se_play[i];
			if (se.delay > 0) {
				se.delay--;
			}
			// A fade lowers vol by fade_step each call. The entry is removed once its frames run
			// out, even if the target was above 0, or once vol reaches 0. Example: vol 1, 4
			// frames, target 0 gives a step of 0.25, and the entry is removed on the fourth call.
			if (se.fade_frame > 0) {
				se.vol -= se.fade_step;
				if (--se.fade_frame <= 0 || se.vol <= 0f) {
					se_play.RemoveAt(i);
				}
			}
		}
		// Port sequences are stepped after all SE entries are updated.
		for (int i = 0; i < PORT_MAX; i++) {
			if (ports[i] != null) {
				ports[i].StepSeSq(frame_rate);
			}
		}
	}

	//----------------------------------------------------------------
	// ポートとサウンドデータ
	//----------------------------------------------------------------
	public static void sndInitPort(SND_PORT port)
	{
		int no = (int)port;
		// An existing sndPortInfo is reused. Resetting bank_num makes the next sndLoadSound on
		// this port get bank 0 again.
		if (ports[no] == null) {
			ports[no] = new sndPortInfo();
		}
		ports[no].Initialize(port);		// its banks, empty
		ports[no].port_no = no;
		bank_num[no] = 0;
	}

	public static sndPortInfo sndGetPort(SND_PORT port)
	{
		return ports[(int)port];
	}

	public static void sndSetPortVolf(SND_PORT port, float vol)
	{
		port_vol[(int)port] = vol;
	}

	public static void sndDeletePort(SND_PORT port)
	{
		// The port's SEs are stopped first; otherwise their entries would outlive the port they
		// point to.
		sndSeAllStop(port);
		ports[(int)port]	= null;
		bank_num[(int)port]	= 0;
	}

	public static void sndGetPortInfo(SND_PORT port, sndPORT_INFO info)
	{
	}

	public static SND_ID sndLoadSound(SND_PORT port, FileBytePtr data)
	{
		int no = (int)port;
		if (data.isNull || ports[no] == null) {
			return snd_def.SND_ERROR;
		}
		// Banks are numbered per port in load order. Example: the third load on port 2 gets bank
		// 2, giving ID 0x02020000 with sound number 0.
		int bank = bank_num[no]++;
		return (SND_ID)((no << 24) | (bank << 16));
	}

	// 名前のサウンドを SP ポートに読む
	public static SND_ID sndLoadSound(string name)
	{
		FileBytePtr data = (FileBytePtr)BytePtr.Null;
		// A sound loaded by name comes from snd2/sp/ and always goes on the SP port, which is
		// created the first time it is needed.
		if (!@file.LoadFile2("snd2/sp/" + name + ".snd", ref data)) {
			return snd_def.SND_ERROR;
		}
		if (ports[(int)SND_PORT.SP] == null) {
			sndInitPort(SND_PORT.SP);
		}
		return sndLoadSound(SND_PORT.SP, data);
	}

	// 同じ ID のまま読み直す
	public static void sndReloadSound(SND_ID id, BytePtr data)
	{
		sndSeStopID(id);
	}

	public static SND_ID sndCreateID(SND_ID id, int se_no)
	{
		// The port and bank bits are kept and the low 16 bits are replaced. Example: 0x05010000
		// with se_no 3 gives 0x05010003.
		return (SND_ID)(((int)id & ~0xFFFF) | (se_no & 0xFFFF));
	}

	public static int sndGetSeNo(SND_ID id)
	{
		return (int)id & 0xFFFF;
	}

	static int GetPortNo(SND_ID id)
	{
		// The shift and mask take bits 24 to 31. For SND_ERROR (-1) this yields 255.
		return ((int)id >> 24) & 0xFF;
	}

	// ポート名（SND_PORT の名前）から番号を返す
	public static int SearchPortName(string name)
	{
		SND_PORT port;
		// Enum.TryParse is case-sensitive here and also accepts numeric strings. A name that does
		// not parse returns -1.
		if (System.Enum.TryParse<SND_PORT>(name, out port)) {
			return (int)port;
		}
		return -1;
	}

	public static sndCSeSeq GetSeSeq(int seq_id)
	{
		if (seq_id < 0 || seq_id >= SE_SEQ_MAX) {
			return null;
		}
		return se_seq[seq_id];
	}

	public static int sndGetSeSqVoiceID()
	{
		// Voice ids count up from 0 and are not reset by sndInitMngr.
		return voice_id++;
	}

	//----------------------------------------------------------------
	// 効果音
	//----------------------------------------------------------------
	static SePlay SearchSe(SND_ID id, int se_no, int play_id)
	{
		// The whole id is compared, sound-number bits included, together with se_no and play_id.
		// The first match is returned.
		for (int i = 0; i < se_play.Count; i++) {
			SePlay se = se_play[i];
			if ((int)se.id == (int)id && se.se_no == se_no && se.play_id == play_id) {
				return se;
			}
		}
		return null;
	}

	static void sndSeStopID(SND_ID id)
	{
		// The low 16 bits are masked off on both sides, so every sound of the same port and bank
		// is stopped.
		se_play.RemoveAll(se => ((int)se.id & ~0xFFFF) == ((int)id & ~0xFFFF));
	}

	public static int sndSePlay(SND_ID id, int se_no, int play_id = 0)
	{
		return sndSePlayVPf(id, se_no, 1f, 0f, play_id);
	}

	public static int sndSePlayV(SND_ID id, int se_no, int vol, int play_id)
	{
		return sndSePlay(id, se_no, play_id);
	}

	public static int sndSePlayVf(SND_ID id, int se_no, float vol)
	{
		return sndSePlayVPf(id, se_no, vol, 0f, 0);
	}

	public static int sndSePlayVPf(SND_ID id, int se_no, float vol, float pan, int play_id = 0)
	{
		if (snd_def.SND_CHK_ERR(id)) {
			return -1;
		}
		sndPortInfo port = ports[GetPortNo(id)];
		// The bank number comes from bits 16 to 23. A missing port, bank or SE entry leaves info
		// null; the SE still plays, with an own volume of 1.
		sndBankInfo bank = (port != null) ? port.GetBankInfo(((int)id >> 16) & 0xFF) : null;
		sndSeInfo info = (bank != null) ? bank.GetSeInfo(se_no) : null;
		// An SE tied to a resident bank plays only while that resident slot still holds the bank
		// id recorded for it; otherwise the call returns -1.
		if (info != null && info.useStationedSeBankIndex >= 0 && !IsStationedBank(info)) {
			return -1;		// its resident bank is not loaded
		}
		// Playing the same id, se_no and play_id again reuses the existing entry. Its volume and
		// pan are replaced and any fade is cancelled, so no duplicate is added.
		SePlay se = SearchSe(id, se_no, play_id);
		if (se == null) {
			se = new SePlay();
			se.id		= id;
			se.se_no	= se_no;
			se.play_id	= play_id;
			se_play.Add(se);
		}
		se.vol			= vol;
		se.pan			= pan;
		se.fade_frame	= 0;
		se.def_vol		= (info != null) ? info.vol : 1f;
		// The return value is the caller's play_id, not a list position.
		return play_id;
	}

	// 常駐SE: its pack is in the resident bank it was set to
	static bool IsStationedBank(sndSeInfo info)
	{
		StationedSeBank st = dq_sound.stationedSeBank;
		// The index must be below the loaded bank count, and that slot's bankID must match the id
		// stored when the bank was assigned.
		return info.useStationedSeBankIndex < st.bankNum && st.bank[info.useStationedSeBankIndex].bankID == info.stationedBankID;
	}

	public static void sndSeStop(SND_ID id, int se_no, int play_id = 0)
	{
		SePlay se = SearchSe(id, se_no, play_id);
		if (se != null) {
			se_play.Remove(se);
		}
	}

	// ボイスを切らずに止める
	public static void sndSeStopNoVoiceOff(SND_ID id, int se_no)
	{
		sndSeStop(id, se_no);
	}

	public static void sndSeStopPBPrKr(int port_no, int bank_no, int prog, int key, int play_id)
	{
		// prog and key are not compared, so every SE on that port and bank with this play_id is
		// removed.
		se_play.RemoveAll(se => GetPortNo(se.id) == port_no && (((int)se.id >> 16) & 0xFF) == bank_no && se.play_id == play_id);
	}

	public static void sndSeAllStop(SND_PORT port)
	{
		if (port == SND_PORT.ALL) {
			se_play.Clear();
			return;
		}
		se_play.RemoveAll(se => GetPortNo(se.id) == (int)port);
	}

	public static void sndSetSeVol(SND_ID id, int se_no, int vol)
	{
		// The integer volume is on a 128 scale (64 gives 0.5). Only the entry with play_id 0 is
		// changed.
		sndSetSeVolf(id, se_no, vol / 128f, 0);
	}

	public static void sndSetSeVolf(SND_ID id, int se_no, float vol, int play_id = 0)
	{
		SePlay se = SearchSe(id, se_no, play_id);
		if (se != null) {
			se.vol = vol;
		}
	}

	public static void sndSetSePanf(SND_ID id, int se_no, float pan, int play_id)
	{
		SePlay se = SearchSe(id, se_no, play_id);
		if (se != null) {
			se.pan = pan;
		}
	}

	// カメラからの距離で音量を決める（near 以内で最大、far 以遠で 0）。パンは中央
	public static void sndGetVolPan(out float vol, out float pan, Vector3 pos, float near, float far)
	{
		float dist = mglib.mgGetDrawManager().GetDistFromCamera(pos);
		// Volume falls off linearly between near and far. Example: near 10, far 30, distance 20
		// gives 1 - 0.5 = 0.5; any distance up to near gives 1.
		vol = 1f - Mathf.Clamp01((dist - near) / (far - near));
		pan = 0f;
	}

	//----------------------------------------------------------------
	// スクリプトからの効果音制御（ID の全番号が対象）
	//----------------------------------------------------------------
	public static void SeFadeOutSeID(SND_ID id, int frame, float value)
	{
		// The whole ID is matched, so this applies to every play_id of that exact ID.
		foreach (SePlay se in se_play) {
			if ((int)se.id == (int)id) {
				// A frame count of 0 or less becomes a one-frame fade. Example: vol 1 toward 0.2
				// over 4 frames gives a step of 0.2.
				se.fade_frame	= (frame > 0) ? frame : 1;
				se.fade_step	= (se.vol - value) / se.fade_frame;
			}
		}
	}

	public static bool IsSeFadeOutSeID(SND_ID id, int delta_frame)
	{
		foreach (SePlay se in se_play) {
			// Returns true while any matching SE has more than delta_frame fade frames left.
			if ((int)se.id == (int)id && se.fade_frame > delta_frame) {
				return true;
			}
		}
		return false;
	}

	public static void SeWaitSeID(SND_ID id, int vol, int delay_frame)
	{
		// A new entry is always appended, without SearchSe, using play_id 0, the sound number from
		// the ID's low bits and a volume on a 128 scale.
		SePlay se = new SePlay();
		se.id		= id;
		se.se_no	= sndGetSeNo(id);
		se.vol		= vol / 128f;
		se.delay	= delay_frame;
		se_play.Add(se);
	}
}
