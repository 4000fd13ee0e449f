/*
 * Switches panels on or off by activating their GameObjects; the bulk call skips null slots in the
 * list.
 */
using UnityEngine;

public class NGUIUIPanelManager : MonoBehaviour
{
	// 段差のないパネルの山
	public UIPanel[] panelList = new UIPanel[0];

	protected void EnablePanel( int index, bool sw )
	{
		panelList[index].gameObject.SetActive( sw );
	}
	
	protected void EnableAllPanel( bool sw=true )
	{
		for( int i=0; i<panelList.Length; i++ ){
			if(panelList[i] != null) {
				EnablePanel(i, sw);
			}
		}
	}

}
