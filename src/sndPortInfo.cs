/*
 * Keeps the state of one sound port: up to seven bank slots, sixteen SE-sequence playback
 * counters, BGM and sequence status, volume and reverb flags. Initialize resets the fields,
 * initializes the counters and keeps a number of banks that depends on the port kind, setting the
 * rest to null. A counter is free when se_seq_id is below 0. GetEmptySeSeq hands out a free
 * counter, SearchSeSeq finds a busy one by bank, SE and play ID, and StepSeSq advances each busy
 * one, freeing it once its sequence's Step returns true. LoadAudioCfgTxt turns tab-separated SE
 * table text into sndSeInfo entries in two passes.
 */
using UnityEngine;
using System;
using System.Text;

public class sndPortInfo : CppClass {

	private const int SND_SE_SEQ_ST_NUM = 16;
	private enum SeInfoKind {
		ID = 0,
		Name,
		Comment,
		Bank,
		Seq,
		Prog,
		Key,
		Loop,
		Comment2,
		Volume,
		RandomPitch,
		PitchUpperLimit,
		PitchLowerLimit,
		Num,
	}
	public sndCSoundMemory	m_memory;
	public int	port_no;					// port番号
	public int	sq_port_no;				// Sequence専用Port番号
	public bool set_rev_core0;			// CORE0のReverb有効
	public bool set_rev_core1;			// CORE1のReverb有効
	public int	port_vol;
	public int	mem_dir;				// Sound Memoryのアドレス
	public int	def_rev_type;
	public int	def_rev_depth;
	public string vol_fname;

	public int	msin_id;				// BGM再生ID番号
	public int 	sq_no;					// SQNo管理
	public SND_SEQ 	sq_status;			// sequenceの最新情報
	public int	sq_vol;					// sequence Volume
	public int	sq_se_id;				// Sequencer用SE-ID情報

	/// <summary>
	/// Seven slots; GetBankInfo's bound and the loop in Initialize both use 7.
	/// </summary>
	public sndBankInfo[] bank_info = new sndBankInfo[7];

	/// <summary>
	/// The length equals SND_SE_SEQ_ST_NUM, which the counter loops use as their bound.
	/// </summary>
	public sndSeSeqStatus[]	SeSeqSt = new sndSeSeqStatus[16];

	public sndPortInfo() {
	}

	public sndBankInfo GetBankInfo(int bank_no) {
		if( bank_no < 0 || bank_no >= 7 )	return null;
		return bank_info[bank_no];
	}
	public int GetBankNo(string sndname) {
		for( int i=0; i<bank_info.Length; i++ ) {
			if( bank_info[i] == null ) continue;
			// Compares names by value and returns the first match. A name that matches no bank
			// yields 0, the same index as the first bank.
			if( bank_info[i].sndName == sndname ) return i;
		}
		return 0;
	}

	// SEシーケンス再生状態管理初期化
	public void InitSeSeq() {
		for(int i=0; i<SND_SE_SEQ_ST_NUM; i++) {
			if(SeSeqSt[i] == null) {
				SeSeqSt[i] = new sndSeSeqStatus();
			}
			SeSeqSt[i].Initialize();
		}
	}

	// 空いているseq再生カウンタを探す	
	public sndSeSeqStatus GetEmptySeSeq() {
	
		for(int i=0; i<SND_SE_SEQ_ST_NUM;i++) {
			// Needs InitSeSeq to have filled every slot, since a null entry here would throw.
			if(SeSeqSt[i].se_seq_id < 0) {
				return SeSeqSt[i];
			}
		}
		return null;
	}

	// seq_no、se_no、sq_data_idを検索し、再生カウンタを探す。
	public sndSeSeqStatus SearchSeSeq(int bank, int se_id, int play_id) {
		for(int i=0; i<SND_SE_SEQ_ST_NUM;i++) {
			sndSeSeqStatus st = SeSeqSt[i];	

			if(st.se_seq_id < 0) continue;		// このカウンタは再生していない
			if(st.bank != bank) continue;
			if(st.se_id != se_id) continue;
			if(st.play_id != play_id) continue;
	
			return st;		// 再生中
		}
		return null;
	}

