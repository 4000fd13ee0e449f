/*
 * Both loaders move p past a 32-byte lead-in, then let each of four records read itself in turn
 * from the same pointer. The constructors create the records in advance, so Load never meets a
 * null element.
 */
using UnityEngine;

class PLAYER_PARAMATER_EXP {
	public PLAYER_PARAMATER_EXPDATA[] data = new PLAYER_PARAMATER_EXPDATA[4];

	public PLAYER_PARAMATER_EXP() {
		for( int i = 0; i < data.Length; i++ ){
			data[i] = new PLAYER_PARAMATER_EXPDATA();
		}
	}
	public void Load( ref BytePtr p ) {
		p += 32;
		for( int i = 0; i < data.Length; i++ ){
			data[i].Load( ref p );
		}
	}
};

public class USER_ACTTBL_MAGIC_INFO_HEADER{
	public USER_ACTTBL_MAGIC_PERSON[]		data;
	public USER_ACTTBL_MAGIC_INFO_HEADER(){
		data = new USER_ACTTBL_MAGIC_PERSON[4];
		for( int i = 0; i < data.Length; i++ ){
			data[i] = new USER_ACTTBL_MAGIC_PERSON();
		}
	}
	public void Load( ref BytePtr p ) {
		p += 32;
		for( int i = 0; i < data.Length; i++ ){
			data[i].Load( ref p );
		}
	}
};
