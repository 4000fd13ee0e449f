/*
 * Drives five item-category tabs. SetPrefabChildTag wires each tab's press callback,
 * selected-state object and tween from the prefab tag only once, and SetTabStatus then shows or
 * hides a tab's selected look. tabITEMTYPETbl maps each tab to the item types it lists, and
 * UpdateTabInf sums the bag counts for those types into tabInfList. GetValidTab walks tabInfList
 * forward or backward with wrap-around to find the next tab. InitTabInf must run before
 * UpdateTabInf or GetValidTab, and SetPrefabChildTag before any tab display change.
 */
using UnityEngine;

[ExecuteInEditMode] // UITabSelecter should be able to work in edit mode.
public class FieldToolCommonItemWindowsTabCtrl : TabControl
{
	/// <summary>
	/// Several names share a value because each group indexes a different list in the tag: tweens,
	/// positions, invoke targets and other objects.
	/// </summary>
	private enum TagIndex{
		// tween
		TweenTab01			= 0,
		TweenTab02			= 1,
		TweenTab03			= 2,
		TweenTab04			= 3,
		TweenTab05			= 4,
		// position
		Position_Tab01		= 0,
		Position_Tab02		= 1,
		Position_Tab03		= 2,
		Position_Tab04		= 3,
		Position_Tab05		= 4,
		// invoke
		Invoke_DeActive01	= 0,
		Invoke_DeActive02	= 1,
		Invoke_DeActive03	= 2,
		Invoke_DeActive04	= 3,
		Invoke_DeActive05	= 4,
		// GameObject
		OtherGameObject_Tab	= 0,
	};
	
	/// <summary>
	/// num is the summed item count for a tab; valid marks it as reachable from GetValidTab.
	/// </summary>
	private class TabInf
	{
		public int		num;
		public bool		valid;
		public TabInf()
		{
		}
		public void Clear()
		{
			num		= 0;
			valid	= false;
		}
	}
	// ***	対象タブのObject、tweenの参照
	
	private GameObject[]					tabSelectedObj;
	private UITweener[]						tabTween;
	private TabInf[]						tabInfList;
	
	// ***	定数
	
	// タブ数
	private const int	TAB_NUM		= 5;

	// タブ毎に表示する持ち物タイプのテーブル
	private ITEMTYPE[][]	tabITEMTYPETbl =
	{
		// item
		new ITEMTYPE[]{ ITEMTYPE.ITEMTYPE_ITEM },
		// buki
		new ITEMTYPE[]{ ITEMTYPE.ITEMTYPE_WEP },
		// bougu
		new ITEMTYPE[]{ ITEMTYPE.ITEMTYPE_DRESS, ITEMTYPE.ITEMTYPE_SHIELD, ITEMTYPE.ITEMTYPE_HEAD },
		// aksesari
		new ITEMTYPE[]{ ITEMTYPE.ITEMTYPE_ACCES },
		// other
		new ITEMTYPE[]{ ITEMTYPE.ITEMTYPE_IMPORTANT },
	};


	// tab数初期化
	public override void Init()
	{
		base.Init();
		TabNum = TAB_NUM;
	}
	
	public override void SetPrefabChildTag( PrefabChildTag tag )
	{
		// 一度設定したら、次回から設定しない
		if( Tag != null )
		{
			return;
		}
		
		// タグをセット
		base.SetPrefabChildTag( tag );
		
		// Tag の有効化チェック
		if( Tag == null )
		{
			return;
		}
		
		string[] tweenInvokeName =
		{
			"PressDeActive01"
			,"PressDeActive02"
			,"PressDeActive03"
			,"PressDeActive04"
			,"PressDeActive05"
		};
		// Binds the tabs' invoke entries to the PressDeActive methods by name, so those private
		// methods are reached only through these strings and must keep their names.
		SetTabInvoke( (int)TagIndex.Invoke_DeActive01, 4, this, tweenInvokeName, 0f );
		
		// tabSerected
		tabSelectedObj = new GameObject[ TabNum ];
		for( int i=0; i<tabSelectedObj.Length; ++i )
		{
			// Tag.positionList and Tag.tweenList must each hold at least TabNum entries from index
			// 0.
			tabSelectedObj[i] = Tag.positionList[ (int)TagIndex.Position_Tab01 + i ].gameObject;
		}
		// tabTween
		tabTween = new UITweener[ TabNum ];
		for( int i=0; i<tabTween.Length; ++i )
		{
			tabTween[i] = Tag.tweenList[ (int)TagIndex.TweenTab01 + i ];
		}
	}
	
