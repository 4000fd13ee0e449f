/*
 * Opens the shared three-choice window in Select3 mode. It first resets the chosen index to -1, so
 * a choice left over from an earlier window is not read back.
 */
using UnityEngine;

public class Select3MessageControl : SPSelectorMessageControl
{

	public Select3MessageControl( IMessageControl ctrl ) : base( ctrl ){}

	public override void Open( string[] msgs, CMessage owner )
	{
		base.Open( msgs, owner );
		
		iSelect3overUI.mnSelectIndex = -1;
		var ui = FieldGUIManager.Get();
		ui.OpenSelect3over( iSelect3overWindow.eSelectMode.Select3, msgs );
	}

	public override int GetSelectIndex()
	{
		return iSelect3overUI.mnSelectIndex;
	}

}