	// SE_SEQの再生丸め処理
	public void StepSeSq(float frame_rate) {

		for(int i=0; i<SND_SE_SEQ_ST_NUM;i++) {
			sndSeSeqStatus st = SeSeqSt[i];	
		
			if(st.se_seq_id < 0) {
				continue;		// 再生していない
			}

			sndCSeSeq seq = snd_mngr.GetSeSeq(st.se_seq_id);
			if( seq != null ) {	
				if( seq.Step(frame_rate) ) {	// 終了
					// Setting -1 makes this counter available to GetEmptySeSeq. A counter whose
					// sequence snd_mngr does not return stays busy.
					st.se_seq_id = -1;			// 空きカウンタにする	
				}
			}
		}
	}

	// SE_INFOのテキストファイルを読み込み
	public void LoadSeInfoTxt(int bank_no, string txt, int size) {
	
		sndBankInfo bank_info_sel = GetBankInfo(bank_no);
		// Returns when GetBankInfo found no bank, whether the number is out of range or the slot
		// is unused for this port type.
		if( !bank_info_sel ) return;

		int len = 0;
		AudioCfgInfo[] outInfo = null;
		LoadAudioCfgTxt(txt, size, out len, out outInfo);
		bank_info_sel.SeNum = len;
		bank_info_sel.SeInfo = (sndSeInfo[])(System.Object)outInfo;
	}

	public static void LoadAudioCfgTxt(BytePtr read, out int seNum, out AudioCfgInfo[] outInfo) {
		// Reads the whole byte buffer as one string; the parse then uses the string's length as
		// its size.
		string t = (string)read.GetString(read.bytes.Length, true).Clone();
		LoadAudioCfgTxt(t, t.Length, out seNum, out outInfo);
	}
	public static void LoadAudioCfgTxt(string txt, int size, out int seNum, out AudioCfgInfo[] outInfo) {
		seNum = 0;
		string[] buf = new string[(int)SeInfoKind.Num];
		string strID, strIDx, strComment, strBank, strSeq, strProg, strKey, strLoop, strComment2, strVolume, strRPitch, strPitchUL, strPitchLL;
		int cp_top = 0;
		int cp_cnt = 0;
		int i = cp_cnt;

		int txt_size = size;				

		// First pass: counts every line before END, including lines the second pass skips. That
		// count sizes the table and is the seNum returned.
		while(i < txt_size) {
			
			i = dq_sound.GetLine(buf, txt, i, txt_size);
			if(buf[0] == "END") {
				break;
			}
			++seNum;
		}

		outInfo = mg_memory.NEW_TABLE<sndSeInfo>(null, seNum);
		// Checks whether the allocation failed. If so, it reports a zero count and parses nothing.
		if(!outInfo[0]) {
			Debug.LogError("se memory over!!!\n");
			seNum = 0;
			return;
		}

		// Second pass: starts again at the top of the text and fills at most seNum entries.
		i = cp_top;
		int info_cnt = 0;
		while(i < txt_size) {
			
			if(info_cnt >= seNum) {
				break;
			}

			// 文字列バッファ初期化
			for( int j=0; j < buf.Length; ++j ) {
				buf[j] = null;
			}

			i = dq_sound.GetLine(buf, txt, i, txt_size);
			if(buf[0] == "END") {
				break;
			}

			// Lines not led by a digit, such as headers, are skipped without using a slot.
			if((buf[0][0] < '0') || (buf[0][0] > '9')) {
				continue;	// 正しいフォーマットでない
			}

			// 構造体にSEパラメータを登録
			sndSeInfo rd_info = new sndSeInfo();
	
			// 文字列を切り出して格納（ﾀﾌﾞ区切り）
			strID			 = buf[0];
			strIDx			 = buf[1];
			strComment		 = buf[2];
			strBank 		 = buf[3];
			strSeq  		 = buf[4];
			strProg 		 = buf[5];
			strKey  		 = buf[6];
			strLoop 		 = buf[7];
			strComment2 	 = buf[8];
			strVolume		 = buf[9];
			strRPitch		 = buf[10];
			strPitchUL		 = buf[11];
			strPitchLL		 = buf[12];
			
			{// 基本再生設定

				rd_info.type = SE_TYPE.NORMAL;
				rd_info.data_id = 0;

				// Unparsable numbers fall back to defaults: program 0, key 0, volume 63 and pitch
				// limits 0.
				if(    !short.TryParse(strProg, out rd_info.prog_no)) {
					rd_info.prog_no = 0;
				}
				// A Seq column not starting with '*' names an external port. The type becomes
				// EXTERN only when SearchPortName returns 0 or more.
				if(strSeq != null && strSeq[0] != '*') {			// 外部ポートSE
					rd_info.extern_port = (sbyte)snd_mngr.SearchPortName(strSeq);
					if(rd_info.extern_port >= 0) {
						rd_info.type = SE_TYPE.EXTERN;				// 外部ポート
					}
				}
				if(    !sbyte.TryParse(strKey, out rd_info.key_no)) {
					rd_info.key_no = 0;
				}
				// Any non-empty field not led by a control character sets 1, so "01" and "*" both
				// give 1 and an empty field gives 0.
				rd_info.loop = (sbyte)((string.IsNullOrEmpty(strLoop) || Char.IsControl(strLoop[0])) ? 0 : 1);	// 01 or *
				if(            !sbyte.TryParse(strVolume, out rd_info.def_vol)) {
					rd_info.def_vol = 63;
				}
				// Scales to 0–1 against 127; the default 63 gives about 0.496.
				rd_info.vol = rd_info.def_vol / 127.0f;
				rd_info.randomPitch = (sbyte)((string.IsNullOrEmpty(strRPitch) || Char.IsControl(strRPitch[0])) ? 0 : 1);	// 01 or *
				if(    !float.TryParse(strPitchUL, out rd_info.pitchUpper)) {
					rd_info.pitchUpper = 0;
				}
				if(    !float.TryParse(strPitchLL, out rd_info.pitchLower)) {
					rd_info.pitchLower = 0;
				}
				// The display name comes from the second comment column, buf[8], not from the ID's
				// name column.
				rd_info.name = strComment2;
			}
			outInfo[info_cnt++] = rd_info;
		}
	}

