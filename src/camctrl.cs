/*
 * Static camera input shared across the game: control state and a viewpoint flag.
 */
using UnityEngine;

public static class camctrl
{
	public static	CCameraControl.Control	unityControl = new CCameraControl.Control();//カメラ操作の入力
	public static	bool	unityControlEye;	//カメラの視点操作の入力
}
