/*
 * Base class whose virtual defaults do nothing for target and color-rate, and report one label and
 * one sprite per tag, each returned as null.
 */
using UnityEngine;

public class UICommonSpecification03Base
{
	public UICommonSpecification03Base()
	{
	}

	public virtual void SetTarget(object target)
	{
	}

	public virtual void SetFontColorByRate(float rate)
	{
	}

	public virtual int GetLabelNum(TagBase tag)
	{
		return 1;
	}

	public virtual UILabel GetLabel(TagBase tag, int index)
	{
		return null;
	}

	public virtual int GetSpriteNum(TagBase tag)
	{
		return 1;
	}

	public virtual UISprite GetSprite(TagBase tag, int index)
	{
		return null;
	}

	public enum DefaultListItemTagIndex
	{
		Text_Name,
		Sprite_Icon = 0
	}
}
