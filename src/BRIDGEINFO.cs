using UnityEngine;

// One character on a hanging bridge: where it stands, its fall speed, whether it is on the bridge and makes it swing.
public class BRIDGEINFO : CppClass
{
	public Vector3	pos;		// 位置
	public Vector3	velo;		// 落下速度
	public bool		on;			// 橋に乗っている
	public bool		swing;		// 橋を揺らす
	public float	swing_amp;	// 揺れの強さ
}
