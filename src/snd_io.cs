/*
 * Keeps the state of one sound stream. Its per-channel history comes in three copies of 2×3 ints:
 * live in iold, loop-start in ilp_old and pause in ips_old. LoopStart must run before LoopReturn,
 * since LoopReturn restores what it saved and rewinds to LoopStartBlock. Snapshot saves the block
 * and the live history when playback stops, and Restart restores both from a saved POSITION_INFO.
 * FILE_PACK_HEADER reads and writes an 80-byte pack record, and CharPtr moves a cursor over a char
 * array.
 */
using UnityEngine;
using System;

public class SOUND_HEAD {
	public int	DataTop;
	public int	DataSize;
	public int	SampleRate;
	public int	BitRate;
	public int	PitchRate;
	public int	ChNum;
	public int	Format;
	public int	BlockSize;
	public int	BlockChSample;
	public int	LoopFlag;
	public int	LoopStartBlock;
	public int	LoopStartSkip;
	public int	LoopEndSkip;
	public int	LoopStartPoint;
	public int	NowBlock;
	public bool	LoopStartSkipFlag;
	public int	TotalBlockNum;
	public int	PauseBlock;
	public float	DefVol;

	/// <summary>
	/// Indexed [channel][0..2]; the constructor allocates the inner arrays of iold, ilp_old and
	/// ips_old.
	/// </summary>
	public int[][]	iold = new int[2][];
	public float[][]	iir = new float[2][];
	public int[][]	ilp_old = new int[2][];
	public int[][]	ips_old = new int[2][];
	public snd_mwv.PreFilterHeader PreFilter  = new snd_mwv.PreFilterHeader();	

	public SOUND_HEAD() {
		for( int i=0; i<2; i++) {
			iold[i] = new int[3];
			ilp_old[i] = new int[3];
			ips_old[i] = new int[3];
		}
		Init();
	}

	// mwsシーケンサの機能はマスタートラック処理wrapper内で行うため、ここにIncludeしない
	// あくまでBGM/MSE用のひとつ

	// ループ始点へ移動
	public void LoopStart() {
		for( int i=0; i<2; i++) {
			for( int j=0; j<3; j++) {
				ilp_old[i][j] = iold[i][j];
			}
		}
	}

	// ループ終点からのループ
	public void LoopReturn() {
		for( int i=0; i<2; i++) {
			for( int j=0; j<3; j++) {
				iold[i][j] = ilp_old[i][j];
			}
		}
		// Sets the skip flag along with the block so the next read knows it has come back to the
		// loop start.
		NowBlock = LoopStartBlock;
		LoopStartSkipFlag = true;
	}

	// シーケンス停止時にスナップショットをとって再生開始位置とする
	public void Snapshot() {		
		PauseBlock = NowBlock;
		for( int i=0; i<2; i++) {
			for( int j=0; j<3; j++) {
				ips_old[i][j] = iold[i][j];
			}
		}
	}
	/// <summary>
	/// Takes the block and both saved histories from pos_info, so resuming also restores the
	/// loop-start state.
	/// </summary>
	public void Restart(snd_strm.POSITION_INFO pos_info) {
		NowBlock = pos_info.PauseBlock;
		for( int i=0; i<2; i++) {
			for( int j=0; j<3; j++) {
				iold[i][j] = pos_info.ips_old[i][j];
				ilp_old[i][j] = pos_info.ilp_old[i][j];
			}
		}
	}
	public void Init() {
	}
	public void InitParam() {
		// PreFilterは一時停止ソフトシーク専用途
		snd_mwv.PreFilterHeader preFilter = PreFilter;
		Init();
		PreFilter = preFilter;
	}
}

public class FILE_PACK_HEADER : CppClass {

	public string	fname;
	public int		adr;
	public int		size;
	public int		next_adr;
	public int		version;

	public FILE_PACK_HEADER() {
	}
	public static int GetClassSize() {
		// A 64-byte name plus four 4-byte ints: 64 + 16 = 80, the size Load checks for.
		return 80;
	}
	// 有効なデータか
	public bool EnableData() {
		// Records start invalid after Init, since fname is empty; a negative next_adr also marks a
		// record invalid.
		return !(String.IsNullOrEmpty(fname) || (next_adr < 0));
	}
	public void Init() {
		fname = String.Empty;
		adr = 0;
		size = 0;
		next_adr = 0;
		version = 0;
	}
	public static FILE_PACK_HEADER LoadCreate(BytePtr p) {
		FILE_PACK_HEADER ph = new FILE_PACK_HEADER();
		ph.Load(p);
		return ph;
	}
	public void Load(BytePtr p) {
		// With fewer than 80 bytes left, the header is reset instead of read, so an empty or
		// cut-off buffer gives an invalid record.
		if (p.remain >= 80) {
			fname			= p.GetString(64, false);
			adr				= p.GetInt32();
			size			= p.GetInt32();
			next_adr		= p.GetInt32();
			version			= p.GetInt32();
		} else {
			Init();
		}
	}
	/// <summary>
	/// Writes in the same order Load reads: the name in 64 bytes, then adr, size, next_adr and
	/// version.
	/// </summary>
	public void Store(BytePtr p) {
		p.Set(fname, 64, true);
		p.Set(adr);
		p.Set(size);
		p.Set(next_adr);
		p.Set(version);
	}
}

public struct CharPtr {
	public char[] chars;
	public int pos;
	public CharPtr(char[] data) {
		chars = data;
		pos = 0;
	}
	public CharPtr(string data) {
		chars = data.ToCharArray();
		pos = 0;
	}

	public static readonly CharPtr Null = default(CharPtr);
	public char this[int index] {
		// Indices are relative to pos, so after advancing by 3, index 0 reads chars[3].
		get { return chars[pos + index]; }
		set { chars[pos + index] = value; }
	}

	public bool isNull {
		get { return chars == null; }
	}

	/// <summary>
	/// p is a copy of the struct; the advanced copy is returned and stored back by the ++
	/// expression.
	/// </summary>
	public static CharPtr operator ++(CharPtr p) {
		++p.pos;
		return p;
	}
	public static CharPtr operator +(CharPtr p, int n) {
		p.pos += n;
		return p;
	}

	public static implicit operator CharPtr(string s) {
		return new CharPtr(s);
	}

	/// <summary>
	/// Null (the default) has no array, so it converts to false and every string-built pointer to
	/// true.
	/// </summary>
	public static implicit operator bool(CharPtr p) {
		return !p.isNull;
	}
	public static explicit operator string(CharPtr p) {
		// Returns the characters from pos to the end; for "abcd" advanced by 1 this gives "bcd".
		return new string(p.chars, p.pos, p.chars.Length - p.pos);
	}
}
