/*
 * Pairs an item spend check value with an item effect value record.
 */
using UnityEngine;


public class _ACTION_SUBINFO  {
	public int item_spend_check;
	public ITEM_EFFECT_VALUE item_value = new ITEM_EFFECT_VALUE();
}
