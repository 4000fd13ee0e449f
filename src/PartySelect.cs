/*
 * Drives the battle panel for picking a party member as a target. xInit maps each party order to
 * the face-icon slot whose object name matches BTN_FACE_NAME at that member's unit ID, moves the
 * slot to that order's position, dims members with no HP and hides unmatched slots. xMoveWindow
 * slides the panel in or out and adds or removes SetUpdateParam with DrawTriggerManager; that
 * callback only raises isParamUpdate, and Update later redraws labels and colours. A second tap on
 * a face writes the chosen order into Result and calls the decide delegate. Static fields let
 * outside code tint HP colours for every instance.
 */
using System;
using UnityEngine;

public class PartySelect {
	protected UIAreaItemPanelRadioButton _areaItemPanel;
	private UISprite _actionIconSprite;
	private UILabel _actionNameLabel;
	private UIAreaItemPanelUtility _charSelecterAreaItem;
	private DecideTargetPartyCharacter _decideMethod;
	private PartySelectDisplayPattern _displayPattern;
	private MonoBehaviour currentMonoBehaviour;
	public IPartySelect iPartySelect;
    private bool isAddDelegate;
	private DescriptionDelegate _descriptionSetMethod;
	private OnePlayerInfo[] _playerInfo;

	/// <summary>
	/// Action being targeted; xSetAction sets it together with nowActionEffect, and
	/// ChangeDisplayPattern reads both.
	/// </summary>
	private ACTION_LIST_E nowActionId = ACTION_LIST_E.NONE;

	/// <summary>
	/// Child and list indexes into the prefab tags; the constructor sets them to -1 and xInit to
	/// fixed values, so xInit must run before any display method.
	/// </summary>
	protected int CharSelChildIndex;
	protected int CharPictAreaItemIndex;
	protected int CharSelChildSpriteItemIconIndex;
	protected int CharSelChildLabelActionNameIndex;
	protected int PartySelectTweenPosIndex;
	protected int LabelPoint1Index;
	protected int LabelHp1Index;
	protected int LabelName1Index;
	protected int BadStatus;
	protected int Desc02ChildIndex;
	protected int Desc02ChildLabelTextIndex;


	/// <summary>
	/// Raised by the DrawTriggerManager callback and cleared in Update after the redraw; ResetHp
	/// also reads it to decide whether registered colours are rewritten.
	/// </summary>
	private bool isParamUpdate;
	private ACTION_EFFECT_E nowActionEffect;

	/// <summary>
	/// Entry i is the face object name for unit ID i; both name lookups below compare slot object
	/// names against these.
	/// </summary>
	private static readonly string[] BTN_FACE_NAME = new string[] {
		"btnFace_Eight",
		"btnFace_Yangus",
		"btnFace_Jessica",
		"btnFace_Kukulu"
	};

	/// <summary>
	/// Shared by every instance: SetColorFromOutside fills these, ResetHp applies them, and xTerm
	/// or UnsetColorFromOutside clears the changer for all instances.
	/// </summary>
	private static ColorChanger colorChanger;
	private static bool isColorChangeFromOuter = false;
	private static float colorChangeRate = 0.0f;

	public PartySelect( MonoBehaviour mono )
	{
		InitPlayerInfo();
		currentMonoBehaviour = mono;
		CharSelChildIndex = -1;
		CharPictAreaItemIndex = -1;
		CharSelChildSpriteItemIconIndex = -1;
		CharSelChildLabelActionNameIndex = -1;
		PartySelectTweenPosIndex = -1;
		LabelPoint1Index = -1;
		LabelHp1Index = -1 ;
		LabelName1Index = -1;
		Desc02ChildIndex = -1;
		Desc02ChildLabelTextIndex = -1;
		isAddDelegate = false;
	}

	/// <summary>
	/// Set only by xInit; every method that indexes the prefab tags assumes these are assigned.
	/// </summary>
	protected PrefabTag PrefabTag
	{
		get;
		private set;
	}
	
	protected PrefabChildTag[] PrefabChildTag
	{
		get;
		private set;
	}

	protected BattleListResult Result
	{
		get;
		private set;
	}

	public DescriptionDelegate xDescriptionSetMethod
	{
		set{ _descriptionSetMethod = value; }
	}
	
	protected void InitPlayerInfo()
	{
		// Four slots, one per face icon; each element is a struct, so later code writes its fields
		// in place through the array index.
		_playerInfo = new OnePlayerInfo[4];
		for( int i = 0; i < _playerInfo.Length; i++ ) {
			_playerInfo[i].colorChanger = new ColorChanger();
		}
	}

