/*
 * Lets the player pick a party member by face button and reports the choice to another component.
 * SetUseTargetButton must be called first. It places each member's face button at that member's
 * party position and wires the area panel's activate and double-tap callbacks to named methods on
 * the caller. An activation shows the selected member's name, and a double tap sends the stored
 * method name to the invoke target.
 */
using UnityEngine;

public class PartyPlayerTargetSelector {
	#region 定数

	/// <summary>
	/// Groups reuse the same numbers because each one indexes a different list on the child tag.
	/// </summary>
	private enum ChildIndex {
		TargetName = 0,

		// Tween
		MoveTween = 0,
		
		// AreaItemChild
		Pos1 = 0,
		Pos2 = 1,
		Pos3 = 2,
		Pos4 = 3,

		// フェイスボタン010
		Eight = 0,
		Jessica = 1,
		Kukulu = 2,
		Yangus = 3,

		// タイトル
		Title = 0,
	}

	#endregion

	private PrefabChildTag childTag;
	private UIAreaItemPanelRadioButton areaTargetParty;

	private MonoBehaviour invokeTargetMonoBehaviour;
	private string invokeMethodName;

	// まもるのターゲットプレイヤー選択用
	// UnitID => face_tbl_type
	private readonly int[] unitID2faceTBL = new int[] {
		0, // 0-> 0
		3, // 1 -> 3
		1, // 2-> 1
		2, // 3-> 2
	};
	/// <summary>
	/// Inverse of unitID2faceTBL: unit 1 maps to face 3 there, and face 3 maps back to unit 1 here.
	/// </summary>
	private readonly int[] face2unitIDTBL = new int[] {
		0, // 0-> 0
		2, // 1 -> 2
		3, // 2-> 3
		1, // 3-> 1
	};

	public PartyPlayerTargetSelector()
	{
	}

	public void SetUseTargetButton( PrefabChildTag prefabChildTag, MonoBehaviour callTarget, MonoBehaviour invokeTarget, string invokeMethod )
	{
		invokeTargetMonoBehaviour = invokeTarget;
		invokeMethodName = invokeMethod;

		childTag = prefabChildTag;
		SetFaceButton();

		areaTargetParty = childTag.GetComponent<UIAreaItemPanelRadioButton>();

		areaTargetParty.activeScriptWithMethodToInvoke = callTarget;
		areaTargetParty.activeMethodToInvoke = "ActivateTargetPlayerInvoke";
		areaTargetParty.twiceTapScriptWithMethodToInvoke = callTarget;
		areaTargetParty.twiceTapMethodToInvoke = "TwiceTapTargetPlayerInvoke";
	}

	public void ActivateTargetPlayerInvoke()
	{
		int index = GetSelectedPlayer();
		SetTargetPlayerName( index );
	}

	public void TwiceTapTargetPlayerInvoke()
	{
		PressTargetPlayerOK();
	}

	#region 名前表示ウィンドウ(キャラウィンドウ)

	public void ShowCharacterWindow( bool show )
	{
		childTag.tweenList[(int)ChildIndex.MoveTween].Play(show);
	}
	#endregion

	#region パーティ選択ウィンドウ(aka：トリカブト草の選択窓)

	public int GetSelectedPlayer()
	{
		return areaTargetParty.selectBtnIndex;
	}

	private void PressTargetPlayerOK()
	{
		UIDebug.Log( "PressTargetPlayerOK" );
		invokeTargetMonoBehaviour.SendMessage( invokeMethodName );
	}

	private void SetTargetPlayerName( int index )
	{
		UIDebug.Log( "PartyPlayerTargetSelector:SetIndex=>" + index );
		string label = string.Empty;
		// The panel index is a face index, so it is mapped back to a unit ID; a negative index
		// clears the name.
		if( index >= 0 ) {
			int unitID = face2unitIDTBL[index];
			label = GUIUtility.GetNameByUnitID( unitID );
		}
		childTag.textList[0].text = label;
	}

	private void SetFaceButton()
	{
		int num = GUIUtility.GetCurrentPartyPlayerNum();
		for( int order=0;order<num;++order ) {
			int unitID = GUIUtility.GetUnitIDByOrder( order );
			// Example: if the member at order 0 is unit 2, face button 1 is moved to position slot
			// 0.
			int face = unitID2faceTBL[unitID];
			childTag.setInvokeList[face].transform.localPosition = childTag.positionList[order].localPosition;

		}
	}

	#endregion
}
