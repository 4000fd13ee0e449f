/*
 * Holds a table of talk messages for each place, plus the current place. SetMsgBuff loads the
 * church and shop tables once. Init selects a place, and GetMsg looks up a message number in that
 * place's table, so SetMsgBuff and Init must run first. Exit resets the place to None, whose slot
 * SetMsgBuff does not fill.
 */
using UnityEngine;
using System.Security.Cryptography;


public static class TalkMsgManager{

	public enum PlaceID{
		None			= 0,
		Church,
		Shop,
		Num
	}

	private static PlaceID 		_place = PlaceID.None;

	///	会話データ
	private static CMsgString[][] _msgData = new CMsgString[(int)PlaceID.Num][];
	private static bool _setMsgBuff = false;
	
	public static void	Init(PlaceID place){
		_place = place;
	}

	public static void	Exit(){
		_place = PlaceID.None;
	}

	public static string GetMsg( int msgNo ){
		return CMsgString.GetStr( GetMsgData() , msgNo );
	}


	/// テキスト回りのデータやルーチンを置き換える
	public static void SetMsgBuff(){
		if( _setMsgBuff ) return;

		/// 「教会会話」を
		_msgData[(int)PlaceID.Church] = MessageManager.SetBuff( dq_menu.mc_talk_message_data.buff.bytes );

		/// 「店名＆物屋会話」を
		_msgData[(int)PlaceID.Shop] = MessageManager.SetBuff( dq_menu.cmd_shoptalk_message_data.buff.bytes );

		_setMsgBuff = true;
	}

	//------------------------------
	// テキスト関連置き換え
	//------------------------------
	public static CMsgString[] GetMsgData(){ 
		return _msgData[(int)_place];
	}




}
