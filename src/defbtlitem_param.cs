/// <summary>
/// Static tables of battle item effect values, each read by an index into its array; each
/// DEFBTLITEM_ constant equals its table's length, and the enums name effect kinds.
/// </summary>
public static class defbtlitem_param
{
	public enum WEPITEM_HOSEITYPE_
	{
		WEPITEM_HOSEITYPE_NONE,
		WEPITEM_HOSEITYPE_DMGSUB,
		WEPITEM_HOSEITYPE_DMGMUL,
		WEPITEM_HOSEITYPE_RATEMUL,
		WEPITEM_HOSEITYPE_DMGADD
	}

	public enum WEPITEM_DMGFIX_
	{
		WEPITEM_DMGFIX_NONE,
		WEPITEM_DMGFIX_DMG1
	}

	public enum WEPITEM_DMGRYOU_
	{
		WEPITEM_DMGRYOU_NONE,
		WEPITEM_DMGRYOU_DRAGON,
		WEPITEM_DMGRYOU_ZONBI,
		WEPITEM_DMGRYOU_RATE75,
		WEPITEM_DMGRYOU_METAL
	}

	public enum WEPITEM_HPHEAL_
	{
		WEPITEM_HPHEAL_NONE,
		WEPITEM_HPHEAL_ADD_025,
		WEPITEM_HPHEAL_SUB_025
	}

	public enum WEPITEM_MPHEAL_
	{
		WEPITEM_MPHEAL_NONE,
		WEPITEM_MPHEAL_ADD_025,
		WEPITEM_MPHEAL_SUB_025
	}

	public enum WEPITEM_MUTI_RANGE_
	{
		WEPITEM_MUTI_RANGE_NONE,
		WEPITEM_MUTI_RANGE_GROUP,
		WEPITEM_BOOMERANG_RANGE_ALL,
		WEPITEM_MUTI_RANGE_ALL,
		WEPITEM_TEKKYUU_RANGE_GROUP,
		WEPITEM_TEKKYUU_RANGE_ALL
	}

	/// <summary>
	/// Each count must match its array's length; an index at or above it throws
	/// IndexOutOfRangeException.
	/// </summary>
	public const int DEFBTLITEM_DMG_RETURN_VALUE = 3;

	public const int DEFBTLITEM_DMG_ROUND_AFTER_HP = 2;

	public const int DEFBTLITEM_MAHOKANTA_RATE = 2;

	public const int DEFBTLITEM_MIKAWASHI_RATE = 4;

	public const int DEFBTLITEM_MAHOKITE_RATE = 3;

	public const int DEFBTLITEM_MITORERU_RATE = 3;

	public const int DEFBTLITEM_ACTION_MISS_RATE = 2;

	public const int DEFBTLITEM_SOKUSHI_RATE = 3;

	public const int DEFBTLITEM_ATTACK_NUM = 2;

	public const int DEFBTLITEM_KAISHIN_UPRATE = 2;

	public const int DEFBTLITEM_SKIPTURN_RATE = 8;

	public static float[] btlitem_dmg_return_value = new float[3] { 0f, 0.5f, 1f };

	public static short[] btlitem_dmg_round_after_hp = new short[2] { 0, 30 };

	/// <summary>
	/// 0.33333334 is 1/3 as a float; index 0 yields 0 here and in every other table that starts
	/// with 0.
	/// </summary>
	public static float[] btlitem_mahokanta_rate = new float[2] { 0f, 0.33333334f };

	public static float[] btlitem_mikawashi_rate = new float[4] { 0f, 0.16666667f, 0.25f, 0.125f };

	public static float[] btlitem_mahokite_rate = new float[3] { 0f, 0.33333334f, 0.125f };

	public static float[] btlitem_mitoreru_rate = new float[3] { 0f, 0.5f, 0.16666667f };

	public static float[] btlitem_action_miss_rate = new float[2] { 0f, 0.6666667f };

	public static float[] btlitem_sokushi_rate = new float[3] { 0f, 0.16666667f, 0.125f };

	/// <summary>
	/// This table and the one below start at 1 rather than 0, and their second entries are 2 and 4.
	/// </summary>
	public static int[] btlitem_attack_num = new int[2] { 1, 2 };

	public static float[] btlitem_kaishin_uprate = new float[2] { 1f, 4f };

	/// <summary>
	/// Entries after the first are 1/2, 1/3, 1/4, 1/5, 1/6, 1/8 and 1/10, so index 7 yields 0.1.
	/// </summary>
	public static float[] btlitem_skipturn_rate = new float[8] { 0f, 0.5f, 0.33333334f, 0.25f, 0.2f, 0.16666667f, 0.125f, 0.1f };
}