	public void xInit( PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PartySelectIndexData indexData = null ) {
		PrefabTag = prefabTag;
		PrefabChildTag = prefabChildTag;
		Result = result;
		
		CUserData userData = dq_main.SaveData.UserData;
		int playerNum = GUIUtility.GetCurrentPartyPlayerNum();
		// Marks which of the four icon slots received a party member, so the rest can be hidden
		// afterwards.
		bool[] used = new bool[4];

		CharSelChildIndex = 3;
		CharPictAreaItemIndex = 2;
		CharSelChildSpriteItemIconIndex = 0;
		CharSelChildLabelActionNameIndex = 1;
		PartySelectTweenPosIndex = 2;
		LabelPoint1Index = 10;
		LabelHp1Index = 2;
		LabelName1Index = 6;
		BadStatus = 0;
		Desc02ChildIndex = 4;
		Desc02ChildLabelTextIndex = 0;

		PrefabChildTag prefabChild = PrefabChildTag[CharSelChildIndex];
		// Loops over party orders; iconNo is the slot found by name, which may differ from the
		// order i.
		for( int i = 0; i < playerNum; i++ ) {
			int iconNo = GetCharSelWindowIconNo( i );
			if( iconNo == -1 ) {
				continue;
			}

			GameObject go = prefabChild.otherGameObjectList[iconNo];

            // The collider must be stored before the HP check below, because disabling the icon
            // switches this collider off.
            _playerInfo[iconNo].collider = go.GetComponentInChildren<BoxCollider>();
			_playerInfo[iconNo].nameLabel = go.GetComponentInChildren<UILabel>();
			// Puts the found slot at the screen position reserved for order i, e.g. the slot for
			// the member in order 2 moves to positionList[2].
			go.transform.localPosition = prefabChild.positionList[i].localPosition;

            _playerInfo[iconNo].nameLabel.text = GUIUtility.GetNameByOrder( i );

			// Members at 0 HP or below start dimmed and untappable.
			if( userData.GetHp( GUIUtility.GetUnitIDByOrder( i ), GETUSER_PARAM.GETUSER_PARAM_NOW ) <= 0 ) {
				xSetCharSelWindowIconEnabled( i, false );
			}

			used[iconNo] = true;

			_playerInfo[iconNo].order = i;
			_playerInfo[iconNo].valid = true;
		}
		// Slots no member was mapped to are hidden and marked invalid with order -1 so later loops
		// skip them.
		for( int i = 0; i < used.Length; i++ ) {
			if( used[i] == false ) {
				BoxCollider collider = prefabChild.otherGameObjectList[i].GetComponentInChildren<BoxCollider>();
				if( collider != null ) {
					collider.enabled = false;
				}
				prefabChild.otherGameObjectList[i].SetActive( false );
				_playerInfo[i].order = -1;
				_playerInfo[i].valid = false;
			}
		}

		_areaItemPanel = PrefabTag.areaItemPanelList[CharPictAreaItemIndex];
		_areaItemPanel.tapDecideAction = AreaItemTAPACTIVE.ONCE;
		_charSelecterAreaItem = new UIAreaItemPanelUtility();
		// The tap handlers are named by string together with GetCurrentMonoBehaviour(), so
		// renaming ActiveItemCharcter or TwiceTapCharcter breaks the binding.
		_charSelecterAreaItem.SetUIAreaItemPanel( _areaItemPanel, 0 );
		_charSelecterAreaItem.SetActiveInvoke( GetCurrentMonoBehaviour(), "ActiveItemCharcter" );
		_charSelecterAreaItem.SetTwiceTapInvoke( GetCurrentMonoBehaviour(), "TwiceTapCharcter" );

		_actionIconSprite = prefabChild.spriteList[CharSelChildSpriteItemIconIndex];
		_actionNameLabel = prefabChild.textList[CharSelChildLabelActionNameIndex];

		_displayPattern = new PartySelectDisplayPattern();
	}

	public void xTerm()
	{
		// Removes the draw-trigger callback only if xMoveWindow added it, then drops both
		// delegates; clearing the static colour changer here affects every instance.
		if( isAddDelegate && DrawTriggerManager.Get() != null ) {
			DrawTriggerManager.Get().RemoveDelegate( SetUpdateParam, DrawTrg.Type.CharStatus, (int)DrawTrg.TypeCharStatus.CharacterTab, (int)DrawTrg.StatusParam.All );
			isAddDelegate = false;
		}

		_decideMethod = null;
		_descriptionSetMethod = null;
		colorChanger = null;
	}
	
