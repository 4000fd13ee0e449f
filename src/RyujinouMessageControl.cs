/*
 * Opens the shared three-choice window in RyujinohPresent mode after the base registers this
 * control as the active selector, and reads the choice from iSelect3overUI.mnSelectIndex.
 */
using UnityEngine;

public class RyujinouMessageControl : SPSelectorMessageControl
{
	public RyujinouMessageControl( IMessageControl beforeCtrl ) : base( beforeCtrl ) {}

	/// <summary>
	/// 質問モードをオープンする
	/// </summary>
	public override void Open( string[] msgs, CMessage owner )
	{
		base.Open( msgs, owner );
		
		var ui = FieldGUIManager.Get();
		ui.OpenSelect3over( iSelect3overWindow.eSelectMode.RyujinohPresent, msgs );
	}
	
	public override int GetSelectIndex()
	{
		return iSelect3overUI.mnSelectIndex;
	}
}
