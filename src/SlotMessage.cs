using UnityEngine;

public class SlotMessage : MonoBehaviour
{
	// --------------------------------------------------------
	// Public members.
	// --------------------------------------------------------
	
	public UISprite	_frameSprite;
	public UISprite	_centerBarSprite;

	public UILabel	_upperLabel;
	public UILabel	_lowerLabel;
	public UILabel	_bigLabel;
	public UILabel	_coinLabel;
	public UILabel	_betLabel;

	// --------------------------------------------------------
	// Private members.
	// --------------------------------------------------------

	private LabelMsgDictionary _labelMsgDic;

	// --------------------------------------------------------
	// Public Methods
	// --------------------------------------------------------
	// --------------------------------------------------------
	// Private Methods
	// --------------------------------------------------------	

	// --------------------------------------------------------
	// MonoBehaviour Methods
	// --------------------------------------------------------	

	// Use this for initialization
	void Start()
	{
		_labelMsgDic = new LabelMsgDictionary();
		_labelMsgDic.AddLabel( _upperLabel );
		_labelMsgDic.AddLabel( _lowerLabel );
		_labelMsgDic.AddLabel( _bigLabel );
		_labelMsgDic.AddLabel( _coinLabel );
		_labelMsgDic.AddLabel( _betLabel );
	}
	
	// Message of bets and starts. 
	public void SetBetAndStartMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetText( _lowerLabel, 63710 );
	}

	// Bet message. 
	public void SetBetMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_lowerLabel.text = string.Empty;
	}
	
	// Message that is insufficient resources. 
	public void SetNotHaveEnoughCoinMessage()
	{
		this.SetCenterBarDisp(false);
		
		_labelMsgDic.SetText( _bigLabel, 63713 );

		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}

	// Message that wins. 
	public void SetCongratulationsMessage(int prize)
	{
		SetCenterBarDisp(false);
		
		_labelMsgDic.SetUseReplaceTag( _bigLabel, true );
		_labelMsgDic.GetMessage( _bigLabel ).SetValue( 0, prize, 0 );
		_labelMsgDic.SetText( _bigLabel, 63711 );

		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}
	
	// Messages in the loss. 
	public void SetLostMessage(int coin, int bet)
	{
		this.SetCenterBarDisp(true);
		this.SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetText( _lowerLabel, 63712 );
	}
	
	private void SetCenterBarDisp(bool disp)
	{
		// Message disp / hidden (seems to be a better FIG is the production). 
		this._centerBarSprite.enabled = disp; 
		
		// Message of the prize is the rod's information.
		if (disp) {
			_bigLabel.text = string.Empty;
		}
	}

	// Bet of message you and coins you have.
	private void SetCoinAndBetMessage(int coin, int bet)
	{
		_labelMsgDic.SetUseReplaceTag( _coinLabel, true );
		_labelMsgDic.GetMessage( _coinLabel ).SetValue( 0, coin, 0 );
		_labelMsgDic.SetUseReplaceTag( _betLabel, true );
		_labelMsgDic.GetMessage( _betLabel ).SetValue( 1, bet, 0 );
		
		_labelMsgDic.SetText( _upperLabel, 63700 );
		_labelMsgDic.SetText( _coinLabel, 63701 );
		_labelMsgDic.SetText( _betLabel, 63702 );
	}
}
