/*
 * Runs a casino bingo mini-game as a per-frame state machine in Update, from bet taking through
 * ten ball draws to payout or loss, then back to betting. The bet buttons and the Start button act
 * only in TAKINGBETS, and Start hands control to the automatic draw sequence. Each draw waits on
 * the slime animation and the bingo UI, and coins are settled on win or loss. After every state
 * step, Update also animates the lights, the idle balls, the hat billboards and the ball
 * transforms. The ball slots, the ballsTaken number pool and lottery_cnt are shared by the draw
 * states and the animation helpers.
 */
using System;
using UnityEngine;

public class BingoMachine : MonoBehaviour, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// Declaration order matters: JiggleBalls compares states with TAKINGBETS using greater-than
	/// and less-or-equal, so states declared after TAKINGBETS count as "playing". WAITATTOP is
	/// declared before GOINGDOWN but is visited after it.
	/// </summary>
	private enum State
	{
		PREPARE,
		BEGIN,
		NOT_HAVE_ENOUGH_COIN,
		TAKINGBETS,
		STARTPLAYING,
		STARTPAUSE,
		STARTFETCH,
		WAITATTOP,
		GOINGDOWN,
		WAITATBOTTOM,
		GOINGUP,
		DUNKLEFT,
		DUNKRIGHT,
		FALLBALL,
		FALLBALL2,
		WONBINGO,
		LOSTBINGO,
		COIN_MAXOVER,
		CLOSE
	}

	/// <summary>
	/// One ball slot. pos is in unscaled units and becomes localPosition times 14. rot is in
	/// radians, converted to degrees in UpdateBallTransforms. angle and dist drive the circling of
	/// the idle balls, and speed is the fall speed in FALLBALL2.
	/// </summary>
	private struct CBallDrawInfo
	{
		/// <summary>
		/// Ball number, 1-based; ballsTaken and ballPrefabs are indexed with number - 1.
		/// </summary>
		public int number;

		public int col_index;

		public GameObject game_object;

		public Vector3 pos;

		public Vector3 rot;

		public float angle;

		public float speed;

		public float dist;
	}

	public GameObject hat_light_prefab;

	public GameObject[] ballPrefabs = new GameObject[23];

	private const int MAX_BALL_NUM = 16;

	public GameObject[] hat_lights = new GameObject[9];

	/// <summary>
	/// Indexed by billboard index modulo its length, so with 9 billboards each color repeats on
	/// every third billboard.
	/// </summary>
	private readonly Color[] HAT_LIGHT_COLOR = new Color[]
	{
		new Color(1f, 0f, 0f, 1f),
		new Color(0f, 1f, 0f, 1f),
		new Color(1f, 0f, 0.78431374f, 1f)
	};

	public Camera _orthoCamera;

	public Camera _persCamera;

	public Camera _messageWindowCamera;

	public GameObject _closeBtn;

	public BingoUI _bingoUI;

	public BingoMessage _message;

	public BingoSlime _slime;

	/// <summary>
	/// Change only through SetState so _startNowStateTime stays in step with the current state.
	/// </summary>
	private BingoMachine.State state;

	private int _bingo_type;

	private float _showMessageTime;

	/// <summary>
	/// Real time at the last SetState; the timed states STARTPAUSE, DUNKLEFT and DUNKRIGHT measure
	/// their delays from it.
	/// </summary>
	private float _startNowStateTime;

	/// <summary>
	/// Highest reach count announced this round; a reach message plays only when GetReachNum rises
	/// above it.
	/// </summary>
	private int current_reach;

	/// <summary>
	/// Set once a bingo is paid in WAITATTOP; FALLBALL, STARTFETCH and FALLBALL2 read it to stop
	/// drawing and pick the win path.
	/// </summary>
	private bool bingo_flg;

	private int _bet;

	public const int BET_SIZE = 5;

	/// <summary>
	/// Slots 0 to 9 hold the ten balls drawn per round, indexed by lottery_cnt; slots 10 to 15 are
	/// idle balls animated by JiggleBalls.
	/// </summary>
	private BingoMachine.CBallDrawInfo[] _ballDrawInfo = new BingoMachine.CBallDrawInfo[16];

	/// <summary>
	/// Pool of 24 numbers with 16 slots; CreateBall frees a slot's old number before drawing, so a
	/// free number always exists.
	/// </summary>
	private bool[] ballsTaken = new bool[24];

	private GameObject[] hat_billboards = new GameObject[9];

	private GameObject ball_null;

	private GameObject hat_null;

	private GameObject boardStart;

	private GameObject boardReach1;

	private GameObject boardReach2;

	private GameObject boardReach3;

	private GameObject boardBingo;

	private GameObject[] lights = new GameObject[3];

	private GameObject lightrays1;

	private GameObject lightrays2;

	private float _updateHatTiming;

	private int _hatLightOnIndex;

	private int _messageWindowInitialLayer;

	/// <summary>
	/// Matches the literal 5 used in BEGIN as the least coin count that allows a round.
	/// </summary>
	private const int PLAYABLE_COIN_MIN = 5;

	public static readonly string TEXTURE_PATH_USA_BINGO03 = "NGUI/Texture/Casino/bingo03_usa";

	public static readonly string TEXTURE_PATH_USA_BINGO12 = "NGUI/Texture/Casino/bingo12_usa";

	public static readonly string TEXTURE_PATH_FRE_BINGO03 = "NGUI/Texture/Casino/bingo03_fre";

	public static readonly string TEXTURE_PATH_FRE_BINGO12 = "NGUI/Texture/Casino/bingo12_fre";

	public static BingoMachine Instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Index of the current draw, 0 to 9. It is reset to -1 so that the first increment in
	/// STARTFETCH gives 0, and it also indexes the payout table.
	/// </summary>
	public int lottery_cnt
	{
		get;
		private set;
	}

	/// <summary>
	/// The setter refreshes button enablement only when the value changes.
	/// </summary>
	private int bet
	{
		get
		{
			return this._bet;
		}
		set
		{
			if (this._bet != value)
			{
				this._bet = value;
				this._bingoUI.SetButtonsEnabledFromBetValue(this._bet);
			}
		}
	}

	/// <summary>
	/// Bet ceiling by the bingo type read in Awake: type 0 gives 100 and type 1 gives 300; any
	/// other type asserts and gives 0.
	/// </summary>
	public int bet_max
	{
		get
		{
			int bingo_type = this._bingo_type;
			if (bingo_type == 0)
			{
				return 100;
			}
			if (bingo_type != 1)
			{
				Debug.AssertMsg(false, "invalid bingo_type: " + this._bingo_type);
				return 0;
			}
			return 300;
		}
	}

	private void SetState(BingoMachine.State _State)
	{
		this.state = _State;
		this._startNowStateTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Payout is bet × completed lines × the multiplier for the draw index on which the bingo came.
	/// For example, bet 10 with one line on lottery_cnt 5 pays 10 × 1 × 100 = 1000. Indexes 0 to 2
	/// pay 0.
	/// </summary>
	private int GetPayoutCoin(int bet_coin)
	{
		int[] array = new int[]
		{
			0,
			0,
			0,
			400,
			200,
			100,
			50,
			25,
			10,
			5
		};
		return bet_coin * this._bingoUI.GetBingoNum() * array[this.lottery_cnt];
	}

	/// <summary>
	/// The billboards turn to the camera every frame, but the light pattern only advances once the
	/// time set by UpdateHatLight has passed.
	/// </summary>
	private void UpdateHat()
	{
		this.UpdateHatBillboard();
		if (Time.realtimeSinceStartup < this._updateHatTiming)
		{
			return;
		}
		this.UpdateHatLight();
	}

	private void UpdateHatBillboard()
	{
		for (int i = 0; i < this.hat_billboards.Length; i++)
		{
			// Points each billboard along the camera's backward direction with the camera's up
			// vector, so it matches the camera orientation instead of turning toward the camera
			// position.
			this.hat_billboards[i].transform.LookAt(this.hat_billboards[i].transform.position + this._persCamera.transform.rotation * Vector3.back, this._persCamera.transform.rotation * Vector3.up);
		}
	}

	/// <summary>
	/// Lights only the billboards whose index modulo 3 equals _hatLightOnIndex, tinted with that
	/// slot's color. The index then counts down 2, 1, 0, 2, so the lit group steps around the hat.
	/// The next step is scheduled 1/9 second later.
	/// </summary>
	private void UpdateHatLight()
	{
		int num = this.HAT_LIGHT_COLOR.Length;
		for (int i = 0; i < this.hat_billboards.Length; i++)
		{
			bool flag = i % num == this._hatLightOnIndex;
			Color value = this.HAT_LIGHT_COLOR[i % num];
			if (flag)
			{
				this.hat_billboards[i].renderer.enabled = true;
				this.hat_billboards[i].renderer.material.SetColor("_TintColor", value);
			}
			else
			{
				this.hat_billboards[i].renderer.enabled = false;
			}
		}
		this._updateHatTiming = Time.realtimeSinceStartup + 1f / this.hat_billboards.Length;
		this._hatLightOnIndex--;
		if (this._hatLightOnIndex < 0)
		{
			this._hatLightOnIndex = num - 1;
		}
	}

	/// <summary>
	/// Raises the bet by 5 only while bets are taken, the coins cover the new bet and the cap is
	/// not reached. For example, with 12 coins and bet 5 the bet becomes 10, and the next press
	/// fails because 15 &gt; 12.
	/// </summary>
	private void PlusBetButton()
	{
		if (this.state == BingoMachine.State.TAKINGBETS && CasinoCommon.Coin >= this.bet + 5 && this.bet < this.bet_max)
		{
			// The shown coin count subtracts the bet, but coins are only changed when the round is
			// settled.
			this.bet += 5;
			this._message.SetBetAndStartMessage(CasinoCommon.Coin - this.bet, this.bet);
			this._bingoUI.SetButtonsEnabledFromBetValue(this.bet);
		}
	}

	/// <summary>
	/// Can lower the bet to 0; StartButton refuses to start a round at 0.
	/// </summary>
	private void MinusBetButton()
	{
		if (this.state == BingoMachine.State.TAKINGBETS && this.bet >= 5)
		{
			this.bet -= 5;
			this._message.SetBetAndStartMessage(CasinoCommon.Coin - this.bet, this.bet);
			this._bingoUI.SetButtonsEnabledFromBetValue(this.bet);
		}
	}

	/// <summary>
	/// Disables the buttons and hides the close button so the back button and quit dialog are
	/// blocked during play, then hands off to STARTPLAYING.
	/// </summary>
	private void StartButton()
	{
		if (this.state == BingoMachine.State.TAKINGBETS && this.bet > 0)
		{
			this._message.SetBetMessage(CasinoCommon.Coin - this.bet, this.bet);
			this._bingoUI.SetButtonsColliderEnabled(false);
			this._closeBtn.SetActive(false);
			this.SetState(BingoMachine.State.STARTPLAYING);
		}
	}

	/// <summary>
	/// Undoes Setup's interface push and layer change, then sets the casino close flag.
	/// </summary>
	private void CloseBingo()
	{
		this._bingoUI.SetButtonsColliderEnabled(false);
		UICamera.PopInterface(this);
		this.ResetMessageWindowLayer();
		casino.Close = true;
	}

	/// <summary>
	/// Fills a slot with a new random ball. An existing ball is destroyed first and its number
	/// returned to the pool. Numbers are then drawn until an untaken one is found. Resets dist,
	/// speed and rotation but leaves pos as it was.
	/// </summary>
	private void CreateBall(int _Index)
	{
		if (this._ballDrawInfo[_Index].game_object)
		{
			this.ballsTaken[this._ballDrawInfo[_Index].number - 1] = false;
			UnityEngine.Object.Destroy(this._ballDrawInfo[_Index].game_object);
			this._ballDrawInfo[_Index].game_object = null;
		}
		int num;
		do
		{
			num = UnityEngine.Random.Range(0, this.ballsTaken.Length);
		}
		while (this.ballsTaken[num]);
		this._ballDrawInfo[_Index].number = num + 1;
		this._ballDrawInfo[_Index].game_object = (UnityEngine.Object.Instantiate(this.ballPrefabs[this._ballDrawInfo[_Index].number - 1], Vector3.zero, UnityEngine.Random.rotation) as GameObject);
		this._ballDrawInfo[_Index].game_object.transform.parent = base.transform;
		this._ballDrawInfo[_Index].game_object.transform.localScale = Vector3.one * 0.8f;
		this._ballDrawInfo[_Index].game_object.layer = LayerMask.NameToLayer("GUI 3D");
		this._ballDrawInfo[_Index].dist = 0f;
		this._ballDrawInfo[_Index].rot = new Vector3(UnityEngine.Random.Range(0f, 6.28318548f), UnityEngine.Random.Range(0f, 6.28318548f), 0f);
		this._ballDrawInfo[_Index].speed = 0f;
		this.ballsTaken[this._ballDrawInfo[_Index].number - 1] = true;
	}

	/// <summary>
	/// Clears the pool and all balls, then creates the ten draw slots and the six idle balls. The
	/// idle balls are placed 60° apart on a ring of radius 7.5 at height 23, then each gets a
	/// random orbit angle.
	/// </summary>
	private void InitBalls()
	{
		for (int i = 0; i < this.ballsTaken.Length; i++)
		{
			this.ballsTaken[i] = false;
		}
		for (int j = 0; j < this._ballDrawInfo.Length; j++)
		{
			if (this._ballDrawInfo[j].game_object)
			{
				UnityEngine.Object.Destroy(this._ballDrawInfo[j].game_object);
				this._ballDrawInfo[j].game_object = null;
			}
		}
		// Slots 0 to 9 are created first so the drawn numbers come from the fresh pool.
		for (int k = 0; k < 10; k++)
		{
			this.CreateBall(k);
		}
		float num = 6.28318548f / (this._ballDrawInfo.Length - 10);
		float num2 = 7.5f;
		int l = 0;
		int num3 = 10;
		while (num3 < this._ballDrawInfo.Length)
		{
			this.CreateBall(num3);
			this._ballDrawInfo[num3].angle = mg_calc.mgAngleLimit(num * l);
			this._ballDrawInfo[num3].dist = num2;
			this._ballDrawInfo[num3].pos[0] = this._ballDrawInfo[num3].dist * Mathf.Sin(this._ballDrawInfo[num3].angle);
			this._ballDrawInfo[num3].pos[1] = 23f;
			this._ballDrawInfo[num3].pos[2] = this._ballDrawInfo[num3].dist * Mathf.Cos(this._ballDrawInfo[num3].angle);
			this._ballDrawInfo[num3].angle += UnityEngine.Random.Range(0f, 6.28318548f);
			num3++;
			l++;
		}
		Vector3 b = new Vector3(0f, 0f, 3.14159274f);
		for (int m = 0; m < this._ballDrawInfo.Length; m++)
		{
			// Pos is scaled by 14 here, the same factor UpdateBallTransforms and HoldBall use.
			this._ballDrawInfo[m].game_object.transform.localPosition = this._ballDrawInfo[m].pos * 14f;
			this._ballDrawInfo[m].game_object.transform.rotation = Quaternion.Euler(this._ballDrawInfo[m].rot + b);
		}
	}

	/// <summary>
	/// Animates idle slots 10 to 15 only. During play each one spins and eases 3% per frame toward
	/// a height of 30 + 40·sin(angle + slot). While betting, a ball still above 21 eases toward 0.
	/// </summary>
	private void JiggleBalls()
	{
		int num = 0;
		int num2 = 10;
		while (num2 < this._ballDrawInfo.Length)
		{
			if (this.state > BingoMachine.State.TAKINGBETS || this._ballDrawInfo[num2].pos[1] > 21f)
			{
				this._ballDrawInfo[num2].rot[0] = mg_calc.mgAngleLimit(this._ballDrawInfo[num2].rot[0] + 0.0349065848f);
				this._ballDrawInfo[num2].rot[1] = mg_calc.mgAngleLimit(this._ballDrawInfo[num2].rot[1] + 0.0349065848f);
				this._ballDrawInfo[num2].angle = mg_calc.mgAngleLimit(this._ballDrawInfo[num2].angle + 0.01f * num2);
				float num3 = (this.state <= BingoMachine.State.TAKINGBETS) ? 0f : (30f + 40f * Mathf.Sin(this._ballDrawInfo[num2].angle + num2));
				this._ballDrawInfo[num2].pos[1] += (num3 - this._ballDrawInfo[num2].pos[1]) * 0.03f;
			}
			// A ball whose height lies between 19 and 21 is replaced with a newly drawn number.
			// Its col_index is number % 5, for example 17 gives 2.
			if (this._ballDrawInfo[num2].pos[1] > 19f && this._ballDrawInfo[num2].pos[1] < 21f)
			{
				this.CreateBall(num2);
				this._ballDrawInfo[num2].col_index = this._ballDrawInfo[num2].number % 5;
			}
			num2++;
			num++;
		}
	}

	/// <summary>
	/// Writes every slot's pos and rot to its transform each frame, so states change the balls only
	/// through pos and rot.
	/// </summary>
	private void UpdateBallTransforms()
	{
		Vector3 b = new Vector3(0f, 0f, 180f);
		for (int i = 0; i < this._ballDrawInfo.Length; i++)
		{
			if (this._ballDrawInfo[i].game_object)
			{
				this._ballDrawInfo[i].game_object.transform.localPosition = this._ballDrawInfo[i].pos * 14f;
				this._ballDrawInfo[i].game_object.transform.rotation = Quaternion.Euler(this._ballDrawInfo[i].rot * 57.29578f + b);
			}
		}
	}

	/// <summary>
	/// Snaps the current ball to ball_null and writes its local position back into pos. Without
	/// this, the UpdateBallTransforms call later in the same frame would move it back.
	/// </summary>
	private void HoldBall()
	{
		if (this._ballDrawInfo[this.lottery_cnt].game_object)
		{
			this._ballDrawInfo[this.lottery_cnt].game_object.transform.position = this.ball_null.transform.position;
			this._ballDrawInfo[this.lottery_cnt].game_object.transform.rotation = this.ball_null.transform.rotation;
			this._ballDrawInfo[this.lottery_cnt].pos = this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition / 14f;
			this._ballDrawInfo[this.lottery_cnt].rot = Vector3.zero;
		}
	}

	/// <summary>
	/// Runs once, when PREPARE sees the casino UI ready. It must be paired with CloseBingo, which
	/// pops the interface and restores the layer.
	/// </summary>
	private void Setup()
	{
		this.SetupSound();
		this.ChangeMessageWindowLayer();
		UICamera.PushInterface(this);
		this._message.SetBetAndStartMessage(CasinoCommon.Coin, this.bet);
	}

	private void SetupSound()
	{
		BingoSeCall.Init();
		CasinoCommon.InitMe();
	}

	/// <summary>
	/// Saves the message window's layer before moving it to layer 0; ResetMessageWindowLayer
	/// restores exactly this saved value.
	/// </summary>
	private void ChangeMessageWindowLayer()
	{
		GameObject rootGameObject = MessageWindowManager.Instance.GetRootGameObject();
		this._messageWindowInitialLayer = rootGameObject.layer;
		NGUITools.SetLayer(rootGameObject, 0);
	}

	private void ResetMessageWindowLayer()
	{
		GameObject rootGameObject = MessageWindowManager.Instance.GetRootGameObject();
		NGUITools.SetLayer(rootGameObject, this._messageWindowInitialLayer);
	}

	private void InitCamera()
	{
		App.cameraManager.SetViewportUIForBlackBelt(this._orthoCamera);
		this._orthoCamera.orthographicSize = 400f;
		App.cameraManager.SetViewportForBlackBelt(this._persCamera);
		App.cameraManager.SetViewportUIForBlackBelt(this._messageWindowCamera);
	}

	/// <summary>
	/// Sets the singleton, the bingo type used by bet_max, the starting coin count and the camera
	/// viewports before Start runs.
	/// </summary>
	private void Awake()
	{
		BingoMachine.Instance = this;
		this._bingo_type = casino.cinfo.m_bingo_type;
		CasinoCommon.Coin = CasinoCommon.GetInitCoinNum();
		this.InitCamera();
	}

	/// <summary>
	/// Finds scene objects by name, so renaming them in the scene breaks this lookup. Then spawns 9
	/// hat billboards 40° apart on a ring of radius 60 under hat_null.
	/// </summary>
	private void Start()
	{
		this.lights[0] = GameObject.Find("kanban:aka__n1");
		this.lights[1] = GameObject.Find("kanban:ao__n1");
		this.lights[2] = GameObject.Find("kanban:murasaki__n1");
		this.ball_null = GameObject.Find("ball_nullb");
		this.hat_null = GameObject.Find("null117");
		this.boardStart = GameObject.Find("0start");
		this.boardReach1 = GameObject.Find("1reach");
		this.boardReach2 = GameObject.Find("2reach");
		this.boardReach3 = GameObject.Find("3reach");
		this.boardBingo = GameObject.Find("4BINGO");
		this.lightrays1 = GameObject.Find("body_in:ef01");
		this.lightrays2 = GameObject.Find("body_in:ef02");
		for (int i = 0; i < this.ballsTaken.Length; i++)
		{
			this.ballsTaken[i] = false;
		}
		for (int j = 0; j < this._ballDrawInfo.Length; j++)
		{
			this._ballDrawInfo[j].game_object = null;
		}
		for (int k = 0; k < this.hat_billboards.Length; k++)
		{
			// Only the world position of each hat_lights entry is used, and it is overwritten by
			// the ring placement below.
			Vector3 position = this.hat_lights[k].transform.position;
			this.hat_billboards[k] = (UnityEngine.Object.Instantiate(this.hat_light_prefab, position, Quaternion.identity) as GameObject);
			this.hat_billboards[k].transform.parent = this.hat_null.transform;
			this.hat_billboards[k].layer = base.transform.gameObject.layer;
			this.hat_billboards[k].transform.localScale = Vector3.one * 4500f;
			float f = 6.28318548f * (float)k / (float)this.hat_billboards.Length;
			this.hat_billboards[k].transform.localPosition = new Vector3(Mathf.Sin(f) * 60f, 0f, Mathf.Cos(f) * 60f);
		}
		this.SetLocalize();
		this._bingoUI.SetButtonsEnabledFromBetValue(0);
	}

	/// <summary>
	/// Steps the state machine once, then always runs the animation helpers. JiggleBalls and the
	/// states must update pos before UpdateBallTransforms applies it.
	/// </summary>
	private void Update()
	{
		CasinoCommon.Update();
		switch (this.state)
		{
		case BingoMachine.State.PREPARE:
			if (CasinoNGUI.Instance != null && CasinoNGUI.Instance.IsSetupEnd())
			{
				this.Setup();
				this.SetState(BingoMachine.State.BEGIN);
			}
			break;
		// A round needs at least 5 coins. A carried-over bet larger than the coin count is clamped
		// down to it.
		case BingoMachine.State.BEGIN:
			this._slime.SetAnim(BingoSlime.Anim.WaitLoop);
			this._closeBtn.SetActive(true);
			if (CasinoCommon.Coin >= 5)
			{
				if (this.bet > CasinoCommon.Coin)
				{
					this.bet = CasinoCommon.Coin;
				}
				this._message.SetBetAndStartMessage(CasinoCommon.Coin - this.bet, this.bet);
				this._bingoUI.SetButtonsColliderEnabled(true);
				this._bingoUI.SetButtonsEnabledFromBetValue(this.bet);
				this.SetState(BingoMachine.State.TAKINGBETS);
			}
			else
			{
				this._message.SetNotHaveEnoughCoinMessage();
				this._bingoUI.SetButtonsColliderEnabled(false);
				this.SetState(BingoMachine.State.NOT_HAVE_ENOUGH_COIN);
			}
			break;
		// With too few coins, any touch or click closes the game.
		case BingoMachine.State.NOT_HAVE_ENOUGH_COIN:
			if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
			{
				this.CloseBingo();
				this.SetState(BingoMachine.State.CLOSE);
			}
			break;
		// Resets the round counters, ball slots and tiles, shows the start board, and waits one
		// second in STARTPAUSE.
		case BingoMachine.State.STARTPLAYING:
			this.lottery_cnt = -1;
			this.current_reach = 0;
			this.bingo_flg = false;
			this.InitBalls();
			this._bingoUI.InitBingoTiles();
			this._bingoUI.DisableButtons();
			this.boardStart.GetComponent<TweenDelayPlay>().ResetAndStopAllTween();
			this.boardStart.GetComponent<TweenDelayPlay>().PlayForward();
			BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_START);
			this.SetState(BingoMachine.State.STARTPAUSE);
			break;
		case BingoMachine.State.STARTPAUSE:
			if (Time.realtimeSinceStartup >= this._startNowStateTime + 1f)
			{
				this._slime.SetAnim(BingoSlime.Anim.Wait);
				this.SetState(BingoMachine.State.STARTFETCH);
			}
			break;
		// Advances to the next draw once the slime animation ends. It stops after index 9, which
		// is ten draws, or as soon as a bingo is flagged.
		case BingoMachine.State.STARTFETCH:
			if (!this._slime.IsPlaying())
			{
				this.lottery_cnt++;
				if (this.lottery_cnt > 9 || this.bingo_flg)
				{
					this.SetState(BingoMachine.State.FALLBALL2);
					this._slime.SetAnim(BingoSlime.Anim.Wait);
				}
				else
				{
					this.SetState(BingoMachine.State.GOINGDOWN);
					BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_HOIMI_DOWN);
					this._slime.SetAnim(BingoSlime.Anim.GoingDown);
				}
			}
			break;
		case BingoMachine.State.GOINGDOWN:
			if (!this._slime.IsPlaying())
			{
				this.SetState(BingoMachine.State.WAITATBOTTOM);
				this._slime.SetAnim(BingoSlime.Anim.DownWait);
			}
			break;
		case BingoMachine.State.WAITATBOTTOM:
			if (!this._slime.IsPlaying())
			{
				this.SetState(BingoMachine.State.GOINGUP);
				this._slime.SetAnim(BingoSlime.Anim.GoingUp);
				Debug.Log("Grabbed ball " + this._ballDrawInfo[this.lottery_cnt].number);
			}
			break;
		case BingoMachine.State.GOINGUP:
			this.HoldBall();
			if (!this._slime.IsPlaying())
			{
				this._bingoUI.StartShowHitNumber(this._ballDrawInfo[this.lottery_cnt].number);
				BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_NUMBER_DISP);
				this.SetState(BingoMachine.State.WAITATTOP);
				this._slime.SetAnim(BingoSlime.Anim.UpWait);
				this._message.SetBallNoMessage(this.lottery_cnt + 1, this._ballDrawInfo[this.lottery_cnt].number, CasinoCommon.Coin - this.bet, this.bet);
				this._bingoUI.CreateHistoryTile(this.lottery_cnt, this._ballDrawInfo[this.lottery_cnt].number);
			}
			break;
		// After the number is shown, flips its tile and checks for a bingo. With no bingo before
		// the tenth ball, a rise in reach count shows a message and, for counts 1 to 3 only, a
		// board. A bingo settles the payout at once.
		case BingoMachine.State.WAITATTOP:
			this.HoldBall();
			if (!this._slime.IsPlaying())
			{
				this._bingoUI.EndShowHitNumber(this._ballDrawInfo[this.lottery_cnt].number);
				this._bingoUI.FlipTile(this._ballDrawInfo[this.lottery_cnt].number);
				if (this._bingoUI.GetBingoNum() == 0)
				{
					if (this.lottery_cnt < 9)
					{
						int reachNum = this._bingoUI.GetReachNum();
						if (reachNum > this.current_reach)
						{
							this.current_reach = reachNum;
							this._message.SetReachMessage(this.current_reach, CasinoCommon.Coin - this.bet, this.bet);
							BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_REACH);
							switch (this.current_reach)
							{
							case 1:
								this.boardReach1.GetComponent<TweenDelayPlay>().ResetAndStopAllTween();
								this.boardReach1.GetComponent<TweenDelayPlay>().PlayForward();
								break;
							case 2:
								this.boardReach2.GetComponent<TweenDelayPlay>().ResetAndStopAllTween();
								this.boardReach2.GetComponent<TweenDelayPlay>().PlayForward();
								break;
							case 3:
								this.boardReach3.GetComponent<TweenDelayPlay>().ResetAndStopAllTween();
								this.boardReach3.GetComponent<TweenDelayPlay>().PlayForward();
								break;
							}
						}
					}
				}
				else
				{
					this._bingoUI.GetReachNum();
					int payoutCoin = this.GetPayoutCoin(this.bet);
					this._message.SetCongratulationsMessage(payoutCoin);
					// The net change is payout minus bet. For example, bet 5 with one line on draw
					// index 9 pays 5 × 1 × 5 = 25, so coins rise by 20 and the small fanfare
					// plays.
					CasinoCommon.Coin += payoutCoin - this.bet;
					CasinoCommon.SetCoinNumToSaveData();
					CasinoMeCall.CasinoFanfareId pEvent = CasinoMeCall.CasinoFanfareId.DUMMY;
					if (payoutCoin >= 10000)
					{
						pEvent = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_BIG;
					}
					else if (payoutCoin >= 500)
					{
						pEvent = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_MID;
					}
					else if (payoutCoin >= 1)
					{
						pEvent = CasinoMeCall.CasinoFanfareId.CASINO_FANFARE_SML;
					}
					CasinoCommon.PlayMe(pEvent);
					this.bingo_flg = true;
					this.boardBingo.GetComponent<TweenPosition>().Reset();
					this.boardBingo.GetComponent<TweenPosition>().Play(true);
					this.boardBingo.GetComponent<TweenColor>().Sample(0f, false);
				}
				BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_BALL_THROW);
				// Draws 0 to 4 are dunked into the left column and draws 5 to 9 into the right.
				if (this.lottery_cnt < 5)
				{
					this.SetState(BingoMachine.State.DUNKLEFT);
					this._slime.SetAnim(BingoSlime.Anim.DunkLeft);
				}
				else
				{
					this.SetState(BingoMachine.State.DUNKRIGHT);
					this._slime.SetAnim(BingoSlime.Anim.DunkRight);
				}
			}
			break;
		// After 0.77 s the ball is placed at the left column's fixed x and z, keeping its height,
		// and pos is updated to match before falling.
		case BingoMachine.State.DUNKLEFT:
			this.HoldBall();
			if (Time.realtimeSinceStartup >= this._startNowStateTime + 0.77f)
			{
				Vector3 localPosition = this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition;
				localPosition.x = -201.3972f;
				localPosition.z = -264.1021f;
				this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition = localPosition;
				this._ballDrawInfo[this.lottery_cnt].pos = this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition / 14f;
				this._ballDrawInfo[this.lottery_cnt].rot = Vector3.zero;
				BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_BALL_IN);
				this.SetState(BingoMachine.State.FALLBALL);
			}
			break;
		case BingoMachine.State.DUNKRIGHT:
			this.HoldBall();
			if (Time.realtimeSinceStartup >= this._startNowStateTime + 1f)
			{
				Vector3 localPosition = this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition;
				localPosition.x = 130.2175f;
				localPosition.z = 65.126f;
				this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition = localPosition;
				this._ballDrawInfo[this.lottery_cnt].pos = this._ballDrawInfo[this.lottery_cnt].game_object.transform.localPosition / 14f;
				this._ballDrawInfo[this.lottery_cnt].rot = Vector3.zero;
				BingoSeCall.Play(BingoSeCall.BingoSeId.BINGO_BALL_IN);
				this.SetState(BingoMachine.State.FALLBALL);
			}
			break;
		// Drops the ball 0.6 units per frame until it reaches its rest height in the column, 38.5
		// − (4 − slot) × 3.2. For example, draw 7 uses slot 2 and stops at 32.1; slot 0 stops
		// lowest at 25.7.
		case BingoMachine.State.FALLBALL:
		{
			this._ballDrawInfo[this.lottery_cnt].pos[1] -= 0.6f;
			if (!this._slime.IsPlaying())
			{
				this._slime.SetAnim(BingoSlime.Anim.Wait);
			}
			int num = this.lottery_cnt;
			if (this.lottery_cnt >= 5)
			{
				num -= 5;
			}
			float num2 = 38.5f - (4 - num) * 3.2f;
			if (this._ballDrawInfo[this.lottery_cnt].pos[1] <= num2)
			{
				this._ballDrawInfo[this.lottery_cnt].pos[1] = num2;
				if (this.bingo_flg)
				{
					this.SetState(BingoMachine.State.FALLBALL2);
				}
				else
				{
					this.SetState(BingoMachine.State.STARTFETCH);
				}
			}
			break;
		}
		// Both columns fall with speed growing by 0.02 per frame and spin. The state ends once
		// slots 4 and 9, the top of each column, are below height 0.
		case BingoMachine.State.FALLBALL2:
		{
			if (!this._slime.IsPlaying())
			{
				this._slime.SetAnim(BingoSlime.Anim.Wait);
			}
			int i = 0;
			int num3 = 5;
			while (i < 5)
			{
				this._ballDrawInfo[i].speed += 0.02f;
				this._ballDrawInfo[num3].speed += 0.02f;
				this._ballDrawInfo[i].pos[1] -= this._ballDrawInfo[i].speed;
				this._ballDrawInfo[num3].pos[1] -= this._ballDrawInfo[i].speed;
				this._ballDrawInfo[i].rot[0] = mg_calc.mgAngleLimit(this._ballDrawInfo[i].rot[0] + 0.1f);
				this._ballDrawInfo[num3].rot[0] = mg_calc.mgAngleLimit(this._ballDrawInfo[num3].rot[0] + 0.1f);
				i++;
				num3++;
			}
			if (this._ballDrawInfo[4].pos[1] < 0f && this._ballDrawInfo[9].pos[1] < 0f)
			{
				if (this.bingo_flg)
				{
					this.SetState(BingoMachine.State.WONBINGO);
				}
				else
				{
					this._message.SetLostMessage(CasinoCommon.Coin - this.bet, this.bet);
					this._showMessageTime = Time.realtimeSinceStartup;
					this.SetState(BingoMachine.State.LOSTBINGO);
				}
			}
			break;
		}
		// Coins were already settled in WAITATTOP. This state waits for the fanfare to end, resets
		// the UI, and offers the coin-full choice when HasCoinFull is true.
		case BingoMachine.State.WONBINGO:
			Debug.Log("WONBINGO");
			if (!this._slime.IsPlaying())
			{
				this._slime.SetAnim(BingoSlime.Anim.Wait);
			}
			if (CasinoCommon.IsMePlayEnd())
			{
				TweenColor component = this.boardBingo.GetComponent<TweenColor>();
				component.Reset();
				component.Play(true);
				this.ResetUIs();
				this.lottery_cnt = -1;
				if (CasinoCommon.HasCoinFull())
				{
					this.SetState(BingoMachine.State.COIN_MAXOVER);
				}
				else
				{
					this.SetState(BingoMachine.State.BEGIN);
				}
			}
			break;
		// Ends after 2 seconds or on touch or click. Only then is the bet deducted and saved.
		case BingoMachine.State.LOSTBINGO:
			Debug.Log("LOSTBINGO");
			if (!this._slime.IsPlaying())
			{
				this._slime.SetAnim(BingoSlime.Anim.Wait);
			}
			if (this._showMessageTime + 2f <= Time.realtimeSinceStartup || Input.touchCount > 0 || Input.GetMouseButtonDown(0))
			{
				this.ResetUIs();
				CasinoCommon.Coin -= this.bet;
				CasinoCommon.SetCoinNumToSaveData();
				this.SetState(BingoMachine.State.BEGIN);
			}
			break;
		// Shows the message box each frame until MessageBox returns true. Yes continues playing
		// and No closes the game.
		case BingoMachine.State.COIN_MAXOVER:
		{
			string text = CasinoCommon.GetText(63933);
			if (MessageWindowUtility.MessageBox(text, true, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
			{
				switch (MessageWindowUtility.GetMessageBoxResult())
				{
				case MessageWindowUtility.InputResult.Yes:
					this.SetState(BingoMachine.State.BEGIN);
					break;
				case MessageWindowUtility.InputResult.No:
					this.CloseBingo();
					this.SetState(BingoMachine.State.CLOSE);
					break;
				default:
					Debug.Assert(false);
					break;
				}
			}
			break;
		}
		case BingoMachine.State.CLOSE:
			break;
		}
		// Three lights 120° apart orbit on a circle of radius 500 at 0.2 rad/s.
		for (int j = 0; j < this.lights.Length; j++)
		{
			float f = j * 6.28318548f / 3f + Time.time * 0.2f;
			this.lights[j].transform.localPosition = new Vector3(Mathf.Cos(f) * 500f, Mathf.Sin(f) * 500f, -800f);
		}
		this.lightrays1.transform.Rotate(Vector3.up * (Time.deltaTime * 9f));
		this.lightrays2.transform.Rotate(Vector3.down * (Time.deltaTime * 11f));
		this.JiggleBalls();
		this.UpdateHat();
		this.UpdateBallTransforms();
	}

	/// <summary>
	/// Clears the singleton so a later instance sets its own.
	/// </summary>
	private void OnDestroy()
	{
		CasinoSeCall.Clear();
		BingoMachine.Instance = null;
	}

	private void ResetUIs()
	{
		this._bingoUI.EnableButtons();
		this._bingoUI.ClearHistoryTiles();
		this._bingoUI.ClearBingoTiles();
	}

	/// <summary>
	/// Picks the board sprites by language. USA and Korean share sprites and, like French, also
	/// swap the textures of materials 0 and 2 on the "bingo" object. KAN and HAN use their own
	/// start sprite with the USA reach sprites, and other codes keep the scene's sprites.
	/// </summary>
	private void SetLocalize()
	{
		UISprite component = this.boardStart.GetComponent<UISprite>();
		UISprite component2 = this.boardReach1.GetComponent<UISprite>();
		UISprite component3 = this.boardReach2.GetComponent<UISprite>();
		UISprite component4 = this.boardReach3.GetComponent<UISprite>();
		switch (lang_func.GetLanguageCode())
		{
		case eDQ_LANG_CODE.LANG_NIPPON:
			component.spriteName = "bng_start_jpn";
			component2.spriteName = "bng_1reach_jpn";
			component3.spriteName = "bng_2reach_jpn";
			component4.spriteName = "bng_3reach_jpn";
			break;
		case eDQ_LANG_CODE.LANG_USA:
		case eDQ_LANG_CODE.LANG_KOR:
		{
			component.spriteName = "bng_start_usa";
			component2.spriteName = "bng_1reach_usa";
			component3.spriteName = "bng_2reach_usa";
			component4.spriteName = "bng_3reach_usa";
			GameObject gameObject = GameObject.Find("bingo");
			UIAtlas component5 = NGUIResource.Instance.GetPrefabResource(BingoMachine.TEXTURE_PATH_USA_BINGO03).GetComponent<UIAtlas>();
			UIAtlas component6 = NGUIResource.Instance.GetPrefabResource(BingoMachine.TEXTURE_PATH_USA_BINGO12).GetComponent<UIAtlas>();
			gameObject.renderer.materials[0].mainTexture = component5.texture;
			gameObject.renderer.materials[2].mainTexture = component6.texture;
			break;
		}
		case eDQ_LANG_CODE.LANG_FRA:
		{
			component.spriteName = "bng_start_fre";
			component2.spriteName = "bng_1reach_fre";
			component3.spriteName = "bng_2reach_fre";
			component4.spriteName = "bng_3reach_fre";
			GameObject gameObject2 = GameObject.Find("bingo");
			UIAtlas component7 = NGUIResource.Instance.GetPrefabResource(BingoMachine.TEXTURE_PATH_FRE_BINGO03).GetComponent<UIAtlas>();
			UIAtlas component8 = NGUIResource.Instance.GetPrefabResource(BingoMachine.TEXTURE_PATH_FRE_BINGO12).GetComponent<UIAtlas>();
			gameObject2.renderer.materials[0].mainTexture = component7.texture;
			gameObject2.renderer.materials[2].mainTexture = component8.texture;
			break;
		}
		case eDQ_LANG_CODE.LANG_KAN:
			component.spriteName = "bng_start_kan";
			component2.spriteName = "bng_1reach_usa";
			component3.spriteName = "bng_2reach_usa";
			component4.spriteName = "bng_3reach_usa";
			break;
		case eDQ_LANG_CODE.LANG_HAN:
			component.spriteName = "bng_start_han";
			component2.spriteName = "bng_1reach_usa";
			component3.spriteName = "bng_2reach_usa";
			component4.spriteName = "bng_3reach_usa";
			break;
		}
	}

	/// <summary>
	/// The back button closes only while the close button is visible, that is, outside a running
	/// round.
	/// </summary>
	public void OnClickPhysicalBackButton()
	{
		if (this._closeBtn.activeInHierarchy)
		{
			this.CloseBingo();
		}
	}

	/// <summary>
	/// A quit dialog may open only while the close button is hidden, the opposite of when the back
	/// button closes the game.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		return !this._closeBtn.activeInHierarchy;
	}
}
