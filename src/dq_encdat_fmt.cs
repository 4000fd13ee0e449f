/*
 * Gathers fixed counts for the encounter data tables. It also holds the sentinel IDs that mark an
 * empty monster slot (0xFFFF) or an empty special slot (0xFF).
 */
using UnityEngine;

public static class dq_encdat_fmt
{
	public const int ENC_MULTI_COUNT_C  = 5;
	public const int ENC_SINGLE_COUNT_C  = 5;
	public const int ENC_SPECIAL_COUNT_C  = 1;
	public const int ENC_SPECIAL_GROUP_COUNT_C  = 4;
	public const int ENC_STEP_COUNT_C  = 8;
	public const int ENC_FIRST_ATK_MAGNIFY_COUNT_C  = 4;
	public const int ENC_STEP_MAGNIFY_COUNT_C  = 12;
	public const int ENC_RANGE_COUNT_C  = 12;
	public const int ENC_NULL_MONSTER_ID_C  = 0xFFFF;
	public const int ENC_NULL_SPECIAL_ID_C  = 0xFF;
}
