/*
 * Wraps a single UIAreaItemPanelRadioButton. SetUIAreaItemPanel must run first, because every
 * other member reads areaItemPanel or the description label it selects. The invoke setters
 * register a MonoBehaviour and a method name that the panel calls when a row becomes active or is
 * tapped twice. The reset methods clear the touched button and re-enable the row colliders, and
 * the other helpers read back the selected row and its stored option value.
 */
using UnityEngine;

public class UIAreaItemPanelUtility
{
	public UIAreaItemPanelRadioButton	areaItemPanel{get; private set;}
	public DescriptionTag				descTag{get; private set;}
	/// <summary>
	/// Reads straight through to the panel, so it throws if no panel has been set.
	/// </summary>
	public int							index{get{ return areaItemPanel.selectBtnIndex; } }
	public UILabel						descriptionText{get; private set;}
	
	public	void SetUIAreaItemPanel(UIAreaItemPanelRadioButton areaPanel, int descIndex = 0)
	{
		areaItemPanel = areaPanel;
		descTag = areaItemPanel.descriptionTag;
		if( descTag != null )
		{
			// descIndex must be within textList. With no tag or an empty list, descriptionText
			// stays unset until SetDescriptionTextArea supplies a label.
			if( descTag.textList.Length > 0 )
			{
				descriptionText = descTag.textList[ descIndex ];
			}
		}
	}

	public void SetActiveInvoke( MonoBehaviour mono, string scriptname )
	{
		if( areaItemPanel != null )
		{
			areaItemPanel.activeScriptWithMethodToInvoke = mono;
			areaItemPanel.activeMethodToInvoke = scriptname;
		}
		else
		{
			Debug.LogError( "areaItemPanel is null" );
		}
	}

	public	void SetTwiceTapInvoke( MonoBehaviour mono, string scriptname )
	{
		if( areaItemPanel != null )
		{
			areaItemPanel.twiceTapScriptWithMethodToInvoke = mono;
			areaItemPanel.twiceTapMethodToInvoke = scriptname;
		}
		else
		{
			Debug.LogError( "areaItemPanel is null" );
		}
	}
	
	public void SetDescriptionTextArea( UILabel textArea )
	{
		descriptionText = textArea;
	}

	public bool IsValidSelect()
	{
		bool result = false;
		
		// A negative selectBtnIndex, normally -1, means no row is selected.
		if( areaItemPanel.selectBtnIndex >= 0 )
		{
			result = true;
		}
		return result;
	}

	public	void SetDescriptionString(string str)
	{
		descriptionText.text = str;
	}
	
	public void Reset( bool nowTouchButtonInfoClearFlag = true )
	{
		if( areaItemPanel != null )
		{
			areaItemPanel.ResetNowTouchButtonFromOutside( nowTouchButtonInfoClearFlag );
			// Every row is switched on, hidden ones included; ResetFaceIcon instead follows each
			// button's activeSelf.
			for( int i = 0; i < areaItemPanel.listItems.Length; ++i )
			{
				// コライダー有効化
				areaItemPanel.ListItemEnable( i, true );
				UIRadioButton btn = areaItemPanel.listItems[ i ];
				btn.controlIsEnabled = true;
			}
		}
		else
		{
			Debug.LogError( "areaItemPanel is null" );
		}
	}

	public void ResetFaceIcon( bool nowTouchButtonInfoClearFlag = true )
	{
		if( areaItemPanel != null )
		{
			areaItemPanel.ResetNowTouchButtonFromOutside( nowTouchButtonInfoClearFlag );
			for( int i = 0; i < areaItemPanel.listItems.Length; ++i )
			{
				UIRadioButton btn = areaItemPanel.listItems[ i ];
				if( btn != null && btn.gameObject != null )
				{
					if( btn.gameObject.activeSelf == true )
					{
						// コライダー有効化
						areaItemPanel.ListItemEnable( i, true );
						btn.controlIsEnabled = true;
					}
					else
					{
						// コライダー無効化
						areaItemPanel.ListItemEnable( i, false );
						btn.controlIsEnabled = false;
					}
				}
			}
		}
		else
		{
			Debug.LogError( "areaItemPanel is null" );
		}
	}

	public UIAreaItemPanelRadioButton[] GetEachUIAreaItemPanelRadioButton(NGUICircularListManager circularManager)
	{
		UIAreaItemPanelRadioButton[] panels = new UIAreaItemPanelRadioButton[circularManager.totalPanelCount];
		bool deActiveInterim = false;
		for( int i=0; i < circularManager.totalPanelCount; ++i )
		{
			NGUICircularPage circ = circularManager.GetCircularPage( i );
			// GetComponentInChildren skips inactive objects by default, so an inactive page is
			// switched on only for the lookup and then switched off again.
			if( circ.gameObject.activeSelf == false )
			{
				circ.gameObject.SetActive( true );
				deActiveInterim = true;
			}
			panels[ i ] = circ.gameObject.GetComponentInChildren<UIAreaItemPanelRadioButton>();
			if( deActiveInterim == true )
			{
				circ.gameObject.SetActive( false );
				deActiveInterim = false;
			}
		}
		
		return panels;
	}

	public int GetListItemsOption()
	{
		int result = -1;
		
		int index = areaItemPanel.selectBtnIndex;
		// Returns -1 when nothing is selected; otherwise it returns the option value the list
		// setter stored for that row, which PartyBagListPage fills with the item number.
		if( index >= 0 )
		{
			result = areaItemPanel.listItemsOpt[ index ];
		}
		
		return result;
	}
	
	public	void SetFirstActiveItem()
	{
		areaItemPanel.SettingActiveFirstButton();
	}
}
