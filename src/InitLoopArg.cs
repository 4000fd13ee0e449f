/*
 * Carries the values the next main loop starts from: the map, the event, the position, the music
 * and the interior state. CopyTo writes every field into another instance, so one argument set can
 * be filled from another.
 */
using UnityEngine;

// Arguments handed to the next main loop's init (start map, event, resume state of a suspend save).
public class InitLoopArg
{
	public string		MapName;
	public int			MapNo;
	public int			EventNo;
	public float		EnvTime;
	public bool			McLoad;				// started from a save
	public int			FuncBit;
	public bool			ResumeFlag;			// resuming a suspend save
	/// <summary>
	/// This is the only field with a non-default start value; every other field starts at zero,
	/// false or null.
	/// </summary>
	public FIELD_AREA	AreaType = FIELD_AREA.INVALID;
	public SnowLevel	MapSnowLevel;
	public bool			KillerPanther;
	public bool			FieldShip;
	public Vector3		Position;
	public float		RotationY;
	public int			BgmNo;
	public bool			BgmPlay;
	public bool			InteriorFlag;
	public string		InteriorNowMapName;
	public string		InteriorPrevMapName;
	public Vector3		InteriorPosition;
	public float		InteriorRotationY;
	public Vector3		InteriorCameraPos;
	public Vector3		InteriorCameraRef;

	/// <summary>
	/// Strings are shared and vectors are copied as values, so reassigning dst's fields afterwards
	/// leaves this instance unchanged.
	/// </summary>
	public void CopyTo(InitLoopArg dst)
	{
		dst.MapName				= MapName;
		dst.MapNo				= MapNo;
		dst.EventNo				= EventNo;
		dst.EnvTime				= EnvTime;
		dst.McLoad				= McLoad;
		dst.FuncBit				= FuncBit;
		dst.ResumeFlag			= ResumeFlag;
		dst.AreaType			= AreaType;
		dst.MapSnowLevel		= MapSnowLevel;
		dst.KillerPanther		= KillerPanther;
		dst.FieldShip			= FieldShip;
		dst.Position			= Position;
		dst.RotationY			= RotationY;
		dst.BgmNo				= BgmNo;
		dst.BgmPlay				= BgmPlay;
		dst.InteriorFlag		= InteriorFlag;
		dst.InteriorNowMapName	= InteriorNowMapName;
		dst.InteriorPrevMapName	= InteriorPrevMapName;
		dst.InteriorPosition	= InteriorPosition;
		dst.InteriorRotationY	= InteriorRotationY;
		dst.InteriorCameraPos	= InteriorCameraPos;
		dst.InteriorCameraRef	= InteriorCameraRef;
	}
}
