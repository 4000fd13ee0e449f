/*
 * Placement record for one field treasure box: position, Y rotation, management string and area
 * code.
 */
using UnityEngine;



public class FIELD_TREASUREBOX : CppClass
{
	#region field
	public Vector3	m_pos;		// 位置情報
	public string	m_kanri_str;	// 管理用文字列

	public float	m_rot;		// Y軸回転

	public int		area_cord;	// 配置場所
	#endregion

	public FIELD_TREASUREBOX()
	{
	}
};
