/*
 * Base MonoBehaviour for menus built from named flows. It keeps a dictionary of registered flows
 * and a stack of back entries, one per step into the menu. SetStateFlow registers a flow and
 * pushes its back, close and bring-back delegates. The back and close buttons call the delegates
 * of the top entry, and BackStateFlow pops that entry and calls the bring-back delegate of the
 * entry below. Both containers start null, so InitFlowParam must run first; TermFlowParam clears
 * them and sets them to null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateMenu : MonoBehaviour, IControlPhysicalButton, IPhysicalBackButton {

	public const int BACKSTATE_RETURN	= 0;
	public const int BACKSTATE_CONFIRM	= 1;

	/// <summary>
	/// A flow is added only once per name; repeated SetStateFlow calls with the same name still
	/// push a new stack entry.
	/// </summary>
	protected Dictionary<string, StateFlowBase>	menuFlowDic;
	// Flow階層分の情報格納用

	protected Stack<menuBack>	menuBackFlowStack;
	// 戻る遷移の情報格納用

	public struct menuBack
	{
		public string			name;
		public BackMethod		backMethod;
		public CloseMethod		closeMethod;
		public BringBackMethod	bringBackMethod;
	}

    /* 基底：メニュー */
	public StateMenu()
	{
	}

	// ステートメニューの開始処理
	public virtual void Open()
	{

	}

	// ステートメニューの閉じる処理
	public virtual IEnumerator Close()
	{
		yield break;
	}

	// ステートメニューの閉じるボタンを表示・非表示する
	public virtual	void	EnableCloseButton(bool sw)
	{
	}

	// ステートメニューの戻るボタンと機能を、ある時だけ閉じるボタンっぽくする
	public virtual	void	EnableBackCloseButton(bool sw)
	{
	}

	// ステートメニューの戻るボタンを表示・非表示する
	public virtual	void	EnableBackButton(bool sw)
	{
	}

	// 戻るボタンが押されたらどうするのかここに書いとく
	protected virtual	void	PressBack()
	{
		// The top entry is only peeked here, not popped; popping is done in BackStateFlow.
		if( menuBackFlowStack.Count >= 1 )
		{
			menuBack mb = menuBackFlowStack.Peek();

			// 次のメソッドを呼び出す
			if( mb.backMethod != null )
			{
				mb.backMethod.Invoke();
			}

		}else{
			UIDebug.LogWarning("menuBackFlowStack is empty.");
		}
	}

	// 閉じるボタンが押されたらどうするのかここに書いとく
	protected virtual	void	PressClose()
	{
		if( menuBackFlowStack.Count >= 1 )
		{
			menuBack mb = menuBackFlowStack.Peek();

			// 次のメソッドを呼び出す
			if( mb.closeMethod != null )
			{
				mb.closeMethod.Invoke();
			}
			
			// Runs after the close delegate, including when that delegate is null.
			StartCloseButtonDelegate();

		}else{
			UIDebug.LogWarning("menuBackFlowStack is empty.");
		}
	}
	// IControlPhysicalButton
	public virtual void CallBackButton()
	{
		PressBack();
	}
	public virtual void CallCloseButton()
	{
		PressClose();
	}
	// IPhysicalBackButton
	public virtual	void	OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}
	/*
		Androidのバックキーが押された時に、一歩前に戻る遷移が可能かを
		メニューオーナーに問い合わせする(バックキー割り込みでメニューを閉じる防止用)
		ダイアログメニューが開いているのに、Androidのバックキーが押されると
		メニューの状態がおかしくなる時があるので、開いている場合は閉じられないようにする
	*/
	public virtual	bool	CanOpenQuitDialog()
	{
		UIDebug.Log("CanOpenQuitDialog?");
		return false;
	}

	protected void	InitFlowParam( )
	{
		menuFlowDic		= new Dictionary<string, StateFlowBase>();

		menuBackFlowStack	= new Stack<menuBack>();
	}

	/// <summary>
	/// The null checks let this run before InitFlowParam or after TermFlowParam without throwing.
	/// </summary>
	protected void	ResetFlowParam( )
	{
		if (menuFlowDic != null)
		{
			menuFlowDic.Clear();
		}

		if (menuBackFlowStack != null)
		{
			menuBackFlowStack.Clear();
		}
	}

	protected void	TermFlowParam( )
	{
		ResetFlowParam();

		menuFlowDic			= null;

		menuBackFlowStack		= null;
	}

	public void    SetStateFlow(
			string name,
			StateFlowBase menuFlow,
			BackMethod backMethod,
			CloseMethod closeMethod,
			BringBackMethod bringBackMethod
		)
	{
		// dicに登録されてなければ、登録
		if( menuFlowDic.ContainsKey(name) == false )
		{
			menuFlowDic.Add(name, menuFlow);
		}else if( menuFlowDic[name] != menuFlow ){
			UIDebug.LogWarning( name + " is Exist."
				+ "But menuFlow is not equal.:" + menuFlow
			);
		}

		// スタックに登録
		menuBack mb;
		mb.name				= name;
		mb.backMethod		= backMethod;
		mb.closeMethod		= closeMethod;
		mb.bringBackMethod	= bringBackMethod;

		menuBackFlowStack.Push( mb );
	}
	
	/* @brief  戻ると判定する（戻る演出が終わったらBringBackMethodが呼ばれる) */
	public void BackStateFlow()
	{
		// Passes BACKSTATE_CONFIRM and keeps the popped entry's flow in the dictionary.
		BackStateFlow( BACKSTATE_CONFIRM );
	}
	
	public void BackStateFlow( int type, bool removeDic = false )
	{
		// Stack.Pop throws InvalidOperationException when the stack is empty. When the popped
		// entry was the last one, no bring-back delegate runs.
		menuBack mb = menuBackFlowStack.Pop();
		
		if ( removeDic && !string.IsNullOrEmpty( mb.name ) ) {
			menuFlowDic.Remove( mb.name );
		}

		// 前のStateに戻る
		if( menuBackFlowStack.Count < 1 ) return;
		menuBack mbBefore = menuBackFlowStack.Peek();
		if( mbBefore.bringBackMethod != null )
		{
			mbBefore.bringBackMethod( type );
		}

	}

	public void EndMenuFlow()
	{
		foreach ( string name in menuFlowDic.Keys )
		{
			UIDebug.Log("End Menu Flow:" + name);
			menuFlowDic[name].End();
		}
	}

	protected void CloseMenuFlowWindows()
	{
		foreach ( string name in menuFlowDic.Keys )
		{
			UIDebug.Log("Destroy Window Menu:" + name );
			menuFlowDic[name].CallQuit();
		}
	}

	/// <summary>
	/// Stops at the first flow whose CheckQuitEnd is false, so the logged counts cover only the
	/// flows checked up to that point. It returns true only when every flow reports done, which
	/// includes an empty dictionary.
	/// </summary>
	protected bool WaitCloseMenuFlowWindows()
	{
		bool ret = true;
		int mi = 0;
		int ok = 0;
		foreach ( string name in menuFlowDic.Keys )
		{
			bool retTmp = menuFlowDic[name].CheckQuitEnd();
			++mi;
			if ( retTmp ) ++ok;
			if ( ! retTmp ) {
				ret = false;
				break;
			}
		}
		UIDebug.Log( string.Format( "Wait Quit():{0}/{1}", ok, mi) );
		return ret;

	}

    /*! @brief  スタート時に登録されたデリゲートを呼ぶ */
    protected virtual void StartCloseButtonDelegate() { }

    /*! @brief  現在のメニュー名取得 */
    public virtual string GetCurrentMenuName( ) {
        // Returns an empty string when the stack is null or empty.
        string sStr = string.Empty;
        if( menuBackFlowStack != null && menuBackFlowStack.Count >= 1 ) {
            sStr = menuBackFlowStack.Peek().name;
        }
        return sStr;
    }
	
	// 物理ボタンのコントロールを取り出す
	public IControlTouchObject GetControlInterface() {
		// Returns the flow registered under the top entry's name, or null when the stack is empty.
		IControlTouchObject control = null;
		if( menuBackFlowStack.Count >= 1 )
		{
			menuBack mb = menuBackFlowStack.Peek();
			StateFlowBase menuFlow = menuFlowDic[mb.name];
			control = menuFlow;
		}
		return control;
	}
}
