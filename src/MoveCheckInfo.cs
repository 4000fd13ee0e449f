/*
 * Holds a character's collision sizes together with per-frame ground and water results.
 * Unity_dqGetCPolyAttr in dq_move fills water and water_pos.
 */
using UnityEngine;

public class MoveCheckInfo : CppClass
{
	/// <summary>
	/// 更新中に切り替えないパラメータ
	/// </summary>
	public float	width			= 0f;
	public float	check_width	= 0f;
	public float	tall			= 0f;
	public float	half_tall	= 0f;
	public float	width_chk_height = 0f;
	public float	ground_gap	= 0f;
	public float	wall_slope	= 0f;

	/*
	 * 毎フレームの地形姿勢制御情報
	 */
	public bool	foot				= false;
	public CCPoly	fpoly			= new CCPoly();
	public bool	water			= false;
	public sceVu0FVECTOR	water_pos		= new sceVu0FVECTOR();


	public MoveCheckInfo()
	{
		Initialize();
	}
	public void Initialize()
	{
		width		= 0f;
		check_width	= 0f;
		tall		= 0f;
		half_tall	= 0f;
		width_chk_height = 0f;
		ground_gap	= 0f;
		wall_slope	= 0f;

		foot		= false;
		fpoly.ZeroClear();
		water		= false;
		water_pos.ZeroClear();
	}

	/// <summary>
	/// MemberwiseClone leaves fpoly shared with the source, so a change to one object's polygon
	/// shows in the other. CopyFrom instead copies into this object's own fpoly.
	/// </summary>
	public MoveCheckInfo ShallowCopy()
	{
		return (MoveCheckInfo)MemberwiseClone();
	}

	public void CopyFrom(MoveCheckInfo src)
	{
		width		= src.width;
		check_width	= src.check_width;
		tall		= src.tall;
		half_tall	= src.half_tall;
		width_chk_height = src.width_chk_height;
		ground_gap	= src.ground_gap;
		wall_slope	= src.wall_slope;

		foot		= src.foot;
		fpoly.CopyFrom(src.fpoly);
		water		= src.water;
		// water_pos is assigned directly, not copied into the existing vector.
		water_pos	= src.water_pos;
	}

	public bool IsOnTarap()		{ return (fpoly.attr.atari == COLATR_CHARA_ATARI.SHIP_TARAP); }
}
