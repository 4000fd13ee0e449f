/*
 * Implements the shop's party bag window on top of the common item window. Open and Close play
 * slide tweens, and two flags track the window's state. Every part lookup and every enable, colour
 * or collider change is forwarded to a PartyBagShopInner that CreateInner builds. Open and Close
 * act only from the opposite state and change openFlg at once. moveFlg stays set until the tween's
 * finish callback clears it. SetEnable switches the whole window and calls two virtual hooks for
 * the visible page and other objects.
 */
using UnityEngine;
                    
public class ShopPartyBagWindow : CommonItemWindow , IUIPartyBag , IUIPartyBagShop
{
    protected ShopListUtility		mSLUtility;
	/// <summary>
	/// Changes the moment Open or Close starts, before the tween ends, so it holds the requested
	/// state and not the state on screen.
	/// </summary>
	private bool					openFlg;
	/// <summary>
	/// True from the start of an open or close tween until MoveFinishCallback runs at its end.
	/// </summary>
	private bool					moveFlg;

	/// <summary>
	/// Assigned only by CreateInner, and every lookup and enable helper forwards to it, so
	/// CreateInner must run before any of them.
	/// </summary>
	protected PartyBagShopInner		inner;

    public ShopPartyBagWindow()
    {
		openFlg = false;
		moveFlg = false;
    }
      