	// VOLINFOのテキストファイルを読み込み
	public void LoadVolInfoTxt(int bank_no, CharPtr txt, int size) {
	}
	
	// クリア
	public void Initialize(SND_PORT port) {

		m_memory = null;
		port_vol = 127;						// Portのボリューム
		mem_dir = 0;						// Port対応Sound Memオフセットアドレス
		port_no = -1;
		sq_port_no = -1;
		set_rev_core0 = false;
		set_rev_core1 = false;

		msin_id = -1;						// BGMのID
		sq_no = -1;							// SQ指定時にセットするSQ番号
		sq_status = SND_SEQ.STOP;			// 再生シーケンスステータス
		sq_vol = 0;							// 再生シーケンスステータス

		sq_se_id = -1;						// SE_SEQ再生時のSEにセットするID

		InitSeSeq();						// seq_se管理初期化
	
		def_rev_type = def_rev_depth = 0;

		int bank_num = 0;
		// Enemy ports get 7 banks, SP and event ports 4, and every other port 1.
		switch(port) {
			case SND_PORT.ENEMY :
				bank_num = 7;
				break;
			case SND_PORT.SP :
				bank_num = 4;
				break;
			case SND_PORT.EVENT :
				bank_num = 4;
				break;
			default :
				bank_num = 1;
				break; 
		}

		// Slots at or above bank_num are set to null, so GetBankInfo and GetBankNo see them as
		// empty.
		for(int i = 0; i<7; i++) {
			if(i >= bank_num) {
				bank_info[i] = null;
			} else {
				if(bank_info[i] == null) {
					bank_info[i] = new sndBankInfo();
				}
				bank_info[i].Initialize();
			}
		}
	}
}
