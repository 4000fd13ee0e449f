/*
 * Pairs a chara_id with a distance. CompareTo hands the ordering to npcload.cmpVillageData so that
 * arrays of these can be sorted.
 */
using UnityEngine;

public struct VILG_SORT_STR : System.IComparable
{
	public int chara_id;
	public float dist;
	public int CompareTo(object obj)	{ return (npcload.cmpVillageData(this, (VILG_SORT_STR)obj)); }
}
