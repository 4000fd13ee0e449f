/*
 * Reads one acquired-magic record as three 16-bit fields in declaration order, then moves p two
 * more units. Because p is passed by ref, the caller's pointer ends up past the record.
 */
using UnityEngine;

//////////////////////////////////
// ユーザー入手魔法テーブル情報 //
//////////////////////////////////
public class USER_ACTTBL_MAGIC_INFO
{
	public short	action_tag_id;	///< ユニークID
	public short	level;	///< 魔法レベル
	public short	bit_no;	///< ビット番号


	public void Load(ref BytePtr p)
	{
		action_tag_id = p.GetInt16();
		level         = p.GetInt16();
		bit_no        = p.GetInt16();
		p += 2;
	}
}
