using UnityEngine;

public class BingoSeCall : CasinoSeCall
{
	public BingoSeCall()
	{
	}
	
	public enum BingoSeId
	{
		BINGO_HOIMI_DOWN		= 1,	// SE01	ほいみん降下
		BINGO_HOIMI_UP			= 2,	// SE02	ほいみん上昇
		BINGO_BALL_THROW		= 3,	// SE03	球投げ込み
		BINGO_BALL_IN			= 4,	// SE04	球はいるとき
		BINGO_START				= 6,	// SE06	エントリースタート
		BINGO_NUMBER_DISP		= 7,	// SE07	数字表示
		BINGO_REACH				= 8,	// SE08	リーチ時

		DUMMY					= -1,
	}
	
	// ゲーム開始時サウンドロード
	public static void Init()
	{
		sndFileName = "EN_901";
		SndLoad();
	}
	
	public static void Play(BingoSeId id)
	{
		snd_mngr.sndSePlay( sndId, (int)id, 0 );
	}
	
	public static void Stop(BingoSeId id)
	{
		snd_mngr.sndSeStop( sndId, (int)id, 0 );
	}
}
