/*
 * Reads volumes from a text block into floats. LoadTxt resets every volume to 1.0, skips lines
 * until one whose first word is "Android", then reads key/value lines until "END". BGM, ME and SE
 * set their own fields, and the two-letter keys set fixed slots of portVol. Values are divided by
 * 127. Before any load, all volumes are 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolumeSetting {

	private static Dictionary<string, int> agu;
	private float bgmVol = 0.0f;
	private float meVol = 0.0f;
	private float seVol = 0.0f;
	private float[] portVol = new float[16];
	
	public VolumeSetting() {
	}
	#region 外部公開メソッド
	public float BgmVol {
		get {
			return bgmVol;
		}
	}

	public float MeVol {
		get {
			return meVol;
		}
	}

	public float SeVol {
		get {
			return seVol;
		}
	}

	/// <summary>
	/// No bounds check: port_no must be 0 to 15.
	/// </summary>
	public float GetPortVol(int port_no) {
		return portVol[port_no];
	}
	#endregion

	#region 内部実装
	private void Init() {
		bgmVol = 1.0f;
		meVol = 1.0f;
		seVol = 1.0f;
		for (int i = 0; i < portVol.Length; i++) {
			portVol[i] = 1.0f;
		}
	}

	public void LoadTxt(BytePtr read) {
		
		// Runs first, so any key missing from the text stays at 1.0.
		Init();
		string copy = (string)read.GetString(read.bytes.Length, true).Clone();

		LoadTxt(copy, copy.Length);
		
	}
	
	private void LoadTxt(string txt, int size) {
		string[] word = new string[3];
		int pos = 0;
		int end_pos = size;
		
		//端末（"Android"）までシーク
		pos = dq_sound.GetLine(word, txt, pos, end_pos);
		// If "Android" never appears, pos reaches end_pos and the reading loop below does nothing.
		while ( (word[0] != "Android") && pos < end_pos) {
			pos = dq_sound.GetLine(word, txt, pos, end_pos);
		}
		
		//ENDまで読み込む
		while (pos < end_pos) {
			pos = dq_sound.GetLine (word, txt, pos, end_pos);
			if (word[0] == "END") {
				break;
			}
			
			short vol_ps2;
			// A missing or non-numeric value becomes 127, which maps to 1.0.
			if (!short.TryParse(word[1], out vol_ps2)) {
				vol_ps2 = 127;
			}
			
			// Unknown keys are ignored, and portVol slots with no key stay at 1.0.
			switch (word[0]) {
			case "BGM":
				bgmVol = GetVolume(vol_ps2);
				break;
			case "ME":
				meVol = GetVolume(vol_ps2);
				break;
			case "SE":
				seVol = GetVolume(vol_ps2);
				break;
			case "SY":
				portVol[6] = GetVolume(vol_ps2);
				break;
			case "BS":
				portVol[3] = GetVolume(vol_ps2);
				break;
			case "CH":
				portVol[7] = GetVolume(vol_ps2);
				break;
			case "EV":
				portVol[4] = GetVolume(vol_ps2);
				break;
			case "FG":
				portVol[9] = GetVolume(vol_ps2);
				break;
			case "EN":
				portVol[5] = GetVolume(vol_ps2);
				break;
			case "SP":
				portVol[8] = GetVolume(vol_ps2);
				break;
			}
			
		}
		
		
	}

	/// <summary>
	/// Example: 64 gives 64/127 ≈ 0.504; nothing is clamped, so values above 127 give more than
	/// 1.0.
	/// </summary>
	private float GetVolume(short ps2vol) {
		return (float)(ps2vol / (float)127.0f);
	}
	#endregion
	
};
