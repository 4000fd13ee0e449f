/*
 * Tints every label and sprite of a set of prefab children with the color for an HP rate.
 * SetTarget must receive a PrefabChildTag array before SetFontColorByRate runs; anything else
 * fails the assertion and leaves the target null.
 */
using UnityEngine;

public class UICommonSpecification03PrefabChild : UICommonSpecification03Base
{
	private PrefabChildTag[] targetPrefabChildList;

	public UICommonSpecification03PrefabChild()
	{
	}

	public override void SetTarget(object target)
	{
		targetPrefabChildList = (target as PrefabChildTag[]);
		Debug.AssertMsg(targetPrefabChildList != null, "target is not PrefabChildTag[] ", new object[0]);
	}

	/// <summary>
	/// Computes one color and applies it to every entry, skipping null labels and sprites.
	/// </summary>
	public override void SetFontColorByRate(float rate)
	{
		Color fontColorByHpRate = NGUIGlobalSetting.GetFontColorByHpRate(rate);
		PrefabChildTag[] array = targetPrefabChildList;
		for (int i = 0; i < array.Length; i++)
		{
			PrefabChildTag tag = array[i];
			int labelNum = GetLabelNum(tag);
			int spriteNum = tag.spriteList.Length;
			for (int j = 0; j < labelNum; j++)
			{
				UILabel label = GetLabel(tag, j);
				if (label != null)
				{
					label.color = fontColorByHpRate;
				}
			}
			for (int k = 0; k < spriteNum; k++)
			{
				UISprite sprite = GetSprite(tag, k);
				if (sprite != null)
				{
					sprite.color = fontColorByHpRate;
				}
			}
		}
	}

	public override int GetLabelNum(TagBase tag)
	{
		// The count equals the textList length, so GetLabel reaches every entry.
		return ((PrefabChildTag)(object)tag).textList.Length;
	}

	public override UILabel GetLabel(TagBase tag, int index)
	{
		return ((PrefabChildTag)(object)tag).textList[0 + index];
	}

	public override UISprite GetSprite(TagBase tag, int index)
	{
		return ((PrefabChildTag)(object)tag).spriteList[0 + index];
	}
}
