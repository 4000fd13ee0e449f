/*
 * Drives a yes/no prompt: Open loads shop talk text, shows message 9052 as a two-choice upper
 * window and hides all field GUI; Close shuts the window and restores the GUI only when No was
 * chosen.
 */
using UnityEngine;

/// <summary>
/// 新庁舎着陸ウインドウクラス
/// </summary>
public static class ShinchoLandingMsgWindow
{
	/// <summary>
	/// メッセージのオープン
	/// </summary>
	public static void Open()
	{
		TalkMsgManager.Init( TalkMsgManager.PlaceID.Shop );
		string strMsg = TalkMsgManager.GetMsg( 9052 );
		MessageWindowUtility.Open( strMsg, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true );
		FieldGUIManager.Get().HideRequest( FieldGUIManager.HideRequestPatturn.HideAll );
	}

	/// <summary>
	/// メッセージのクローズ
	/// </summary>
	public static void Close()
	{
		var msgWin = FieldGUIManager.GUIMsgWin;
		msgWin.Close();

		// NOの場合は元に戻す
		if ( GetInputResult() == InputResult.No )
		{
			// On Yes or None the field GUI stays hidden after the window closes.
			FieldGUIManager.Get().RestoreRequest( FieldGUIManager.HideRequestPatturn.HideAll );
		}
	}

	/// <summary>
	/// ローワーウインドウが開いているかどうか
	/// </summary>
	/// <returns></returns>
	public static bool IsOpened()
	{
		return FieldGUIManager.GUIMsgWin.IsOpened();
	}

	/// <summary>
	/// 選択結果取得
	/// </summary>
	/// <returns></returns>
	public static InputResult GetInputResult()
	{
		MessageWindowControl msgWin = FieldGUIManager.GUIMsgWin;
		// The left button maps to Yes, the right to No, and any other input style to None.
		switch ( msgWin.GetInputStyle() )
		{
		case MessageWindow.InputStyle.ButtonLeft:	return InputResult.Yes;
		case MessageWindow.InputStyle.ButtonRight:	return InputResult.No;
		}
		return InputResult.None;
	}

	public enum InputResult
	{
		None,
		Yes,
		No
	}
}
