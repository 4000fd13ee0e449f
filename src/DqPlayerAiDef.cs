 /*
  * Declares an empty static class and a small AI judgement record.
  */
 using UnityEngine;

public static class dq_player_ai_def
{
}

public class CPlayerAIJudge : CppClass
{
	//プレイヤー用
	public short ID;
	public short dummy;		//AI値の計算値
	public int CalcID;		//AI値の判定値
};
