/*
 * Keeps draw info for up to three copies of a character.
 */
using UnityEngine;
public class REMAIN_CHARA_DRAWINFO : CppClass
{
	public const int REM_EFFDRAW_NUM = 3;
	public int scene_id;
	public int mot_info_cnt;
	public int save_cnt;
	/// <summary>
	/// The array starts with null slots, so each element must be assigned before use.
	/// </summary>
	public REMAIN_CHARA_DRAWINFO_SUB[] info = new REMAIN_CHARA_DRAWINFO_SUB [REM_EFFDRAW_NUM];

	public class REMAIN_CHARA_DRAWINFO_SUB : CppClass
	{
		private string mot_name;
		private float mot_rate;
		private sceVu0FVECTOR pos;
		private sceVu0FVECTOR rot;
	}
}
