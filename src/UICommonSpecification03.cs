/// <summary>
/// ライフゲージを持つアイテムリソース用.
/// </summary>
public class UICommonSpecification03 : UICommonSpecification03Base
{
	/// <summary>
	/// SetTarget must run before SetFontColorByRate, because that method reads this panel's items.
	/// </summary>
	private UIAreaItemPanelRadioButton targetAreaItemPanel = null;

	public override void SetTarget(object target)
	{
		targetAreaItemPanel = target as UIAreaItemPanelRadioButton;
		Debug.AssertMsg(targetAreaItemPanel != null, "target is not UIAreaItemPanelRadioButton");
	}

	public override void SetFontColorByRate(float rate)
	{
		// A single colour, chosen from the HP rate, is applied to every label and sprite of every
		// radio-button row.
		UnityEngine.Color atColor = NGUIGlobalSetting.GetFontColorByHpRate(rate);
		UIRadioButton[] atlistItems = targetAreaItemPanel.listItems;
		for(int i=0; i<atlistItems.Length; ++i)
		{
			// Each row's GameObject is expected to carry a ListItemTag, and the base class's
			// counts decide how many labels and sprites are recoloured.
			ListItemTag targetListItemTag = atlistItems[i].gameObject.GetComponent<ListItemTag>();
			int labelNum = GetLabelNum(targetListItemTag);
			int spriteNum = GetSpriteNum(targetListItemTag);
			for(int j=0; j<labelNum; ++j)
			{
				UILabel atLabel = GetLabel(targetListItemTag, j);
				atLabel.color = atColor;
			}
			for(int j=0; j<spriteNum; ++j)
			{
				UISprite atSprite = GetSprite(targetListItemTag, j);
				atSprite.color = atColor;
			}
		}
	}

	public override UILabel GetLabel(TagBase tag, int index)
	{
		// tag must be a ListItemTag; index selects from its textList, just as GetSprite selects
		// from spriteList.
		return ((ListItemTag)(tag)).textList[index];
	}

	public override UISprite GetSprite(TagBase tag, int index)
	{
		return ((ListItemTag)(tag)).spriteList[index];
	}
}
