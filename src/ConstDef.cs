/*
 * Shared game constants for party size, item limits, talk, event and move distances, gravity and
 * walking speeds, plus screen-size helpers. Squared radii are computed from their base radii at
 * compile time, so callers can compare them with squared distances. The screen getters read
 * Unity's Screen directly, and the Fixed variants simply forward to them. GetScreenDepthBits
 * chooses 24 or 16 bits from DepthBitsAPI.
 */
using UnityEngine;


public static class ConstDef
{
	public const int DQ_PARTY_NUM = 4;
	
	public const int SKILL_LIMMIT_VOL = 100;//道具持てる数*/
	
	//ItemProvideQuantity代入用
	public const int ITEM_HAVELIST_MAX = 12;
	public const int ITEM_HUKURO_MAX_BUFF = 480;
	public const int ITEM_HUKURO_MAX = 396;

	public const int ITEM_HUKUROITEM_MAX = 999;
	public const int ITEM_HUKURO_ID = 4;

	//静的定数
	// メインスレッドが使用する。
	public const float Epsilon = 1.401298E-22f;	// 単精度浮動小数点数が取り得る最小単位(1.401298E-45f)
	public const float TalkRadius = 4.0f;
	public const float AutoTalkRadius = 2.5f;
	public const float TalkSmoothDirection = 7.0f;
	/// <summary>
	/// Squared so a distance test can use sqrMagnitude without a square root: a radius of 4.0 gives
	/// 16.0.
	/// </summary>
	public const float SqrTalkRadius = TalkRadius * TalkRadius;
	public const float SqrAutoTalkRadius = AutoTalkRadius * AutoTalkRadius;
	public const float AutoEventRadius = 1.5f;				// CharaBase.AutoEventAngle()参照
	public const float SqrAutoEventRadius = AutoEventRadius * AutoEventRadius;
	public const string ShaderPropertyName_RimColor = "_RimColor";//シェーダのプロパティ
	
	public const float TalkDistanceForNPC = 4.5f;
	public const float TalkDistanceForShop = 4.5f;
	public const float TalkDistanceDefault = 4.5f; // NPC,地形以外
	
	public const float MoveDistanceHuman = 10.0f;
	public const float MoveDistanceTopo = 1.37f;
	public const float MoveDistanceShip = 40.0f;
	public const float MoveDistanceShincho = 10.0f;
	
	// 重力
	public const float Gravity = 20.0f;

	public const float PlayerWalkSpeed = 3.0f;
	public const float PlayerRunSpeed = 5.0f;
	public static float PlayerRideRunSpeed = 15.0f;
	/// <summary>
	/// Computed once at type initialization from the starting ride run speed: 3 * (15 / 5) = 9.
	/// Assigning PlayerRideRunSpeed later does not update this value.
	/// </summary>
	public static float PlayerRideWalkSpeed = 3.0f * (PlayerRideRunSpeed/5.0f);
	
#region 【2013/03/01 SmartPhone移植】ConstantDefinision.cs(SsmartPhoneに存在しないもの).cs	
	public  const int 	SOUND_STRM_NUM = 8;

	public const int UCHAR_MAX = 255;
	public const int INT_MAX = 2147483647;//0x7FFFFFFF;

#endregion
	
#region High-Resolution対応によって定義名変更 
	public const float BaseScreenWidth = 640.0f;
	public const float BaseScreenHeight = 960.0f;
	public const float ExScreenHeightBg = 1136.0f;
	
	
	public static float GetScreenWidth()
	{
		return Screen.width;
	}
	public static float GetScreenHeight()
	{
		return Screen.height;
	}
	public static float GetFixedScreenWidth()
	{
		return GetScreenWidth();
	}
	public static float GetFixedScreenHeight()
	{
		return GetScreenHeight();
	}

	public static int GetScreenDepthBits()
	{
		int depth = 24;
		// Starts at 24 and drops to 16 only when DepthBitsAPI reports that the depth buffer is not
		// 24-bit.
		if( DepthBitsAPI.DepthBufferIs24Bits() == false )
		{
			depth = 16;
		}
		return depth;
	}
	
#endregion
}
