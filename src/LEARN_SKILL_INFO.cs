/*
 * Holds one learned-skill record and fills it from a byte buffer.
 */
using UnityEngine;
using System;


[System.Serializable]
public class LEARN_SKILL_INFO{

	public sbyte type;
	public sbyte chara_id;
	
	public sbyte mess_offset;
	public sbyte point;
	public short action_id;
	public sbyte para_type;
	public sbyte para_val;
	
	public LEARN_SKILL_INFO()
	{
	}
	
	/// <summary>
	/// Reads six signed bytes and one Int16, eight bytes in all, in field order matching the record
	/// layout.
	/// </summary>
	public void Load( ref BytePtr p )
	{
		type = p.GetSByte();
		chara_id = p.GetSByte();
		mess_offset = p.GetSByte();
		point = p.GetSByte();
		action_id = p.GetInt16();
		para_type = p.GetSByte();
		para_val = p.GetSByte();
	}
}
