/*
 * Close-button window that turns a tap or the device back button into a Close press. A press
 * disables its colliders and locks UI input under this type's full name. Close later pops the
 * back-button handler and releases that same lock, so the two calls must be paired.
 */
using UnityEngine;


public class iCloseBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton
{
	public override bool Open(int move_no = 0)
	{
		bool opened = base.Open(move_no);
		EnableObjectCollider(gameObject, true);
		if (opened)
		{
			InitPhysicalButtonManager();
		}
		return opened;
	}


	public override bool Close(int move_no = 0)
	{
		bool closed = base.Close(move_no);
		EnableObjectCollider(gameObject, false);
		if (closed)
		{
			TermPhysicalButtonManager();
			UICamera.UnlockInput(GetType().FullName);
		}
		return closed;
	}


	public void PressCloseBtn()
	{
		// 押されたボタンをセット
		dataBtn = nameShop.ePressCmnBtn.Close;

		// ボタンを押させないようにする
		EnableObjectCollider(gameObject, false);
		// The lock key must match the one Close passes to UnlockInput, which is the same
		// GetType().FullName.
		UICamera.LockInput(GetType().FullName);
	}

	#region IPhysicalBackButton members

	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
		PressCloseBtn();
	}


	public bool CanOpenQuitDialog()
	{
		// 常に閉じる
		return false;
	}

	#endregion

	#region IControlPhysicalButton members

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	}


	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}

	#endregion
}
