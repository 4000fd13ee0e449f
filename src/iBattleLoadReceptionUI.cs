/*
 * Runs the arena reception desk as a state machine that moves one step per update. Start picks
 * message base 17000 or 17500 from the rank S victory flag, and each UpdateStatus call runs the
 * handler for currentStatus, which only queues the next status. Most stages are Init, Update and
 * Term triples: Update polls a message box or a button until the player answers and stores the
 * destination in nxtBLRStatus, and Term forwards to it. Every line of dialogue is mMsgBaseNo plus
 * an eMES_NO offset, built into mMsgNo before it is shown. IsVictory, IsDeadInParty and
 * CanFightCheck choose the branches. Every path ends at Close, Destroy and Term, which undo what
 * Init and Start set up.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// 戦闘受付
/// </summary>
public class iBattleLoadReceptionUI: StateFieldFlowBase<iBattleLoadReceptionUI, eBLRUIStatus>
		, IControlPhysicalButton
		, IPhysicalBackButton
{
    public iCloseBtnWindow closeBtn;
    public iMoneyWindow moneyWindow;
    public iReceptionMenuWindow menuWindow;
    public iRankListWindow rankListWindow;

	/// <summary>
	/// Destination picked by an Update handler and applied by the matching Term handler, so it must
	/// be assigned before a Term status is queued.
	/// </summary>
	private eBLRUIStatus nxtBLRStatus;

	//RankリストUIの制御クラス
	private CtrlRankList ctrlRanlList;

	//終了モード
	private eFinMode mFinMode;
	//メッセージモード
	private eMessageMode mMessageMode;
	//バトルモード
	private eBattleMode mBattleMode;
	
	//TeamID
	private int mTeamId;
	/// <summary>
	/// Team index handed to CanFightCheck, GetTeamName and DecideMyTeamBtl; the code here only ever
	/// sets it to 0 or 1.
	/// </summary>
	public int TeamId { get { return mTeamId; } private set { mTeamId = value; } }

	// メッセージベース番号
	private int mMsgBaseNo;

	//表示するメッセージ番号
	//メッセージ番号の詳細は、BattleMessageCheck.cs を参照
	public int[] mMsgNo;

	// マルチメッセージ
	public System.Collections.Generic.List<int> mMsgNoList;

	//終了モード
	private enum eFinMode
	{
		ComeAgain = 0,				//!< またきてね
		Cancel,						//!< 取り消し
	}

	//バッシュ値認証モード
	private enum eBattleMode
	{
		BattleLoad = 0,				//!< 強敵チーム認証
		MyTeamBattle,				//!< 自陣と対決(かさぶたバトル)
	}

	//メッセージ番号
	public enum eMES_NO
	{
		INTRO				= 0,		//!< 00			挨拶
		WHAT_RANK_F_BEFORE	= 10,		//!< 10			ランクＳに挑戦後、ランク選択前	ストーリー
		CANCEL_RANK_F_B		= 11,		//!< 11			ランクＳに挑戦後、ランク選択前	取り消し
		WHAT_RANK_F_AFTER	= 20,		//!< 20			ランクＳに挑戦前、ランク選択前	間違ってない？
		CANCEL_RANK_F_A		= 21,		//!< 21			ランクＳに挑戦前、ランク選択前	取り消し
		WHICH_TEAM_ENTRY	= 30,		//!< 30			たたかうチームはどれだ？
		TEAM_ENTRY			= 31,		//!< 31			お前のチームエントリー
		WHICH_TEAM_MATCH	= 35,		//!< 35			どのチームと対決だ？
		READY_MATCH_SELECT	= 36,		//!< 36 [0]			が対決となる　チーム選択
		BUT_DIED			= 100,		//!< 100	%0		瀕死の為、たたかえない
		READY_MATCH_TEAM1	= 110,		//!< 110 [1][2]		が対決となる
		RETS_GO_TEAM_MATCH	= 112,		//!< 112 [0]		対決開始
		CANNOT_FIGHT		= 120,		//!< 120 [0]		は他所に出してて
		CONFIRM_RANK_WON	= 140,		//!< 140			勝利記録
		RETS_GO_FREE		= 141,		//!< 141			無料で挑戦
		RANK_SELECT			= 142,		//!< 142			ランク選択
		CONFIRM_RANK_GOLD	= 150,		//!< 150 [0]		ゴールド確認
		CANCEL151			= 151,		//!< 151			やめておこう
		RETS_GO_PAY			= 152,		//!< 152 [0]		挑戦開始
		GOLD_SHORT			= 160,		//!< 160 [0][1]	ゴールドが足りない
		CANCEL161			= 161,		//!< 161			やめておこう
		CONFIRM_RANK		= 170,		//!< 170			ランク確認
		CANNOT_FIGHT_F_B	= 180,		//!< 180 [0]		挑戦できない
	}

	//メッセージモード
	public enum eMessageMode
	{
		RankS_Before = 0,	//!< Sランク前
		RankS_After,		//!< Sランク後
	}

	public int				MsgBaseNo { get { return mMsgBaseNo; } private set { mMsgBaseNo = value; } }
	
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		// The instance and the rank list controller are created here, before Start, so they exist
		// when the first status handler runs; team 0 is what the first-visit path checks.
		this.InitInstance(this);
		ctrlRanlList = new CtrlRankList(this);
		mTeamId = 0;
	} // Awake

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Entering Init with updateStatus set starts the state machine; the HideAll request is
		// undone in BLRUIStatusTerm.
		currentStatus = eBLRUIStatus.Init;
		updateStatus = true;

		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

		// The rank S flag is read only here, so the message base stays fixed for the whole visit.
		if (!IsVictory(mos_team_arange.BL_RANK.S))
		{
			// ランクSに挑戦する前
			mMessageMode = eMessageMode.RankS_Before;
			mMsgBaseNo = 17000;
		}
		else
		{
			// ランクSに挑戦して勝負に勝った後
			mMessageMode = eMessageMode.RankS_After;
			mMsgBaseNo = 17500;
		}

		// Paired with TalkMsgManager.Exit in BLRUIStatusTerm.
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	} // Start

	/// <summary>
	/// メッセージモード
	/// </summary>
	/// <returns></returns>
	public eMessageMode GetMessageMode()
	{
		return mMessageMode;
	} // GetMessageMode

	/// <summary>
	/// ランク挑戦後
	/// </summary>
	/// <param name="rank">ランク</param>
	public static bool IsVictory(mos_team_arange.BL_RANK rank)
	{
		// Maps a rank to a scenario bit flag as |rank − 7| + 175; for example, a rank value of 2
		// gives |2 − 7| + 175 = 180.
		int flagNo = Mathf.Abs((int)rank - 7) + 175;

		return dq_main.SaveData.Scenario.GetBitFlag(flagNo);
	} // IsVictory

	/// <summary>
	/// ステータス別更新処理
	/// </summary>
	protected override void UpdateStatus()
	{
		// Exactly one handler runs per call; handlers that return early without SetNextStatus,
		// such as Create and Destroy, rely on staying in their status and being polled again on
		// the next call.
		switch (currentStatus)
		{
			// 前準備
			case eBLRUIStatus.Init:	BLRUIStatusInit(); break;
			case eBLRUIStatus.Load:	BLRUIStatusLoad(); break;
			case eBLRUIStatus.Create:	BLRUIStatusCreate(); break;

			// 冒頭処理
			case eBLRUIStatus.InitBegin: BLRUIStatusInitBegin(); break;
			case eBLRUIStatus.UpdateBegin: BLRUIStatusUpdateBegin(); break;
			case eBLRUIStatus.TermBegin: BLRUIStatusTermBegin(); break;

			// Sランク前メッセージ処理
			case eBLRUIStatus.InitRankFBeforeMes: BLRUIStatusInitRankFBeforeMes(); break;
			case eBLRUIStatus.UpdateRankFBeforeMes: BLRUIStatusUpdateRankFBeforeMes(); break;
			case eBLRUIStatus.TermRankFBeforeMes: BLRUIStatusTermRankFBeforeMes(); break;

			// メニュー選択
			case eBLRUIStatus.InitMenuSelect: BLRUIStatusInitMenuSelect(); break;
			case eBLRUIStatus.UpdateMenuSelect: BLRUIStatusUpdateMenuSelect(); break;
			case eBLRUIStatus.TermMenuSelect: BLRUIStatusTermMenuSelect(); break;

			// チーム選択
			case eBLRUIStatus.InitTeamSelect: BLRUIStatusInitTeamSelect(); break;
			case eBLRUIStatus.UpdateTeamSelect: BLRUIStatusUpdateTeamSelect(); break;
			case eBLRUIStatus.TermTeamSelect: BLRUIStatusTermTeamSelect(); break;

			// ランク選択
			case eBLRUIStatus.InitRankSelect: BLRUIStatusInitRankSelect(); break;
			case eBLRUIStatus.UpdateRankSelect: BLRUIStatusUpdateRankSelect(); break;
			case eBLRUIStatus.TermRankSelect: BLRUIStatusTermRankSelect(); break;

			// 選択隊の再確認の為のメッセージ
			case eBLRUIStatus.InitPartyReadyMes: BLRUIStatusInitPartyReadyMes(); break;
			case eBLRUIStatus.UpdatePartyReadyMes: BLRUIStatusUpdatePartyReadyMes(); break;
			case eBLRUIStatus.TermPartyReadyMes: BLRUIStatusTermPartyReadyMes(); break;

			// 火花確認
			case eBLRUIStatus.InitPartyFight: BLRUIStatusInitPartyFight(); break;
			case eBLRUIStatus.UpdatePartyFight: BLRUIStatusUpdatePartyFight(); break;
			case eBLRUIStatus.TermPartyFight: BLRUIStatusTermPartyFight(); break;

			// 出戦不可能(チームに)
			case eBLRUIStatus.InitTeamCannotFight: BLRUIStatusInitTeamCannotFight(); break;
			case eBLRUIStatus.UpdateTeamCannotFight: BLRUIStatusUpdateTeamCannotFight(); break;
			case eBLRUIStatus.TermTeamCannotFight: BLRUIStatusTermTeamCannotFight(); break;

			// 出戦不可能(選択隊に)
			case eBLRUIStatus.InitPartyCannotFight: BLRUIStatusInitPartyCannotFight(); break;
			case eBLRUIStatus.UpdatePartyCannotFight: BLRUIStatusUpdatePartyCannotFight(); break;
			case eBLRUIStatus.TermPartyCannotFight: BLRUIStatusTermPartyCannotFight(); break;

			// 終了処理
			case eBLRUIStatus.InitFin: BLRUIStatusInitFin(); break;
			case eBLRUIStatus.UpdateFin: BLRUIStatusUpdateFin(); break;
			case eBLRUIStatus.TermFin: BLRUIStatusTermFin(); break;

			// 終了処理
			case eBLRUIStatus.Close: BLRUIStatusClose(); break;
			case eBLRUIStatus.Destroy: BLRUIStatusDestroy(); break;
			case eBLRUIStatus.Term: BLRUIStatusTerm(); break;
		}
		ChangeNextStatus();
	} // UpdateStatus

	/// <summary>
	/// 前準備
	/// </summary>
	private void BLRUIStatusInit()
	{
		// Pushes this object as the UICamera interface for physical buttons;
		// TermPhysicalButtonManager pops it as the last step of Term.
		InitPhysicalButtonManager();

		base.Begin();
		
		// 操作不可にする
		LockInputFieldFlow();

		// カメラをとめて、 透過処理と GaussianBlur の設定
		var camera = App.cameraManager.GetActiveUnityCamera();
		App.captureNGUI.Enable(camera, false);

		SetNextStatus(eBLRUIStatus.Load);
	} // BLRUIStatusInit

	/// <summary>
	/// 前準備
	/// </summary>
	private void BLRUIStatusLoad()
	{
		// All four windows begin loading in one step; Create then waits for each of them.
		moneyWindow.Load();
		closeBtn.Load();
		menuWindow.Load();
		rankListWindow.Load();

		SetNextStatus(eBLRUIStatus.Create);
	} // BLRUIStatusLoad

	/// <summary>
	/// 前準備
	/// </summary>
	private void BLRUIStatusCreate()
	{
		// リソースが揃うまで
		if (!moneyWindow.IsLoaded) { return; }
		if (!closeBtn.IsLoaded) { return; }
		if (!menuWindow.IsLoaded) { return; }
		if (!rankListWindow.IsLoaded) { return; }

		// Reached only when all four report IsLoaded; until then the early returns leave the
		// status at Create, so the check repeats.
		moneyWindow.CreateStart();
		closeBtn.CreateStart();
		menuWindow.CreateStart();
		rankListWindow.CreateStart();

		// ウインドウが出来るまで
		while (!moneyWindow.IsCreateWindow) { }
		while (!closeBtn.IsCreateWindow) { }
		while (!menuWindow.IsCreateWindow) { }
		while (!rankListWindow.IsCreateWindow) { }

		SetNextStatus(eBLRUIStatus.InitBegin);
	} // BLRUIStatusCreate
	#region[カットイン表示]
	/// <summary>
	/// 冒頭初期化
	/// </summary>
	private void BLRUIStatusInitBegin()
	{
		// The money window opens with the greeting and stays up until InitFin or Close shuts it.
		moneyWindow.Open(0);

		// The greeting is the bare base number, 17000 or 17500, with no offset; Clear and
		// TrimExcess empty the list before ToArray builds a new array.
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();
		mMsgNoList.Add(mMsgBaseNo);
		mMsgNo = mMsgNoList.ToArray();

		// Input locked in BLRUIStatusInit is released only now, after every window has been
		// created.
		UnlockInputFieldFlow();

		SetNextStatus(eBLRUIStatus.UpdateBegin);
	} // BLRUIStatusInitBegin

	/// <summary>
	/// 冒頭制御
	/// </summary>
	private void BLRUIStatusUpdateBegin()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				this.mMsgNo,
				false,
				MessageWindow.Style.MessageClick,
				MessageWindow.Style.None,
				MessageWindow.Position.Upper,
				true,
				true,
				false
			))
		{
			// 闘技場ランクが F の場合はダイレクトで闘技場ランク選択メッセージに進める
			if (!IsVictory(mos_team_arange.BL_RANK.F))
			{
				// ランクSのメッセージ表示に進む
				if (dq_main.SaveData.MonsterTeam.EnableCallTeam(mTeamId))
				{
					// First-visit path, when the rank F flag is not set: mTeamId is still 0 from
					// Awake, so team 0 must be callable before the rank F question is asked.
					nxtBLRStatus = eBLRUIStatus.InitRankFBeforeMes;
				}
				else
				{
					// チーム状態が不正のとき
					mMsgNo = new int[] { mMsgBaseNo + (int)eMES_NO.CANNOT_FIGHT_F_B };
					// Set directly because InitTeamCannotFight only fills the tag and shows
					// whatever mMsgNo holds; base 17000 gives 17180.
					nxtBLRStatus = eBLRUIStatus.InitTeamCannotFight;
				}
			}
			else
			{
				// メニュー選択画面へ進む
				nxtBLRStatus = eBLRUIStatus.InitMenuSelect;
			}
			// TermBegin forwards nxtBLRStatus, so every branch above must assign it first.
			SetNextStatus(eBLRUIStatus.TermBegin);
		}
	} // BLRUIStatusUpdateBegin

	/// <summary>
	/// 冒頭メッセージクリア
	/// </summary>
	private void BLRUIStatusTermBegin()
	{
		SetNextStatus(nxtBLRStatus);
	} // BLRUIStatusTermBegin
	#endregion

	#region[Sランク挑戦確認前のメッセージ表示]

	/// <summary>
	/// Sランク挑戦確認前のカットイン初期化
	/// </summary>
	private void BLRUIStatusInitRankFBeforeMes()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();
		// Offset 10 gives 17010 before rank S and 17510 after.
		mMsgNoList.Add(mMsgBaseNo + (int)eMES_NO.WHAT_RANK_F_BEFORE);
		mMsgNo = mMsgNoList.ToArray();

		SetNextStatus(eBLRUIStatus.UpdateRankFBeforeMes);
	} // BLRUIStatusInitRankFBeforeMes

	/// <summary>
	/// Sランク挑戦確認前のカットイン制御
	/// </summary>
	private void BLRUIStatusUpdateRankFBeforeMes()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				this.mMsgNo
				, false
				, MessageWindow.Style.MessageWithSelect2
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			// 闘技場ランクＦ挑戦確認メッセージ
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				// Yes forces team 0 and arena mode, so CanFightCheck leads to rank selection or,
				// if team 0 cannot be called, to the cannot-fight message.
				mTeamId = 0;
				mBattleMode = eBattleMode.BattleLoad;
				
				// チームが出戦できるかチェック
				nxtBLRStatus = CanFightCheck(mTeamId, mBattleMode);
			}
			// 取り消し
			else
			{
				// No ends with ComeAgain, which InitFin shows as offset 21.
				mFinMode = eFinMode.ComeAgain;
				nxtBLRStatus = eBLRUIStatus.InitFin;
			}

			SetNextStatus(eBLRUIStatus.TermRankFBeforeMes);
		}
	} // BLRUIStatusUpdateRankFBeforeMes

	/// <summary>
	/// Sランク挑戦確認前のカットインクリア
	/// </summary>
	private void BLRUIStatusTermRankFBeforeMes()
	{
		SetNextStatus(nxtBLRStatus);
	} // BLRUIStatusTermRankFBeforeMes
	#endregion[挑戦確認前のメッセージ表示]

	#region[メニュー選択]
	/// <summary>
	/// メニュー選択初期化
	/// </summary>
	private void BLRUIStatusInitMenuSelect()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();
		mMsgNoList.Add(mMsgBaseNo + (int)eMES_NO.WHAT_RANK_F_AFTER);
		mMsgNo = mMsgNoList.ToArray();

		// First labels: High starts the arena path, Low the match against the player's own team,
		// and the close button cancels.
		menuWindow.Open(iReceptionMenuWindow.eLabelSetting.First);
		closeBtn.Open(0);
		// Opened with the plain Message style rather than MessageBox, so the text stays up while
		// the menu buttons take input; TermMenuSelect closes it.
		MessageWindowUtility.Open(this.mMsgNo, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);

		SetNextStatus(eBLRUIStatus.UpdateMenuSelect);
	} // BLRUIStatusInitMenuSelect

	/// <summary>
	/// メニュー選択制御
	/// </summary>
	private void BLRUIStatusUpdateMenuSelect()
	{
		// Each branch locks UICamera input under this object's name before queuing Term, and
		// TermMenuSelect unlocks it with the same name.
		if (closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			UICamera.LockInput(gameObject.name);
			mFinMode = eFinMode.Cancel;
			nxtBLRStatus = eBLRUIStatus.InitFin;
			SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (menuWindow.PressBtn == eReceptionMenuPressBtn.High)
		{
			UICamera.LockInput(gameObject.name);

			// 闘技場選択
			mBattleMode = eBattleMode.BattleLoad;

			// Until rank B is won there is no team choice: team 0 is checked at once. After that
			// the player picks a team in the team selection step.
			if (!IsVictory(mos_team_arange.BL_RANK.B))
			{
				mTeamId = 0;
				nxtBLRStatus = CanFightCheck(mTeamId, mBattleMode);
			}
			else
			{
				nxtBLRStatus = eBLRUIStatus.InitTeamSelect;
			}

			SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (menuWindow.PressBtn == eReceptionMenuPressBtn.Low)
		{
			// Low starts the own-team match; unlike High, one dead party member found by
			// IsDeadInParty leads to the BUT_DIED message before any team is checked.
			UICamera.LockInput(gameObject.name);

			// チーム対決選択
			mBattleMode = eBattleMode.MyTeamBattle;

			// 選択隊状態チェック
			if (IsDeadInParty())
			{
				// 瀕死の時
				nxtBLRStatus = eBLRUIStatus.InitPartyCannotFight;
			}
			else
			if (!IsVictory(mos_team_arange.BL_RANK.B))
			{
				mTeamId = 0;
				nxtBLRStatus = CanFightCheck(mTeamId, mBattleMode);
			}
			else
			{
				nxtBLRStatus = eBLRUIStatus.InitTeamSelect;
			}
			SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
	} // BLRUIStatusUpdateMenuSelect

	/// <summary>
	/// メニュー選択クリア
	/// </summary>
	private void BLRUIStatusTermMenuSelect()
	{
		// Runs whichever branch set nxtBLRStatus: it unlocks input and closes the menu, the close
		// button and the message window before forwarding.
		UICamera.UnlockInput(gameObject.name);
		menuWindow.Close();
		closeBtn.Close(0);
		MessageWindowUtility.Close(true);

		SetNextStatus(nxtBLRStatus);
	} // BLRUIStatusTermMenuSelect
	#endregion

	#region[チーム選択]
	/// <summary>
	/// チーム選択初期化
	/// </summary>
	private void BLRUIStatusInitTeamSelect()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();
		// The prompt depends on the mode: offset 30 for the arena and 35 for the own-team match.
		if (eBattleMode.BattleLoad == mBattleMode)
		{
			mMsgNoList.Add(mMsgBaseNo + (int)eMES_NO.WHICH_TEAM_ENTRY);
		}
		else
		{
			mMsgNoList.Add(mMsgBaseNo + (int)eMES_NO.WHICH_TEAM_MATCH);
		}
		mMsgNo = mMsgNoList.ToArray();
		
		// Same menu window with its Team labels, where High and Low stand for team 0 and team 1.
		menuWindow.Open(iReceptionMenuWindow.eLabelSetting.Team);
		closeBtn.Open(0);
		MessageWindowUtility.Open(this.mMsgNo, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
		
		SetNextStatus(eBLRUIStatus.UpdateTeamSelect);
	} // BLRUIStatusInitTeamSelect
	
	/// <summary>
	/// チーム選択制御
	/// </summary>
	private void BLRUIStatusUpdateTeamSelect()
	{
		if (closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			UICamera.LockInput(gameObject.name);
			mFinMode = eFinMode.Cancel;
			nxtBLRStatus = eBLRUIStatus.InitFin;
			SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (menuWindow.PressBtn != eReceptionMenuPressBtn.None)
		{
			// Any button other than None is accepted; High sets team 0, Low sets team 1, and any
			// other value keeps the previous mTeamId.
			UICamera.LockInput(gameObject.name);

			// チーム選択
			if (menuWindow.PressBtn == eReceptionMenuPressBtn.High)
			{
				mTeamId = 0;
			}
			else
			if (menuWindow.PressBtn == eReceptionMenuPressBtn.Low)
			{
				mTeamId = 1;
			}

			// チームが戦えるかチェック
			nxtBLRStatus = CanFightCheck(mTeamId, mBattleMode);

			// Leaves through TermMenuSelect, which also unlocks input and closes the menu, the
			// close button and the message window.
			SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
	} // BLRUIStatusUpdateTeamSelect
	
	/// <summary>
	/// チーム選択クリア
	/// </summary>
	private void BLRUIStatusTermTeamSelect()
	{
		// Unlocks input and closes the menu and the close button, but unlike TermMenuSelect it
		// leaves the message window open.
		UICamera.UnlockInput(gameObject.name);
		menuWindow.Close();
		closeBtn.Close(0);
		
		SetNextStatus(nxtBLRStatus);
	} // BLRUIStatusTermTeamSelect
	#endregion

	#region[ランクリスト表示]
	/// <summary>
	/// ランクリスト表示初期化
	/// </summary>
	private void BLRUIStatusInitRankSelect()
	{
		// リスト表示制御クラスを初期化
		ctrlRanlList.Init();
		
		SetNextStatus(eBLRUIStatus.UpdateRankSelect);
	} // BLRUIStatusInitRankSelect
	
	/// <summary>
	/// ランクリスト表示制御
	/// </summary>
	private void BLRUIStatusUpdateRankSelect()
	{
		// CtrlRankList runs the rank list and returns true when it is done; this status keeps
		// polling until then.
		if(ctrlRanlList.Update()){
			// 終了処理準備へ移行
			SetNextStatus(eBLRUIStatus.TermRankSelect);
		}
	} // BLRUIStatusUpdateRankSelect
	
	/// <summary>
	/// ランクリスト表示クリア
	/// </summary>
	private void BLRUIStatusTermRankSelect()
	{
		// Rank selection ends by going straight to Close, with no farewell message.
		SetNextStatus(eBLRUIStatus.Close);
	} // BLRUIStatusTermRankSelect
	#endregion

	#region[戦闘対決確認前のカットイン表示]

	/// <summary>
	/// 対決確認初期化
	/// </summary>
	private void BLRUIStatusInitPartyReadyMes()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		// Before rank B is won there was no team choice, so message 110 is shown without a tag;
		// after that, tag 0 gets the chosen team's name for message 36.
		if (!IsVictory(mos_team_arange.BL_RANK.B))
		{
			// 挑戦無し
			mMsgNoList.Add(mMsgBaseNo
				+ (int)eMES_NO.READY_MATCH_TEAM1);
		}
		else
		{
			// チーム名をタグに設定
			MessageWindowUtility.SetTagString(0, dq_main.SaveData.MonsterTeam.GetTeamName(mTeamId));
			mMsgNoList.Add(mMsgBaseNo
				+ (int)eMES_NO.READY_MATCH_SELECT);
		}

		mMsgNo = mMsgNoList.ToArray();
		
		SetNextStatus(eBLRUIStatus.UpdatePartyReadyMes);
	} // BLRUIStatusInitPartyReadyMes
	
	/// <summary>
	/// 対決確認前のカットイン制御
	/// </summary>
	private void BLRUIStatusUpdatePartyReadyMes()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				mMsgNo
				, false
				, MessageWindow.Style.MessageWithSelect2
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			// 対決確認メッセージ
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				// Yes leads to the start-of-match message; No ends with Cancel, which InitFin
				// shows as offset 11.
				nxtBLRStatus = eBLRUIStatus.InitPartyFight;
			}
			// 取り消し
			else
			{
				mFinMode = eFinMode.Cancel;
				nxtBLRStatus = eBLRUIStatus.InitFin;
			}
			
			SetNextStatus(eBLRUIStatus.TermPartyReadyMes);
		}
	} // BLRUIStatusUpdatePartyReadyMes
	
	/// <summary>
	/// 対決確認前のカットインクリア
	/// </summary>
	private void BLRUIStatusTermPartyReadyMes()
	{
		SetNextStatus(nxtBLRStatus);
	} // BLRUIStatusTermPartyReadyMes
	#endregion[対決確認前のメッセージ表示]

	#region[火花確認]

	/// <summary>
	/// 火花確認初期化
	/// </summary>
	private void BLRUIStatusInitPartyFight()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		// 対決開始メッセージ
		mMsgNoList.Add(mMsgBaseNo
			+ (int)eMES_NO.RETS_GO_TEAM_MATCH);

		// Offset 112, for example 17112 before rank S.
		mMsgNo = mMsgNoList.ToArray();
		
		SetNextStatus(eBLRUIStatus.UpdatePartyFight);
	} // BLRUIStatusInitPartyFight
	
	/// <summary>
	/// 火花確認制御
	/// </summary>
	private void BLRUIStatusUpdatePartyFight()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				mMsgNo
				, false
				, MessageWindow.Style.MessageClick
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			SetNextStatus(eBLRUIStatus.TermPartyFight);
		}
	} // BLRUIStatusUpdatePartyFight
	
	/// <summary>
	/// 火花確認クリア
	/// </summary>
	private void BLRUIStatusTermPartyFight()
	{
		// 選択したチームとの対決を決定
		mos_team_arange.DecideMyTeamBtl(mTeamId);

		// Reached only after DecideMyTeamBtl has registered the match for mTeamId; the desk then
		// closes without a farewell message.
		SetNextStatus(eBLRUIStatus.Close);
	} // BLRUIStatusTermPartyFight
	#endregion[火花確認]

	#region[回収不可能メッセージ]

	/// <summary>
	/// 帰還不可能メッセージ初期化
	/// </summary>
	private void BLRUIStatusInitTeamCannotFight()
	{
		// Only the tag is set here; mMsgNo already holds the cannot-fight message, and tag 0 gets
		// the name of mTeamId's team.
		MessageWindowUtility.SetTagString(0, dq_main.SaveData.MonsterTeam.GetTeamName(mTeamId));
		SetNextStatus(eBLRUIStatus.UpdateTeamCannotFight);
	} // BLRUIStatusInitTeamCannotFight
	
	/// <summary>
	/// 帰還不可能メッセージ制御
	/// </summary>
	private void BLRUIStatusUpdateTeamCannotFight()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				mMsgNo
				, false
				, MessageWindow.Style.MessageClick
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			SetNextStatus(eBLRUIStatus.TermTeamCannotFight);
		}
	} // BLRUIStatusUpdateTeamCannotFight

	/// <summary>
	/// 選択隊が戦えない場合のメッセージ表示クリア
	/// </summary>
	private void BLRUIStatusTermPartyCannotFight()
	{
		// Both cannot-fight paths close the desk directly and skip the farewell of InitFin.
		SetNextStatus(eBLRUIStatus.Close);
	} // BLRUIStatusTermPartyCannotFight
	#endregion[帰還不可能メッセージ]

	#region[選択隊が戦えない場合のメッセージ表示]

	/// <summary>
	/// 選択隊が戦えない場合のメッセージ表示初期化
	/// </summary>
	private void BLRUIStatusInitPartyCannotFight()
	{
		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		// 瀕死の為、たたかえない
		mMsgNoList.Add(mMsgBaseNo
			+ (int)eMES_NO.BUT_DIED);

		// Offset 100, for example 17100 before rank S or 17600 after.
		mMsgNo = mMsgNoList.ToArray();
		
		SetNextStatus(eBLRUIStatus.UpdatePartyCannotFight);
	} // BLRUIStatusInitPartyCannotFight
	
	/// <summary>
	/// 選択隊が戦えない場合のメッセージ表示制御
	/// </summary>
	private void BLRUIStatusUpdatePartyCannotFight()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				mMsgNo
				, false
				, MessageWindow.Style.MessageClick
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			SetNextStatus(eBLRUIStatus.TermPartyCannotFight);
		}
	} // BLRUIStatusUpdatePartyCannotFight
	
	/// <summary>
	/// 帰還不可能メッセージクリア
	/// </summary>
	private void BLRUIStatusTermTeamCannotFight()
	{
		SetNextStatus(eBLRUIStatus.Close);
	} // BLRUIStatusTermTeamCannotFight
	#endregion[選択隊が戦えない場合のメッセージ]

	#region[終了表示]

	/// <summary>
	/// 終了メッセージ初期化
	/// </summary>
	private void BLRUIStatusInitFin()
	{
		// The money window and close button close before the farewell, so only the message is left
		// on screen.
		moneyWindow.Close(0);
		closeBtn.Close(0);

		mMsgNoList.Clear();
		mMsgNoList.TrimExcess();

		// Cancel, set by the close button or by declining the match, shows offset 11; ComeAgain,
		// set by declining the rank F question, shows offset 21.
		switch (mFinMode)
		{
			// 取り消し
			case eFinMode.Cancel:
				mMsgNoList.Add(
					mMsgBaseNo
					+ (int)eMES_NO.CANCEL_RANK_F_B);
				break;
			// またきてね
			case eFinMode.ComeAgain:
				mMsgNoList.Add(
					mMsgBaseNo
					+ (int)eMES_NO.CANCEL_RANK_F_A);
				break;
		}

		mMsgNo = mMsgNoList.ToArray();
		
		SetNextStatus(eBLRUIStatus.UpdateFin);
	} // BLRUIStatusInitFin
	
	/// <summary>
	/// 終了メッセージ制御
	/// </summary>
	private void BLRUIStatusUpdateFin()
	{
		// メッセージ表示
		if (MessageWindowUtility.MessageBox(
				mMsgNo
				, false
				, MessageWindow.Style.MessageClick
				, MessageWindow.Style.None
				, MessageWindow.Position.Upper
				, false
				, true
				, true))
		{
			SetNextStatus(eBLRUIStatus.TermFin);
		}
	} // BLRUIStatusUpdateFin

	/// <summary>
	/// 終了メッセージクリア
	/// </summary>
	private void BLRUIStatusTermFin()
	{
		SetNextStatus(eBLRUIStatus.Close);
	} // BLRUIStatusTermFin
	#endregion

	/// <summary>
	/// 画面を消す
	/// </summary>
	private void BLRUIStatusClose()
	{
		// Closes the parts still open on every path; menuWindow and rankListWindow are not closed
		// here but are destroyed in the next step.
		moneyWindow.Close(0);
		closeBtn.Close(0);
		MessageWindowUtility.Close(true);
		
		SetNextStatus(eBLRUIStatus.Destroy);
	}

	/// <summary>
	/// 画面を削除
	/// </summary>
	private void BLRUIStatusDestroy()
	{
		// ウインドウが終わるまで
		if (closeBtn.IsMove) { return; }
		if (moneyWindow.IsMove) { return; }
		if (menuWindow.IsMove) { return; }
		if (rankListWindow.IsMove) { return; }

		// Reached only when no window is still moving; each early return above keeps the status at
		// Destroy, so the check repeats.
		closeBtn.Destroy();
		moneyWindow.Destroy();
		menuWindow.Destroy();
		rankListWindow.Destroy();

		// ウインドウがなくなるまで
		while (closeBtn.IsCreateWindow) { }
		while (moneyWindow.IsCreateWindow) { }
		while (menuWindow.IsCreateWindow) { }
		while (rankListWindow.IsCreateWindow) { }

		SetNextStatus(eBLRUIStatus.Term);
	}

	/// <summary>
	/// 画面を削除
	/// </summary>
	private void BLRUIStatusTerm()
	{
		// Undoes Start's HideAll request and then asks for the Talk hide; the steps below pair
		// with TalkMsgManager.Init, base.Begin and PushInterface from setup.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);

		NGUITools.Destroy(gameObject);

		// 最後にレンダリングテクスチャ無効
		App.captureNGUI.Disable();

		TalkMsgManager.Exit();

		base.End();
		
		TermPhysicalButtonManager();
	} // BLRUIStatusTerm

	/// <summary>
	/// ランク挑戦可能かどうか制御
	/// </summary>
	/// <param name="team_id">チームＩＤ</param>
	/// <param name="battle_mode">戦闘モード</param>
	/// <returns>ステータス</returns>
	private eBLRUIStatus CanFightCheck(int team_id, eBattleMode battle_mode)
	{
		// This local shadows the field nxtBLRStatus; callers store the returned status in the
		// field themselves.
		eBLRUIStatus nxtBLRStatus;

		// チームが選択可能
		if (dq_main.SaveData.MonsterTeam.EnableCallTeam(team_id))
		{
			// 強敵チーム認証ならランク選択へ
			if (battle_mode == eBattleMode.BattleLoad)
			{
				// With a callable team, arena mode goes to rank selection and own-team mode goes
				// to the match confirmation.
				nxtBLRStatus = eBLRUIStatus.InitRankSelect;
			}
			// 自陣との対決なら対決確認へ
			else
			{
				nxtBLRStatus = eBLRUIStatus.InitPartyReadyMes;
			}
		}
		// チームが外出中の場合
		else
		{
			// Side effect: puts offset 120 into mMsgNo so InitTeamCannotFight can show it; callers
			// move to the returned status without rebuilding mMsgNo.
			mMsgNo = new int[]{ mMsgBaseNo + (int)eMES_NO.CANNOT_FIGHT };
			nxtBLRStatus = eBLRUIStatus.InitTeamCannotFight;
		}
		return nxtBLRStatus;
	} // CanFightCheck

	/// <summary>
	/// 選択隊が出戦可能かどうか
	/// </summary>
	private bool IsDeadInParty()
	{
		// Checks party slots from 0 up to GetCurrentPartyPlayerNum, which is read again on each
		// pass, and stops at the first dead member; an empty party gives false.
		for (int iPlayerIndex = 0; iPlayerIndex < TouchGameUtility.GetCurrentPartyPlayerNum(); iPlayerIndex++)
		{
			// 瀕死のメンバーがいる
			if (GUIUtility.IsPlayerIndexDead(iPlayerIndex)) { return true; }
		}
		return false;
	} // IsDeadInParty

	/// <summary>
	/// Destroy内部処理
	/// </summary>
	protected override void OnDestroyInner()
	{
		// References are dropped only when the memory-leak measure flag is on; base.OnDestroyInner
		// runs in both cases.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			closeBtn = null;
			moneyWindow = null;
			menuWindow = null;
			rankListWindow = null;

			ctrlRanlList = null;

			mMsgNo = null;

			if (mMsgNoList != null)
			{
				mMsgNoList.Clear();
				mMsgNoList = null;
			}
		}

		base.OnDestroyInner();
	} // OnDestroyInner

	/// <summary>
	/// 物理ボタン処理（OnClick）
	/// </summary>
	public void	OnClickPhysicalBackButton()
	{
		// The back button only logs; it never changes the status.
		UIDebug.Log("Press Physical BackButton.");
	} // OnClickPhysicalBackButton

	/// <summary>
	/// クイット画面を開いて良いか
	/// </summary>
	/// <returns></returns>
	public bool CanOpenQuitDialog()
	{
		bool	can_open = true;

		// The quit dialog is refused while the close button is open or moving, during rank
		// selection if CtrlRankList refuses, and from Close onward, where statuses whose value is
		// at least Close count as closing.
		if (closeBtn.IsOpen || closeBtn.IsMove) { return false; }	//!< 操作不能中ならダメ！
		if ((currentStatus == eBLRUIStatus.UpdateRankSelect) && !ctrlRanlList.CanOpenQuitDialog()) { return false; }	//!< ランク表示中はリスト側の判定に従う
		if (currentStatus >= eBLRUIStatus.Close) { return false; }

		return can_open;
	} // CanOpenQuitDialog

	/// <summary>
	/// 物理ボタンの初期化
	/// </summary>
	void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	} // InitPhysicalButtonManager

	/// <summary>
	/// 物理ボタンの終了処理
	/// </summary>
	void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	} // TermPhysicalButtonManager
} // iBattleLoadReceptionUI