	public void xSetDecidePartyMemberMethod( DecideTargetPartyCharacter d )
	{
		_decideMethod = d;
	}

	/// <summary>
	/// The status-redraw subscription exists only while the panel is shown forward, and
	/// isAddDelegate records it so xTerm can undo it.
	/// </summary>
	public virtual void xMoveWindow( bool forward )
	{
		if( forward ) {
			ResetDisplay();
			if( _descriptionSetMethod != null ) {
				_descriptionSetMethod( GetDescriptionLabel() );
			}
		}else {
			ClearActionDisp();
			PrefabChildTag[CharSelChildIndex].prefabChildList[BadStatus].tweenList[0].Play(false);
		}
		TweenPlayBase tween = PrefabTag.tweenSpecialPlayList[PartySelectTweenPosIndex];
		if( forward ) {
			tween.PlayForward();

			if( DrawTriggerManager.Get() != null ) {
				DrawTriggerManager.Get().AddDelegate( SetUpdateParam, DrawTrg.Type.CharStatus, (int)DrawTrg.TypeCharStatus.CharacterTab, (int)DrawTrg.StatusParam.All );
				isAddDelegate = true;
			}
		}else {
			tween.PlayReverse();
			
			if( DrawTriggerManager.Get() != null ) {
				DrawTriggerManager.Get().RemoveDelegate( SetUpdateParam, DrawTrg.Type.CharStatus, (int)DrawTrg.TypeCharStatus.CharacterTab, (int)DrawTrg.StatusParam.All );
				isAddDelegate = false;
			}
		}
	}

	/// <summary>
	/// Called by DrawTriggerManager; it only sets a flag so the actual redraw happens once, in
	/// Update.
	/// </summary>
	private void SetUpdateParam( int opt )
	{
		isParamUpdate = true;
	}
	
	/// <summary>
	/// Takes a party order, not a slot index; orders with no unit or no matching slot are ignored.
	/// Relies on xInit having stored the slot's collider.
	/// </summary>
	public void xSetCharSelWindowIconEnabled( int order, bool enable )
	{
		int iconNo = GetCharSelWindowIconNo( order );
		if( iconNo == -1 ) {
			return;
		}
		
		PrefabChildTag prefabChild = PrefabChildTag[CharSelChildIndex];
		
		if( enable ) {
			_playerInfo[iconNo].colorChanger.Revert();
			_playerInfo[iconNo].collider.enabled = true;
		}else {
			_playerInfo[iconNo].colorChanger.ChangeBrightness( prefabChild.otherGameObjectList[iconNo].GetComponentsInChildren<UIWidget>(), ColorChangerSettings.DEFAULT_DARKNESS_RATE );
            _playerInfo[iconNo].collider.enabled = false;
		}
	}

	/// <summary>
	/// Abnormal-status windows are indexed by party order, while HP/MP labels use the icon slot
	/// index. Invalid slots play windows counted from the end: with slots 2 and 3 invalid,
	/// removedCount becomes 1 then 2, giving windows 3 and 2.
	/// </summary>
	private void ChangeDisplayPattern()
	{
		_displayPattern.SetDisplayPattern( nowActionEffect, nowActionId );

		PrefabChildTag prefabChild = PrefabChildTag[CharSelChildIndex].prefabChildList[BadStatus];

		prefabChild.tweenList[0].Play( _displayPattern.CanDisplayAbnormalStatusWindow() );

		int removedCount = 0;
		for( int i = 0; i < _playerInfo.Length; i++ ) {
			if( _playerInfo[i].valid == false ) {
				removedCount++;
				int windowNo = _playerInfo.Length - removedCount;
				prefabChild.prefabChildList[windowNo].tweenList[0].Play( true );
			}else {
				_displayPattern.SetAbnormalStatusWindowInfo( GUIUtility.GetUnitIDByOrder( _playerInfo[i].order ),
				                                            prefabChild.prefabChildList[_playerInfo[i].order].textList[0],
				                                            prefabChild.prefabChildList[_playerInfo[i].order].tweenList[0],
				                                            prefabChild.prefabChildList[_playerInfo[i].order].spriteList[0] );

				PrefabChildTag childTag = PrefabChildTag[CharSelChildIndex];
				UILabel hp = childTag.textList[LabelHp1Index + i];
				UILabel mp = childTag.textList[LabelPoint1Index + i];
				
				_displayPattern.SetLabel( nowActionId, _playerInfo[i].order, GUIUtility.GetUnitIDByOrder( _playerInfo[i].order ), hp, mp, iPartySelect );
			}
		}
	}
  
