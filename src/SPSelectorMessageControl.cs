/*
 * Base for message controls that hand a message window over to a special selection UI. Open
 * asserts that no other selector is active, stores the owner and publishes this object through the
 * static Instance. Close puts the control given at construction back on the owner and clears both
 * Owner and Instance. Most IMessageControl members do nothing or return fixed values, so the
 * window draws no text of its own while a selector is up.
 */
using UnityEngine;

public abstract class SPSelectorMessageControl : IMessageControl
{
	public virtual void Open( string[] msgs, CMessage owner )
	{
		Debug.Assert( Instance == null );
		Owner = owner;
		Instance = this;
	}
	/// <summary>
	/// At most one selector is open at a time: Open asserts this is null, and Close resets it.
	/// </summary>
	public static SPSelectorMessageControl Instance{ get; private set; }
	
	/// <summary>
	/// GID_WM_1111_Start_Selectの描画ページ数
	/// </summary>
	public int NowPage{ get; set; }
	public int DrawCount{ get; set; }
	
	private IMessageControl _beforeCtrl;
	
	protected SPSelectorMessageControl( IMessageControl beforeCtrl )
	{
		Debug.Assert( beforeCtrl != null );
		_beforeCtrl = beforeCtrl;
	}
	
	public CMessage Owner{ get; set; }

	/// <summary>
	/// True between Open and Close.
	/// </summary>
	public bool IsOpened()
	{
		return Owner != null;
	}
	
	/// <summary>
	/// 現在の情報を初期化する
	/// </summary>
	/// <remarks>
	/// CCtrShopやValiableCheckの対応でIMessageControlを一度変更すると
	/// そのメッセージウィンドウの処理が終わるまでControlが戻らないため
	/// </remarks>
	public void Close()
	{
		// A second Close finds Owner null and only clears Instance again.
		if( Owner != null )
		{
			Owner.SetControl( _beforeCtrl );
			Owner = null;
		}
		Instance = null;
	}
	public virtual int GetSelectIndex()
	{
		// -1 means no selection. Subclasses override this to report the chosen index.
		return -1;
	}

	public void Reset(){}
	public void SetDrawType( MessageControlDefs.DrawType type ){}
	public void SetPos( Vector3 pos ){}
	public void SetScale( Vector3 scale ){}
	public Vector3 GetSize(){ return Vector3.zero; }
	public void SetLabelPosOfs( Vector2 ofs ){}
	public void SetDispFrame( bool disp ){}
	public bool IsDispFrame(){ return true; }
	public float GetTextWidth( string text ){ return 0; }
	public bool AddPage( string msg ){ return false; }
	public void GoNextPage(){}
	public int GetPageNum(){ return 0; }
	public bool IsDrawFinished(){ return true; }
	public string GetText(){ return string.Empty; }
	public bool UseReplaceTag(){ return true; }
	public bool UseBranchTag(){ return false; }
	public bool HasNameTab(){ return false; }
	public void SetCenteringLabel( bool sw2 ){}
	public bool IsCenteringLabel(){ return false; }
}
