using UnityEngine;

public class SlotController : MonoBehaviour, IControlPhysicalButton, IPhysicalBackButton
{
	public const int LINE_NUM = 5;
	public const int MAX_BET_NUM = 5;
	private readonly int[] odds = { 5, 10, 20, 50, 100, 200, 500, 1000 };

	// --------------------------------------------------------
	// Public members.
	// --------------------------------------------------------
	
	public Camera		_uiCamera;
	
	public SlotUI		_slotUI;
	public SlotMessage	_message;
	
	public CoinCounter		_coinCounter;
	public LightController	_lightController;
	
	public GameObject 		_closeBtn;
	
	// --------------------------------------------------------
	// Private members.
	// --------------------------------------------------------

	private enum State
	{
		PREPARE = 0,		/// prepare now.
		BEGIN,				/// preparation was completed.
		NOT_HAVE_ENOUGH_COIN, 	/// You don't have the lack of resources.
		BET,				/// Bet.
		START_GAME,			/// Slots start.
		DRUM_ROT,			/// Drum rotation.
		DRUM_STOP,			/// Drum stop.
		SLOT_ACCOUNT,		/// Slot calculation.
		AFTER_EFF,			/// Post-production.
		SLOT_END,			/// Slots End.
		COIN_MAXOVER,		/// Maximum amount of money you already have.
		ONE_MORE,			/// I have one more try.
		FADEOUT,			/// Casino to Map.
		NO_COIN,			/// Do not have the coin. 
		CLOSE,				/// I closed is. 
	};
	private SlotController.State slot_step; /// Slot process.
	private int frame; /// Processing frame.
	private int stop_count; /// Stopped count of the drum.

	private int[] bet_coin = new int[MAX_BET_NUM];	/// Bet amount.
	private float _showMessageTime;

	// --------------------------------------------------------
	// Public Methods
	// --------------------------------------------------------

	// Slot machine of the drums game object of the parent. 
	private GameObject[] _drums = new GameObject[3];
	private DrumController[] _drumControllers = new DrumController[3];
	private int[,] line_offsets = new int[5, 3] { { 0, 0, 0 }, { 1, 1, 1 }, { -1, -1, -1 }, { 1, 0, -1 }, { -1, 0, 1 } };

	public int machine_type;
	
