using UnityEngine;

// Tag on one item of a list: the labels and sprites that the list page fills.
public class ListItemTag : TagBase
{
	public UILabel[]		textList		= new UILabel[0];
	public UISprite[]		spriteList		= new UISprite[0];
}
