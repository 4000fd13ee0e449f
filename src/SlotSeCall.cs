using UnityEngine;

public class SlotSeCall : CasinoSeCall
{
	public enum SlotSeId : int
	{
		DUMMY = -1,
		SLOT_BET,		// 0   /// Bet.
		SLOT_START,		// 1   /// Slot start (preparation).
		SLOT_ROLL,		// 2   /// Slot durable (loop).
		SLOT_COUNT_STOP = 5,// 5   /// Slot counting (the other hand)
	};

	public static void Init()
	{
		sndFileName = "EN_902";
		
		SndLoad();
	}
	
	public static void Play(SlotSeId id)
	{
		snd_mngr.sndSePlay(sndId, (int)id, 0);
	}
	
	public static void Stop(SlotSeId id)
	{
		snd_mngr.sndSeStop(sndId, (int)id, 0);
	}
}
