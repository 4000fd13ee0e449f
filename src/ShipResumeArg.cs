using UnityEngine;

/// <summary>
/// 船に向かうシステムに引き渡す変数
/// </summary>
public class ShipResumeArg
{
	public Vector3	position;
	public float	rotationY;
}