	/// <summary>
	/// The action is recorded before ChangeDisplayPattern runs, because that method reads
	/// nowActionId and nowActionEffect.
	/// </summary>
	public void xSetAction( BattleCommand cmd, ACTION_LIST_E actionId, int optIndex = 0 )
	{
		ACTION_DATA actionData = btl_act.bactGetActionData( actionId );
		ACTION_EFFECT_E effectType = actionData.effectType;
		nowActionId = actionId;
		nowActionEffect = effectType;
		
		ChangeDisplayPattern();
		
		switch( cmd ) {
			case BattleCommand.Spell:
				_actionNameLabel.text = MsgUtility.GetActionName( actionId );
				_actionIconSprite.spriteName = MagicSpellUtility.GetIconName( effectType );
				break;
			case BattleCommand.Ability:
				_actionNameLabel.text = MsgUtility.GetActionName( actionId );
				_actionIconSprite.spriteName = AbilityUtility.GetIconName( effectType );
				break;
			case BattleCommand.Tools:
				// For tools, optIndex carries the item number and is narrowed to short.
				short itemNo = (short)optIndex;
				string itemName = MsgUtility.GetNameStringForItem( itemNo );

				_actionNameLabel.text = itemName;
				_actionIconSprite.spriteName = ItemUtility.GetIconNameByItemNo( itemNo );
				break;
			default:
				Debug.AssertMsg( false, "invalid BattleCommand: {0}", cmd );
				break;
		}
	}

	protected void ClearActionDisp()
	{
		_actionNameLabel.text = string.Empty;
		_actionIconSprite.spriteName = "_air";
	}

	/// <summary>
	/// Colours each valid slot's HP, MP and name labels by current/max HP, e.g. 30 of 120 HP gives
	/// a rate of 0.25 for GetFontColorByHpRate.
	/// </summary>
	protected void ResetHp()
	{
		CUserData userData = dq_main.SaveData.UserData;
		PrefabChildTag childTag = PrefabChildTag[CharSelChildIndex];
		
		for( int i = 0; i < _playerInfo.Length; i++ ) {
			if( !_playerInfo[i].valid ) {
				continue;
			}
			
			UILabel mp = childTag.textList[LabelPoint1Index + i];
			UILabel hp = childTag.textList[LabelHp1Index + i];
			UILabel name = childTag.textList[LabelName1Index + i];
			int unitId = GUIUtility.GetUnitIDByOrder( _playerInfo[i].order );

			if( unitId >= 0 ) {
				int currentHp = userData.GetHp( unitId, GETUSER_PARAM.GETUSER_PARAM_NOW );
				int maxHp = userData.GetHpMax( unitId );
				float hpRate = (float)currentHp / (float)maxHp;
				Color decideColor = NGUIGlobalSetting.GetFontColorByHpRate( hpRate );
				
				if( colorChanger != null ) {
					// When outside code turned tinting on, the base colour is first adjusted by
					// the shared rate.
					if( isColorChangeFromOuter ) {
						decideColor = colorChanger.CalChangeBrightnessColor( decideColor, colorChangeRate );
					}

					// During a flagged redraw the changer's registered colours for these labels
					// are rewritten too; this relies on Update clearing isParamUpdate only after
					// ResetDisplay.
					if( isParamUpdate ) {
						colorChanger.RewriteRegisteredWidgetColor( mp, decideColor );
						colorChanger.RewriteRegisteredWidgetColor( hp, decideColor );
						colorChanger.RewriteRegisteredWidgetColor( name, decideColor );
					}
				}
				
				mp.color = decideColor;
				hp.color = decideColor;
				name.color = decideColor;
			}
		}
	}

	/// <summary>
	/// Clears the panel's touched button, enables orders 0–3 (orders without a slot return early)
	/// and recolours HP.
	/// </summary>
	protected void ResetDisplay()
	{
		_areaItemPanel.ResetNowTouchButtonFromOutside( true );

		for( int i = 0; i < 4; i++ ) {
			xSetCharSelWindowIconEnabled( i, true );
		}
		
		ResetHp();
	}