	protected override void SetTabStatus( int tabIndex, int tabStatus )
	{
		if( tabIndex != -1 )
		{
			if( tabStatus == TabStatus.ACTIVE )
			{
				// サーチ表示
				SetTabDisplay( tabIndex, true );
			}
			else if( tabStatus == TabStatus.INACTIVE )
			{
				// 非サーチ表示
				SetTabDisplay( tabIndex, false );
			}
		}
	}
	
	// 選択中タブをタッチしたときのコールバック
	private void PressDeActiveCommon( int tabIndex )
	{
		// Touching the tab that is already selected sets SelectIndex to it again.
		SelectIndex = tabIndex;
	}
	
	private void PressDeActive01()
	{
		PressDeActiveCommon( 0 );
	}
	
	private void PressDeActive02()
	{
		PressDeActiveCommon( 1 );
	}
	
	private void PressDeActive03()
	{
		PressDeActiveCommon( 2 );
	}
	
	private void PressDeActive04()
	{
		PressDeActiveCommon( 3 );
	}
	
	private void PressDeActive05()
	{
		PressDeActiveCommon( 4 );
	}
	
	private void SetTabDisplay( int tabIndex, bool sw )
	{
		// When a tab is selected, its selected object is shown and its collider switched off so it
		// cannot be pressed again, and its tween is played in the reverse direction.
		tabSelectedObj[ tabIndex ].SetActive( sw );
		
		// コライダーを切り替え
		GameObject usableObj = Tag.setInvokeList[ tabIndex ].gameObject;
		GUIUtility.SetEnableCollider( usableObj, !sw );
		
		// 切り替えモーション再生
		tabTween[ tabIndex ].Play( !sw );

	}
	
	// 装備ウインドウ：指定タブに表示する持ち物タイプのテーブルを取得
	public ITEMTYPE[] GetTabITEMTYPEInfo( int tabIndex )
	{
		ITEMTYPE[]	result			= null;
		
		// No range check: tabIndex must be 0 to 4.
		result = tabITEMTYPETbl[ tabIndex ];

		return result;
	}

	public void InitTabInf()
	{
		tabInfList = new TabInf[ TAB_NUM ];
		for( int i=0; i<tabInfList.Length; ++i )
		{
			tabInfList[i] = new TabInf();
		}
		UpdateTabInf();
	}

	public void TermTabInf()
	{
	}

	public void UpdateTabInf()
	{
		// The count array is indexed by ITEMTYPE value; for example, the armour tab adds the
		// counts for DRESS, SHIELD and HEAD.
		int[]		nums	= new int[ 8 ];
		ItemUtility.HUKURO_SHIBORIKOMI_GET_NUM_EXE( ref nums );

		for( int i=0; i<tabInfList.Length; ++i )
		{
			ITEMTYPE[] itypes = GetTabITEMTYPEInfo( i );
			tabInfList[i].num = 0;
			for( int j=0; j<itypes.Length; j++ )
			{
				tabInfList[i].num = tabInfList[i].num + nums[ (int)itypes[j] ];
			}
			// Every tab is marked valid whatever its count, so a tab with zero items is still
			// selectable and GetValidTab returns the neighbouring index.
			tabInfList[i].valid = true;
		}
	}
	
	public int GetValidTab( bool next, int startIndex )
	{
		int result = -1;
		
		if( next == true )
		{
			// Searches after startIndex and then wraps from 0 up to startIndex - 1, so startIndex
			// itself is never returned. Going forward from 4 gives 0, going backward from 0 gives
			// 4, and -1 means no other tab is valid.
			for( int i=startIndex+1; i<tabInfList.Length; ++i )
			{
				if( tabInfList[i].valid == true )
				{
					result = i;
					return result;
				}
			}
			for( int i=0; i<=startIndex-1; ++i )
			{
				if( tabInfList[i].valid == true )
				{
					result = i;
					return result;
				}
			}
		}
		else
		{
			for( int i=startIndex-1; i>=0; --i )
			{
				if( tabInfList[i].valid == true )
				{
					result = i;
					return result;
				}
			}
			for( int i=tabInfList.Length-1; i>=startIndex+1; --i )
			{
				if( tabInfList[i].valid == true )
				{
					result = i;
					return result;
				}
			}
		}
		return result;
	}
}
