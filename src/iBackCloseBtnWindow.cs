/*
 * Back and close button window that also takes the device's physical back key. Open and Close
 * switch its collider, and when the base call succeeds they push or pop it on UICamera's interface
 * stack. A press writes dataBtn, disables the collider and locks UICamera input under the type's
 * full name. Close releases that lock, so after one press the window takes no further input until
 * it is closed.
 */
using UnityEngine;

public class iBackCloseBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton
{
	public iBackCloseBtnWindow()
	{
	}

	public override bool Open( int move_no = 0 )
	{
		bool ret = base.Open( move_no	);
		// The collider is enabled even when base.Open returns false.
		EnableObjectCollider( gameObject, true );

		if (ret == true)
		{
			InitPhysicalButtonManager();
		}

		return ret;
	}

	public override bool Close( int move_no = 0	)
	{
		bool ret = base.Close( move_no );
		EnableObjectCollider( gameObject, false );

		if (ret == true)
		{
			TermPhysicalButtonManager();

			// Releases the lock taken by PressBackBtn or PressCloseBtn, which is keyed on the same
			// full type name.
			UICamera.UnlockInput( GetType().FullName );
		}

		return ret;
	}

	public void PressBackBtn()
	{
		dataBtn = nameShop.ePressCmnBtn.Back;
		EnableObjectCollider( gameObject, false );
		UICamera.LockInput( GetType().FullName );
	}

	public void PressCloseBtn()
	{
		dataBtn = nameShop.ePressCmnBtn.Close;

		EnableObjectCollider( gameObject, false );

		UICamera.LockInput( GetType().FullName );
	}

	/* バックキーが押された時に呼ばれるメソッド(インターフェース) */
	// ============================================================
	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log( "Press Physical BackButton." );

		PressBackBtn();
	}

	// ============================================================
	/* 物理バックボタンを押してもいいかどうか判定メソッド */
	// ============================================================
	public bool CanOpenQuitDialog()
	{
		/* false.物理バックボタンによるウィンドウダイアログを開かせなくする。 */
		return false;
	}

	// ============================================================
	/* 物理ボタンモードに移行する処理 */
	// ============================================================
	private void InitPhysicalButtonManager()
	{
		//ボタンの入力リストに挿入
		UICamera.PushInterface( this );
	}

	// ============================================================
	/* 物理ボタンモードを終了する処理 */
	// ============================================================
	private void TermPhysicalButtonManager()
	{
		//ボタンの入力リストから削除
		UICamera.PopInterface( this );
	}
}
