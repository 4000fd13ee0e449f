/*
 * Sets the look and the clickability of the slot machine's up, down and start buttons, fills its
 * text labels, and picks the coin artwork for the current language. A button's tint (white or
 * gray) and its collider are set by separate methods, so callers choose whether a button only
 * looks disabled or also stops taking clicks. SetButtonsEnabledFromBetValue reads
 * SlotController.Instance, so it needs that instance to exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotUI : MonoBehaviour
{
	// --------------------------------------------------------
	// Public members.
	// --------------------------------------------------------

	public PrefabTag	_prefabTag;

	public GameObject	_upBtn;
	public GameObject	_downBtn;
	public GameObject	_startBtn;

	// --------------------------------------------------------
	// Private members.
	// --------------------------------------------------------

	private enum eListIndex
	{
		Child_SlotCoin	= 0,

		Text_Label01	= 0,
		Text_Label02	= 1,
		Text_LabelPoint01	= 2,
		Text_LabelPoint02	= 3,
		Text_None		= 4,
		Text_Start		= 5,
		Text_Down		= 6,
		Text_Up			= 7,
		Text_None2		= 8,
		Text_Bet		= 9,
		Text_Label03		= 10,
	}
	private enum eChildListIndex
	{
		Sprite_SlotCoin = 0,
	}
	
	LabelMsgDictionary _labelMsgDic = new LabelMsgDictionary();

	// --------------------------------------------------------
	// Public Methods
	// --------------------------------------------------------

	// --------------------------------------------------------
	// Private Methods
	// --------------------------------------------------------

	// --------------------------------------------------------
	// MonoBehaviour Methods
	// --------------------------------------------------------

	void Awake() {}

	// Use this for initialization
	void Start()
	{
		PrepareLabelMsg();

	}

	void PrepareLabelMsg()
	{
		// Null slots in the prefab's text list are skipped, so only real labels are registered
		// before SetTextAuto fills them.
		foreach( UILabel label in _prefabTag.textList )
		{
			if( label != null ) {
				_labelMsgDic.AddLabel( label );
			}
		}
		
		_labelMsgDic.SetTextAuto();
	}
	
	public void EnableButtons()
	{
		foreach( GameObject btn in EachButtons() ) {
			SetEnableButton( btn, true );
		}
	}
	
	public void DisableButtons()
	{
		foreach( GameObject btn in EachButtons() ) {
			SetEnableButton( btn, false );
		}
	}
	
	public void SetButtonsColliderEnabled( bool enable )
	{
		foreach( GameObject btn in EachButtons() ) {
			SetEnableButtonCollider( btn, enable );
		}
	}

	// Set each Enable status of bet button from the remaining number of people's bet amount.
	public void SetButtonsEnabledFromBetValue( int bet )
	{
		// Start and down share one state: with nothing bet there is nothing to spin or withdraw.
		if( bet == 0 )
		{
			SetEnableButton( _startBtn, false );
			SetEnableButtonCollider( _startBtn, false );
			SetEnableButton( _downBtn, false );
			SetEnableButtonCollider( _downBtn, false );
		}
		else
		{
			SetEnableButton( _startBtn, true );
			SetEnableButtonCollider( _startBtn, true );
			SetEnableButton( _downBtn, true );
			SetEnableButtonCollider( _downBtn, true );
		}
		
		// Up is active only if one more bet of the current ratio can be paid and the bet is below
		// five lines' worth. With ratio 10 and 30 coins, a bet of 40 leaves it active, while a bet
		// of 50 (5 × 10) turns it off.
		if (SlotController.Instance.bet_ratio <= CasinoCommon.Coin && 
			bet < SlotController.MAX_BET_NUM * SlotController.Instance.bet_ratio) {
			
			SetEnableButton(_upBtn, true);
			SetEnableButtonCollider(_upBtn, true);
		}
		else
		{
			SetEnableButton(_upBtn, false);
			SetEnableButtonCollider(_upBtn, false);
		}
	}

	// Set Enable status of the bet button.
	private void SetEnableButton( GameObject btn, bool enable )
	{
		Color color;
		if (enable) {
			color = Color.white;
		}
		else {
			color = Color.gray;
		}
		
		// Only the first sliced sprite found is tinted, but every label under the button is.
		btn.transform.GetComponentInChildren<UISlicedSprite>().color = color;
		
		Component[] labels = btn.GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels) {
			label.color = color;
		}
	}
	
	// Set the Enable (collider) of the bet button.
	private void SetEnableButtonCollider( GameObject btn, bool enable )
	{
		// The collider alone decides whether the button gets clicks, whatever its tint.
		btn.collider.enabled = enable;
	}

	/// <summary>
	/// Yields the buttons in a fixed order: up, down, start.
	/// </summary>
	private IEnumerable<GameObject> EachButtons()
	{
		yield return _upBtn;
		yield return _downBtn;
		yield return _startBtn;
	}

	public void SetSprite() 
	{
		PrefabTag pTag = GetComponentInChildren<PrefabTag>();
		if ( pTag == null ) {
			UIDebug.Log("SlotUI:NotFoundPrefabTag");
			return;
		}

		// 'coin'の絵を言語毎に差し替え.
		UISprite sp = pTag.prefabChildList[(int)eChildListIndex.Sprite_SlotCoin].spriteList[0];
		// Any language not listed keeps the sprite name the prefab already has.
		switch (lang_func.GetLanguageCode()) {
			case eDQ_LANG_CODE.LANG_START:
			case eDQ_LANG_CODE.LANG_NIPPON:
				sp.spriteName = "_slot_COIN";
				break;
			case eDQ_LANG_CODE.LANG_USA:
				sp.spriteName = "_slot_TOKENS";
				break;
			case eDQ_LANG_CODE.LANG_FRA:
				sp.spriteName = "_slot_Jetons";
				break;
		}
	}
}
