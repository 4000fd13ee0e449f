/*
 * Shares static sound state with casino sound-effect subclasses. SndLoad loads
 * "snd2/mon/<sndFileName>.snd" into the ENEMY port and keeps its ID, and Clear deletes that port.
 */
using UnityEngine;


/// <summary>カジノ効果音呼び出しクラス</summary>
public abstract class CasinoSeCall
{
	protected CasinoSeCall()
	{
	}


	protected static SND_ID sndId = default(SND_ID);					///< 効果音ID
	protected static string sndFileName = string.Empty;

	protected static void SndLoad()
	{
		FileBytePtr ptr = new FileBytePtr(new byte[1024]);
		// On a failed load, sndId keeps its earlier value.
		if (file.LoadFile2("snd2/mon/"+sndFileName+".snd", ref ptr)) {
			sndId = snd_mngr.sndLoadSound(SND_PORT.ENEMY, ptr);
		}
	}


	public static void Clear()
	{
		snd_mngr.sndDeletePort(SND_PORT.ENEMY);
	}
}