    /// <summary>
    /// Runs the base list setup first and then replaces mSLUtility with a new instance, so it is
    /// null until this has run.
    /// </summary>
    protected override void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton[] targetAreaItemPanel)
    {
        //  リストの初期化
        base.InitItemList(targetListManager, targetAreaItemPanel);

        //  ユーティリティ初期化
		mSLUtility = new ShopListUtility();
    }                    

	//----------------------------------------------------
	//	パーツ読み込み
	public bool Load( bool syn )
	{
		Load();
		if ( syn )
		{
			while ( ! IsLoaded ){ ; }
		}
		return IsLoaded;
	}

	//----------------------------------------------------
	//	開閉
	public virtual bool Open( int move_no=0 )
	{
		// A second Open while already open does nothing and returns false. move_no selects the
		// entry of windowPrefabTag.tweenList to play, index 0 by default.
		if ( ! openFlg )
		{                           
			moveFlg = true;
			MoveWindowAndFinished( true , this.gameObject , "MoveFinishCallback" , move_no );
			openFlg = true;
			return true;
		}
		return false;
	}

	public virtual bool Close( int move_no=0 )
	{
		if ( openFlg )
		{
			moveFlg = true;
			MoveWindowAndFinished( false , this.gameObject , "MoveFinishCallback" , move_no );
			openFlg = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Found by name through the string passed to MoveWindowAndFinished, so renaming it would leave
	/// moveFlg set.
	/// </summary>
	private void MoveFinishCallback()
	{
		moveFlg = false;
	}

	public virtual void MoveWindowAndFinished( bool sw , GameObject callTarget , string callMethod , int twn_list_id )
	{
		SetPrefabTagTweenWhinished( twn_list_id , callTarget , callMethod );
		// A true sw plays the tween forward to open, and a false sw plays it backward to close.
		windowPrefabTag.tweenList[ twn_list_id ].Play( sw );
	}

	public bool GetMove(){ return moveFlg; }
	public bool IsMove { get { return moveFlg; } }
	public bool GetOpen(){ return openFlg; }
	public bool IsOpen { get { return openFlg; } }
	public void Destroy(){ TweenFinished(); }

	//----------------------------------------------------
	//	各種取得
	public PrefabChildTag GetPrefabChild( int lno )
	{
		return inner.GetPrefabChild( lno );
	}
	public PrefabChildTag[] GetPrefabChildList()
	{
		return inner.GetPrefabChildList();
	}
	public UITweener GetTween( int lno )
	{
		return inner.GetTween( lno );
	}
	public UITweener[] GetTweenList()
	{
		return inner.GetTweenList();
	}
	public UIAreaItemPanelRadioButton GetAreaPanel( int lno )
	{
		return inner.GetAreaPanel( lno );
	}
	public UIAreaItemPanelRadioButton[] GetAreaPanelList()
	{
		return inner.GetAreaPanelList();
	}
	public DescriptionTag GetDescriptionTag( int lno=0 )
	{
		return inner.GetDescriptionTag( lno );
	}
	public GameObject GetOtherGameObject( int lno )
	{
		return inner.GetOtherGameObject( lno );
	}
	public GameObject[] GetOtherGameObjectList()
	{
		return inner.GetOtherGameObjectList();
	}
	public UIButtonInvoke GetInvoke( int lno )
	{
		return inner.GetInvoke( lno );
	}
	public UIButtonInvoke[] GetInvokeList()
	{
		return inner.GetInvokeList();
	}
	public UILabel GetText( int lno )
	{
		return inner.GetText( lno );
	}
	public UILabel[] GetTextList()
	{
		return inner.GetTextList();
	}

	//----------------------------------------------------
	//	色制御
	//	Widget0.set_color( new Color(1,1,1,0.5f) );	と Co.NoneEnabled( Widget0 , true ); と　Widget0.onEnabled=false; は同じ
	public void EnableObjectColor( GameObject go , bool enb )
	{
		inner.EnableObjectColor( go , enb );
	}
	//----------------------------------------------------
	//	当たり判定制御
	//	Co.NoneEnabled	と 	Coll.enabled と Widget0.SetEnabledCollider と　Widget0.onCollide
	//	 go.GetComponent<Collider>().enabled = enb;			と					 widget.SetEnabledCollider()   は同じ
	public void EnableObjectCollider( GameObject go , bool enb )
	{
		inner.EnableObjectCollider( go , enb );
	}
	//----------------------------------------------------
	//	TweenColorの色制御
	public void EnableObjectTweenColor( GameObject go , bool enb )
	{
		inner.EnableObjectTweenColor( go , enb );
	}
	//----------------------------------------------------
	//	色 のった位のため
	public void EnableObject( GameObject go , bool enb )
	{
		inner.EnableObject( go , enb );
	}

	//----------------------------------------------------
	//	開閉
	protected virtual int abSetEnableItemPage( int page , UIAreaItemPanelRadioButton area ){ return 0; }
	/// <summary>
	/// Runs at the end of every SetEnable, on both enabling and disabling.
	/// </summary>
	protected virtual void abEnableObjectOther( bool enb ){}

	public virtual void SetEnable( bool enb )
	{
		//------------------------------------------
		GUIUtility.EnableObject( this.gameObject , enb );

		// On enable, the hook sets up the current circular page, whose result is ignored, and the
		// cursor blink restarts. On disable, animation stops.
		if ( enb )
		{
			//	各リストのアクティブ制御
			abSetEnableItemPage( circularManager.currentPanelIndex , itemListItem.areaItemPanel );
			UIDebug.Log("RestartAnimation");
			RestartCursorBlinkAll();
		}
		else
		{
			UIDebug.Log("StopAnimation");
            StopAnimation(true);
		}

		//------------------------------------------
		abEnableObjectOther( enb );
	}


	//----------------------------------------------------
	//	サイクルアイテムリストのラインごとの操作
	public void SetEnableListLine( UIAreaItemPanelRadioButton area , int line , bool enb_col , bool enb_inv )
	{
		inner.SetEnableListLine( area , line , enb_col , enb_inv );
	}
	public bool RestartCursorBlinkAll()
	{
		return inner.RestartCursorBlinkAll();
	}

	//----------------------------------------------------
	//	より内面化した処理
	public void CreateInner()
	{
		// Hands over this window's prefab tag, circular manager and item list, so those must be
		// set up first.
		inner = new PartyBagShopInner( this , windowPrefabTag , circularManager , itemListItem );
	}
}