	public static SlotController Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}
	private static SlotController _instance;
	
	/// <summary>
	/// The bet_ratio. 
	/// 20:100
	/// 21:10
	/// 30:100
	/// 31:10
	/// </summary>
	public int bet_ratio {
		get { return _bet_ratio; }
		private set { _bet_ratio = value; }
	}
	private int _bet_ratio = 1;
	
	private bool bWin;
	private int paycoin;
	private GameObject slotMesh;
	
	// --------------------------------------------------------
	// Private Methods
	// --------------------------------------------------------
	
	// Get the processing state. 
	private SlotController.State GetState()
	{
		return this.slot_step;
	}

	// Set the processing state. 
	private void SetState(SlotController.State _State)
	{
		this.slot_step = _State;
		this.frame = 0;
	}
	
	// Change in the physics amount of coins. 
	private void ModifyCoins(int _DeltaCoins)
	{
		CasinoCommon.Coin += _DeltaCoins;
	}

	// Rod bets amount. 
	private int GetBetCoin()
	{
		int ret = 0;
		foreach (int i in bet_coin) {
			ret += i;
		}
		return ret;
	}

	// Starting of the slot machine. 
	private void StartPlaying()
	{
		if (GetBetNum() <= 0) {
			return;
		}
		
		this.stop_count = 0;
		
		SlotSeCall.Play(SlotSeCall.SlotSeId.SLOT_START);
		
		this.SetState(State.START_GAME);
	}

	// Request the stop of the drum.
	public void DrumStopRequest(int drumId, float delay)
	{
		_drumControllers[drumId].SetStartSlowdownTime(Time.realtimeSinceStartup + delay);
	}
	
	// Completion notification of the stop of the drum. 
	public void DrumFinishedMoving(int drumId)
	{
		this.stop_count = drumId + 1;
		
		// To aggregate and Finished, If you have stopped All drum. 
		if (drumId == 2) {
			this.SetState(State.DRUM_STOP);
		}
	}

	public bool IsDrumFinished(int drumId)
	{
		return this.stop_count > drumId;
	}
	
	public float GetDrumSpeed(int drumId)
	{
		return _drumControllers[drumId].speed;
	}

	// Machine to finish the casino. 
	private void CloseSlot()
	{
		_slotUI.SetButtonsColliderEnabled(false);
		
		UICamera.PopInterface(this);
		
		casino.Close = true;
	}

	// Clear the bet. 
	private void ClearBet()
	{
		for (int i = 0; i < this.bet_coin.Length; ++i) {
			this.bet_coin[i] = 0;
		}
	}

	// Determine the lack of bet resources. 
	private void CheckBetCoinEnough()
	{
		int num_bet = GetBetNum();
		int num_available = 0;
		int coins = CasinoCommon.Coin;
		for (int i = 0; i < num_bet; ++i) {
			coins -= this.bet_coin[i];
			if (coins < 0) {
				break;
			}
			++num_available;
		}

		ClearBet();
		for (int i = 0; i < num_available; ++i) {
			BetOne(i, true);
		}
	}

	// Get the bet possible for the remaining credits. 
	private int GetBetNum()
	{
		int num = 0;
		for (int i = 0; i < this.bet_coin.Length; ++i) {
			if (this.bet_coin[i] > 0) {
				++num;
			}
		}
		return num;
	}

	// Bet a one. 
	private void BetOne(int line, bool immediate = false)
	{
		this.bet_coin[line] = this.bet_ratio;
		ModifyCoins(-this.bet_ratio);
		_coinCounter.AddCasinoBetCoin(this.bet_ratio, immediate ? 0 : 8, 0);
		_lightController.SetNumberLight(line, true);
		_message.SetBetAndStartMessage(CasinoCommon.Coin, GetBetCoin());
		_slotUI.SetButtonsEnabledFromBetValue(GetBetCoin());
	}

	// I cancel bet a one. 
	private void CancelBetOne(int line, bool immediate = false)
	{
		this.bet_coin[line] = 0;
		ModifyCoins(this.bet_ratio);
		_coinCounter.AddCasinoBetCoin(-this.bet_ratio, immediate ? 0 : 8, 0);
		_lightController.SetNumberLight(line, false);
		_message.SetBetAndStartMessage(CasinoCommon.Coin, GetBetCoin());
		_slotUI.SetButtonsEnabledFromBetValue(GetBetCoin());
	}

	// Plus bet. 
	private void BetPlusOne()
	{
		if (this.slot_step != State.BET) {
			return;
		}
		// Search can bet. 
		for (int i = 0; i < this.bet_coin.Length; ++i) {
			if (this.bet_coin[i] <= 0) {
				if (CasinoCommon.Coin < this.bet_ratio) {
					return;	// lack of resources. 
				}

				BetOne(i);

				// SE
				SlotSeCall.Play(SlotSeCall.SlotSeId.SLOT_BET);

				// I ended because it was possible to bet. 
				return;
			}
		}
	}
	
	// Minus bet. 
	private void BetMinusOne()
	{
		if (this.slot_step != State.BET) {
			return;
		}
		
		// Beamed. 
		for (int i = this.bet_coin.Length - 1; i >= 0; --i) {
			if (this.bet_coin[i] > 0) {

				CancelBetOne(i);
				
				// SE
				SlotSeCall.Play(SlotSeCall.SlotSeId.SLOT_BET);
				
				return;	// Because I aggregation.
			}
		}
	}
	
	// Search win outcome. 
	private int FindWinnersBet(ref int _Fanfare)
	{
		int[] tiles = new int[3];
		int prize = 0;
		int max_multi = 0;
		int num_lines = GetBetNum();
		for (int line = 0; line < num_lines; ++line) {
			for (int drum = 0; drum < this._drums.Length; drum++) {
				tiles[drum] = this._drumControllers[drum].GetTile(line_offsets[line, drum]);
			}

			if (tiles[0] == tiles[1] && tiles[1] == tiles[2]) {
				int multiplier = this.odds[tiles[0]];
				if (multiplier > max_multi) {
					max_multi = multiplier;
				}
				prize += this.bet_coin[line] * this.odds[tiles[0]];
				_lightController.SetFruitLightFlash(tiles[0], true);
				_lightController.SetNumberLightFlash(line, true);
			}
			else if (tiles[0] == 1 && tiles[0] == tiles[1]) {
				prize += this.bet_coin[line] * this.odds[0];
				_lightController.SetFruitLightFlash(0, true);
				_lightController.SetNumberLightFlash(line, true);
			}
		}
		
		// fanfare ID determined by max_multi.
		if (max_multi < 50) {
			_Fanfare = 3;
		}
		else if (max_multi < 500) {
			_Fanfare = 2;
		}
		else {
			_Fanfare = 1;
		}

		return prize;
	}
	
	private void Setup()
	{
		SetupCamera();
		SetupSound();
		
		// Replace the slot sprite.
		_slotUI.SetSprite();

		//! Always collider is to set the Enable if you set up after.
		_slotUI.SetButtonsColliderEnabled(true);

		// Pass the right side number because back button should be processed at one place. 
		UICamera.PushInterface(this);
	}

	private void SetupCamera()
	{
		App.cameraManager.SetViewportUIForBlackBelt(_uiCamera);
	}

	private void SetupSound()
	{
		SlotSeCall.Init();
		CasinoCommon.InitMe();
	}
	
	// Process the slot machine. 
	private void CasinoSlotControl()
	{
		CasinoCommon.Update();
		
		switch (this.slot_step) {

		case State.PREPARE:
			if (CasinoNGUI.Instance != null && 
				CasinoNGUI.Instance.IsSetupEnd() && 
			    this._lightController.IsStartEnd()) {

				this.Setup();

				this.SetState(State.BEGIN);
			}
			break;

		case State.BEGIN:
			_lightController.TurnOffLights();
			this._closeBtn.SetActive( true );

			bWin = false;
			
			// Check start. 
			bool haveEnoughCoinToStart = CasinoCommon.Coin >= this.bet_ratio;
			
			CheckBetCoinEnough();
			
			if (haveEnoughCoinToStart) {

				_message.SetBetAndStartMessage(CasinoCommon.Coin, this.GetBetCoin());

				this.SetState(State.BET);
			}
			else {

				_message.SetNotHaveEnoughCoinMessage();

				this.SetState(State.NOT_HAVE_ENOUGH_COIN);
			}
			break;

		case State.NOT_HAVE_ENOUGH_COIN:
			if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
			{
				this.CloseSlot();
				this.SetState(State.CLOSE);
			}
			break;

		case State.BET:
			break;

		case State.START_GAME:
			this._closeBtn.SetActive( false );
			
			// Disable all of the interface buttons. 
			this._slotUI.SetButtonsColliderEnabled(false);
			this._slotUI.DisableButtons();
			
			_message.SetBetMessage(CasinoCommon.Coin, this.GetBetCoin());
			
			// Start to rotate slot machine. 
			for (int drum = 0; drum < this._drums.Length; drum++) {

				this._drumControllers[drum].StartSpinning();
			}
			
			this.SetState(State.DRUM_ROT);
			break;

		case State.DRUM_ROT:
			if (_drumControllers[0].stop_request_flg == false)	// It hasn't stopped the first drum.
			{
				if (frame % 5 == 0) {
					SlotSeCall.Play( SlotSeCall.SlotSeId.SLOT_ROLL );
				}
			}
			else
			{
				if (_drumControllers[2].speed <= 0.02f)	// Hit all the drums SE.
				{
					if (frame % 17 == 0) {
						SlotSeCall.Play( SlotSeCall.SlotSeId.SLOT_ROLL );
					}
				}
				else
				{
					if (_drumControllers[stop_count].speed <= 0.02f)	// Stopped a drum SE.
					{
						if (frame % 7 == 0) {
							SlotSeCall.Play( SlotSeCall.SlotSeId.SLOT_ROLL );
						}
						if (frame % 17 == 0) {
							SlotSeCall.Play( SlotSeCall.SlotSeId.SLOT_ROLL );
						}
					}
					else // The speed drum SE.
					{
						if (frame % 7 == 0) {
							SlotSeCall.Play( SlotSeCall.SlotSeId.SLOT_ROLL );
						}
					}
				}
			}
			break;

		case State.DRUM_STOP:	// Finishing of rotation.
			SlotSeCall.Play(SlotSeCall.SlotSeId.SLOT_COUNT_STOP);
			_lightController.TurnOffLights();
			this.SetState(State.SLOT_ACCOUNT);
			break;

		case State.SLOT_ACCOUNT:
			int fanFareId = 0;
			// Search for the payoff is. 
			int prize = FindWinnersBet(ref fanFareId);
			
			if (prize > 0)
			{
				paycoin = prize;
				_coinCounter.AddCasinoBetCoin(prize - _coinCounter.slot_bet_coin, 15, 1);
				
				_message.SetCongratulationsMessage(prize);
				
				var fanfare = CasinoMeCall.CasinoFanfareId.DUMMY;
				switch (fanFareId) {
				case 0:
					break;
				case 1:
					fanfare = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_BIG;
					break;
				case 2:
					fanfare = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_MID;
					break;
				case 3:
					fanfare = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_SML;
					break;
				}
				if (fanfare != CasinoMeCall.CasinoFanfareId.DUMMY)
				{
					CasinoCommon.PlayMe(fanfare);
				}
				bWin = true;
			}
			else
			{
				paycoin = 0;
				_coinCounter.AddCasinoBetCoin(-_coinCounter.slot_bet_coin, 5, 0); // Lost
				
				_message.SetLostMessage(CasinoCommon.Coin, this.GetBetCoin());
				_showMessageTime = Time.realtimeSinceStartup;
				
				bWin = false;
			}

			this.SetState(State.AFTER_EFF);
			break;

		case State.AFTER_EFF:
			bool isFinished = false;
			if (bWin) {
				// You, you win further process. 
				if (CasinoCommon.IsMePlayEnd()) {
					// Judgment of the end of playback
					isFinished = true;
					_coinCounter.AddCasinoBetCoin(-_coinCounter.slot_bet_coin, 5, 0);
				}
			}
			else {
				// When you lose further processing. 
				if (_showMessageTime + 2f <= Time.realtimeSinceStartup) {
					// Determine the end of washing
					isFinished = true;
				}
			}

			if (isFinished)
			{
				// Payment of the prize money. 
				CasinoCommon.Coin += paycoin;
				CasinoCommon.SetCoinNumToSaveData();
				
				// Determine whether you are able to play on the maximum amount of money is that you already have. 
				if (CasinoCommon.HasCoinFull())
				{
					this.SetState(State.COIN_MAXOVER);
				}
				else
				{
					this.SetState(State.ONE_MORE);
				}
			}
			break;

		case State.COIN_MAXOVER:
			// Options to quit asking. 
			string caption = MessageManager.GetCommonMsgBody( 63714, true );
			if (MessageWindowUtility.MessageBox(caption, true, MessageWindow.Style.MessageWithSelect2, 
				MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true)) {

				switch (MessageWindowUtility.GetMessageBoxResult()) {
				case MessageWindowUtility.InputResult.Yes:
					this.SetState(State.ONE_MORE);
					break;
				case MessageWindowUtility.InputResult.No:
					this.CloseSlot();
					this.SetState(State.CLOSE);
					break;
				default:
					Debug.Assert(false);
					break;
				}
			}
			break;

		case State.ONE_MORE:
			// Next I'll ask if you want to play. 
			SetState(State.SLOT_END);
			break;

		case State.SLOT_END:
			if (!_coinCounter.IsAllStop())
				break;

			SetState(State.BEGIN);
			break;

		case State.FADEOUT:
			// Casino to map fade out wait. 
			dqCScene tScene = mloop.GetMainScene();
			if (tScene.FadeCheck()) {
				casino.ExitCasinoGame();
			}
			break;
			
		case State.CLOSE:
			break;

		}
		++(this.frame);
	}

	// --------------------------------------------------------
	// MonoBehaviour Methods
	// --------------------------------------------------------
	
	void Awake()
	{
		SlotController.Instance = this;
		this.machine_type = casino.cinfo.m_slot_type;
		CasinoCommon.Coin = CasinoCommon.GetInitCoinNum();
	}

	// Use this for initialization
	void Start()
	{
		this._drums[0] = GameObject.Find("Drum1");
		this._drums[1] = GameObject.Find("Drum2");
		this._drums[2] = GameObject.Find("Drum3");
		this.slotMesh = GameObject.Find("SlotMesh");
		
		Debug.Assert(this._drums[0] != null);
		Debug.Assert(this._drums[1] != null);
		Debug.Assert(this._drums[2] != null);
		Debug.Assert(this.slotMesh != null);
		
		for (int drum = 0; drum < this._drums.Length; drum++) {
			this._drumControllers[drum] = this._drums[drum].GetComponent<DrumController>();
			this._drumControllers[drum].CreateDrum(drum, machine_type);
		}
		int slot_bet_ratio_type = 0;
		switch (machine_type) {
		case 0: // 20:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 1: // 20:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 2: // 30:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 3: // 30:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 4: // 40:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 5: // 40:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 6: // 50:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 7: // 50:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 8: // 60:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 9: // 60:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 10: // 70:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		case 11: // 70:10
			slot_bet_ratio_type = 1;
			bet_ratio = 1;
			break;
		case 12: // 100:10000
			slot_bet_ratio_type = 4;
			bet_ratio = 100;
			break;
		case 13: // 20:1000
			slot_bet_ratio_type = 2;
			bet_ratio = 10;
			break;
		case 14: // 30:1000
			slot_bet_ratio_type = 3;
			bet_ratio = 10;
			break;
		case 15: // 20:1000
			slot_bet_ratio_type = 2;
			bet_ratio = 10;
			break;
		default: // 20:100
			slot_bet_ratio_type = 0;
			bet_ratio = 1;
			break;
		}
		slotMesh.GetComponent<SlotMesh>().SetPattern(slot_bet_ratio_type);
		this._slotUI.SetButtonsEnabledFromBetValue(0);
		this._slotUI.SetButtonsColliderEnabled(false);
	}

	// Update is called once per frame
	void Update()
	{
		//! HACK: routine is the slot preparation. 
		this.CasinoSlotControl();
	}

	void OnDestroy()
	{
		CasinoSeCall.Clear();
		
		SlotController.Instance = null;
	}

	public void OnClickPhysicalBackButton()
	{
		if ( _closeBtn.activeInHierarchy ) {
			CloseSlot();
		}
	}

	public bool CanOpenQuitDialog()
	{
		if ( _closeBtn.activeInHierarchy ) {
			return false;
		}
		
		return true;
	}

}
