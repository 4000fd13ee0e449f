/*
 * Serializable word record holding byte flags, padding and two word strings; bit_param1 is read
 * either as a sex id or as a tail phoneme id.
 */
using System;
using UnityEngine;

[Serializable]
public class WORD_INFO
{
	public byte bit1_def;

	public byte bit1_defn;

	public byte bit2_def;

	public byte bit2_defn;

	public byte bit_param1;

	public byte pad0;

	public byte pad1;

	public byte pad2;

	public string[] m_word = new string[2];

	public byte bit_sexid
	{
		get
		{
			return this.bit_param1;
		}
	}

	public eWORD_INFO_PHONEME_ID bit_tail_phoneme_id
	{
		get
		{
			return (eWORD_INFO_PHONEME_ID)this.bit_param1;
		}
	}
}