	/// <summary>
	/// Maps a party order to a slot index by comparing slot object names with the face name for
	/// that order's unit ID; returns -1 if the order has no unit or no slot matches.
	/// </summary>
	private int GetCharSelWindowIconNo( int order )
	{
		int unitId = GUIUtility.GetUnitIDByOrder( order );
		if( unitId < 0 ) {
			return -1;
		}
		
		PrefabChildTag prefabChild = PrefabChildTag[CharSelChildIndex];
		for( int i = 0; i < prefabChild.otherGameObjectList.Length; i++ ) {
			if( prefabChild.otherGameObjectList[i].name == BTN_FACE_NAME[unitId] ) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns -1 for slots at or beyond the party size, otherwise the order stored for that slot
	/// in xInit.
	/// </summary>
	private int GetOrderFromCharSelWindowIconNo( int iconNo )
	{
		int playerNum = GUIUtility.GetCurrentPartyPlayerNum();
		Debug.AssertMsg( iconNo >= 0, "invalid iconNo: {0}", iconNo );
		if( iconNo >= playerNum ) {
			return -1;
		}
		return _playerInfo[iconNo].order;
	}

	/// <summary>
	/// Reverse of GetCharSelWindowIconNo: reads the tapped item's object name, finds its unit ID in
	/// BTN_FACE_NAME and converts it to a party order, or -1 if no name matches.
	/// </summary>
	private int GetTargetOrder()
	{
		int index = _charSelecterAreaItem.index;
		string name = _charSelecterAreaItem.areaItemPanel.listItems[index].gameObject.name;
		for( int i = 0; i < BTN_FACE_NAME.Length; i++ ) {
			if( name == BTN_FACE_NAME[i] ) {
				return GUIUtility.GetOrderByUnitID( i );
			}
		}
		return -1;
	}

	public void ActiveItemCharcter()
	{
	}
	
	/// <summary>
	/// The target is written into Result before the decide delegate runs so the delegate can read
	/// it; an unknown name stores -1.
	/// </summary>
	public void TwiceTapCharcter()
	{
		UIDebug.Log("TwiceTapCharcter");
        Result.TargetGroupId = GROUP_ID.HEROES;
		Result.TargetGroupListId = (short)GetTargetOrder();
		
		if( _decideMethod != null ) {
			_decideMethod();
		}
	}

	/// <summary>
	/// The owner must call this repeatedly; it performs a requested redraw at most once per call
	/// and clears the flag last so ResetHp still sees it.
	/// </summary>
	public void Update()
	{
		if( isParamUpdate ) {
			ChangeDisplayPattern();
			ResetDisplay();
			isParamUpdate = false;
		}
	}

	virtual protected MonoBehaviour GetCurrentMonoBehaviour()
	{
		return currentMonoBehaviour;
	}

	public UILabel GetDescriptionLabel()
	{
		PrefabChildTag prefabChild = PrefabChildTag[Desc02ChildIndex];
		return prefabChild.textList[Desc02ChildLabelTextIndex];
	}

	/// <summary>
	/// When switched off the rate is forced to 0, but the changer is still stored and ResetHp keeps
	/// using it for flagged rewrites.
	/// </summary>
	public static void SetColorFromOutside( bool sw, float rate, ColorChanger changer )
	{
		isColorChangeFromOuter = sw;

		if( isColorChangeFromOuter ) {
			colorChangeRate = rate;
		}else {
			colorChangeRate = 0.0f;
		}

		colorChanger = changer;
	}

	public static void UnsetColorFromOutside()
	{
		colorChanger = null;
	}
	
	/// <summary>
	/// Per icon slot: valid and order come from xInit, with order -1 for unused slots.
	/// </summary>
	private struct OnePlayerInfo {
		public bool valid;
		public int order;
		public ColorChanger colorChanger;
		public BoxCollider collider;
		public UILabel nameLabel;
	}


	public class PartySelectIndexData
	{
		public int CharSelChildIndex;
		public int CharPictAreaItemIndex;
		public int CharSelChildSpriteItemIconIndex;
		public int CharSelChildLabelActionNameIndex;
		public int PartySelectTweenPosIndex;
		public int LabelPoint1Index;
		public int LabelHp1Index;
		public int LabelName1Index;
		public int Desc02ChildIndex;
		public int Desc02ChildLabelTextIndex;
	}

	/// <summary>
	/// Receives the description label when the panel moves forward.
	/// </summary>
	public delegate void DescriptionDelegate( UILabel label );
}
