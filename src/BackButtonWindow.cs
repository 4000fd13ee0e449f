/*
 * Back-button window whose Start coroutine loads the window and yields each frame until it is
 * loaded. PostCreate then routes the button's invoke to WhenClick, which calls the delegate from
 * SetClickDelegate if one is set. _isDisp tracks visibility, so repeated show or hide requests are
 * ignored.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 右下の戻るボタン
/// 右下におけるが右下にしなくても機能は動く
/// </summary>
public class BackButtonWindow : GUIDelayWindow
{
	public delegate void ClickDelegate();

	private bool _isDisp;
	private ClickDelegate _clickMethod;


	protected override IEnumerator Start ()
	{
		// 読み込み開始.
		Load();

		// 読み込み終了待ち.
		while ( this.IsLoaded == false ) {
			yield return 0;
		}
	}


	protected override void PostCreate()
	{
		base.PostCreate();

		UIButtonInvoke invoker = windowInstance.gameObject.GetComponent<UIButtonInvoke>();
		Debug.Assert( invoker != null );

		UIButtonInvoke.SetInvokeParameter(invoker, this, "WhenClick", 0.0f);
		// _isDisp starts false, so this hide call returns at once without reaching the base.
		this.MoveWindowImmediate(false);
	}


	public override void MoveWindow(bool sw)
	{
		if ( sw == _isDisp ) {
			return;
		}
		base.MoveWindow(sw);
		_isDisp = sw;
	}


	public override void MoveWindowImmediate(bool sw)
	{
		if ( sw == _isDisp ) {
			return;
		}
		base.MoveWindowImmediate(sw);
		_isDisp = sw;
	}


	public bool IsDisp()
	{
		return _isDisp;
	}


	public void SetClickDelegate(ClickDelegate method)
	{
		_clickMethod = method;
	}


	private void WhenClick()
	{
		if ( _clickMethod != null ) {
			_clickMethod();
		}
	}
}
