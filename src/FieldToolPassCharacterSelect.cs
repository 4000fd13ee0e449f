/*
 * Holds only Inspector-assigned references for a character selection window: a tween, labels,
 * sprites, point colors, fixed-size arrays of buttons and fields, and window anchors. It adds no
 * behavior of its own to SelectTargetPartyWithBag.
 */
using UnityEngine;

public class FieldToolPassCharacterSelect : SelectTargetPartyWithBag
{
	
	private const int ActionNum = 2;
	
	public UITweener	characterSelectWindowTween;
	public UIAreaItemPanelRadioButton charSelect;
	public UILabel				whoLabel;
	public Transform			charSelectArrow;
	public UILabel				nameLabel;
	public UISprite				beforeIcon;
	public UISprite				afterIcon;
	public UILabel				toMark;
	public Color				pointUpColor;
	public Color				pointDownColor;
	
	/// <summary>
	/// Both action arrays are sized by ActionNum (2), so index 0 and 1 should line up between
	/// actionButton and actionButtonLink.
	/// </summary>
	public OneSelectButton[]	actionButton = new OneSelectButton[ActionNum];
	public GameObject[]			actionButtonLink = new GameObject[ActionNum];
	public GameObject[]			buttonLinkPoint = new GameObject[3];//赤点滅ボタンにつけるオブジェクト。通常ならウィンドウ真ん中なので、移動して表示用に向ける
	public Transform[]			arrowLinkTransform = new Transform[5];
	public UISprite[]			iconField = new UISprite[12];
	public UILabel[]			itemField = new UILabel[12];
	public UILabel[]			beforeInfo = new UILabel[3];
	public UILabel[]			afterInfo = new UILabel[3];
	public GameObject bottomWindow;
	public GameObject middleWindow;
	public Transform bottomWindowPos;
	public Transform middleWindowPos;
}
