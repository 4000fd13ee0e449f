/*
 * Defines the casino message ID constants.
 */
using UnityEngine;


/// <summary>定数の定義をする</summary>
public class CasinoCommonData : MonoBehaviour
{
	/// <summary>メッセージID</summary>
	public enum MsgId
	{
		NOT_HAVE_ENOUGH_COIN		= 713,			// 持ってるコインが少ないよ。
		CANT_HAVE_MORE_COINS		= 714,			// これ以上多くは持てません。
	}
}
