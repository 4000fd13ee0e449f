/*
 * Static helpers for the game's message windows. Factory methods build CMessage objects from byte
 * or string tables, and ConvertStringDQ replaces hero-name tokens with the player's name. A single
 * pending system message is stored, counted down each frame and then opened. Other helpers animate
 * a vertical clip line, run a yes/no prompt through Init, Loop and End calls, show money or casino
 * coins in one shared window, and keep a field status display on until input closes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class dq_mes {
	public const int	MES_OPEN_TIME_DEF = 75;

	public const int	SYSMES_INFO_NUM = 1;

	//	DQ独自 スタンプでの金額表示
	public const int	MONEY_BOARD_PUTY = 20;
	public const int	MONEY_BOARD_PUTH = 40;
	public const int	MONEY_PUTW = 140;
	public const int	MONEY_PUTY = MONEY_BOARD_PUTY;

	static int	g_yesno_mes_select;

	static sbyte sysmes_info_cnt;
	static SYSMES_INFO[] sysmes_info = new SYSMES_INFO[SYSMES_INFO_NUM];

	static short MessageClipY;
	static short MessageClipYStep;
	static bool MessageClipFlag;
	static sbyte MessageClipY_Wait;

	static CMessage g_yesno_mes;

	static bool DQMoneyDispFlag = false;
	static CDQMes DQMoneyMes;

	static bool	cmd_sts_on_flag;
	static short cmd_sts_off_wait_counter;

	/// <summary>
	/// Right edge minus window width minus margin; with a 1280-wide screen this is 1280 - 140 - 20
	/// = 1120.
	/// </summary>
	public static int	MONEY_PUTX {	get {	return mglib.mgGetDrawManager().GetScreenWidth() - MONEY_PUTW - MONEY_BOARD_PUTY;	}	}

	private struct DQMES_TRANS_INFO {
		public string	_str;
		public byte		_str_len;
	};

	/// <summary>
	/// Scanned in order until the empty last entry, whose null _str ends the search; _str_len is
	/// the number of characters compared.
	/// </summary>
	static readonly DQMES_TRANS_INFO[] analyze_sp_code_tbl = new DQMES_TRANS_INFO[] {
		new DQMES_TRANS_INFO {_str = "○強主○", _str_len = 4},
		new DQMES_TRANS_INFO {_str = "<Cap><hero>", _str_len = 11},
		new DQMES_TRANS_INFO {_str = "<hero>", _str_len = 6},
		new DQMES_TRANS_INFO {},
	};

	public static CMessage CreateCMes(mgCStack stack, int texb, BytePtr buff, IMessageControl msgCtrl) {
		CMessage msg = new CMessage(msgCtrl);
		msg.InitAll();
		msg.Preset(0);
		msg.SetAutoLinefeedNum();
		// create string table
		Debug.Assert(buff.pos == 0);
		msg.SetBuff(buff.bytes);
		return msg;
	}

	public static CMessage CreateCMesFromOuter(mgCStack stack, int texb, CMsgString[] buff, IMessageControl msgCtrl) {
		CMessage msg = new CMessage(msgCtrl);
		msg.InitAll();
		msg.Preset(0);
		msg.SetAutoLinefeedNum();
		// create string table
		msg.SetBuff(buff);
		return msg;
	}

	public static CMessage CreateCMes(mgCStack stack, int texb, CMsgString[] buff, IMessageControl msgCtrl) {
		CMessage msg = new CMessage(msgCtrl);
		msg.InitAll();
		msg.SetAutoLinefeedNum();
		// create string table
		msg.SetBuff(buff);
		return msg;
	}

	public static void ConvertStringDQ(string src_b, out string dst_b) {
		dst_b = string.Empty;
		if (src_b == null || dst_b == null) {
			return;
		}

		int bytelen = src_b.Length;
		string src_p = src_b;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// i advances by one character or by a whole token while j counts iterations, so the loop
		// runs at most Length times.
		for (int i = 0, j = 0; i < bytelen && j < bytelen; j++) {
			int ii = 0;
			bool has_string = false;
			foreach (var list in analyze_sp_code_tbl) {
				if (list._str == null)
					break;
				// Compares the first _str_len characters at position i, so a token is found
				// anywhere in the text.
				if (Conversion.strncmp(src_p.Substring(i), list._str, list._str_len) == 0) {
					ii = list._str_len;
					has_string = true;
					break;
				}
			}

			if (has_string) {
				// The token is skipped entirely; for "<hero>は" with a 4-letter name, i jumps from
				// 0 to 6 and 4 name characters are appended.
				i += ii;

				string player_name = dq_main.SaveData.UserData.GetName(0);
				string v = String.Empty;
				// The appended characters come from the language-converted name, but their count
				// is the stored name's length.
				lang_func.ConvertNameLang(player_name, ref v);
				string name = v;
				int namelen = player_name.Length;
				for (int count = 0; count < namelen; count++) {
					builder.Append(name[count]);
				}
			} else {
				builder.Append(src_p[i]);
				i++;
			}
		}

		// The output is explicitly terminated, so callers receive a trailing '\0' character.
		builder.Append('\0');
		dst_b = builder.ToString();
	}

	public static bool check_used_message(CMessage mes)
	{
		if (!mes)
		return false;
		// Only -1 and negative values other than -2 count as free; OpenSystemMessInfo sets -1 just
		// before building a window.
		if (mes.MakeMesNo > -1 || mes.MakeMesNo == -2)
		return true;
		return false;
	}

	public static void InitSystemMessInfo() {
		// -1 marks that nothing has been entered yet; EnterSystemMessInfo turns it into slot 0.
		sysmes_info_cnt = -1;

		for (int i = 0; i < SYSMES_INFO_NUM; i++) {
			// Slots are created lazily here, so this must run before Enter or Step touches
			// sysmes_info.
			if (sysmes_info[i] == null)
				sysmes_info[i] = new SYSMES_INFO();
			sysmes_info[i].Init();
		}
	}

	//	トレジャー メッセージ情報待機
	public static void EnterSystemMessInfo(SYSMES_INFO info) {
		if (sysmes_info_cnt < 0)
			sysmes_info_cnt = 0;

		// With a single slot the index wraps back to 0, so a newer entry overwrites an unopened
		// one.
		info.CopyTo(sysmes_info[sysmes_info_cnt]);

		sysmes_info_cnt++;
		if (sysmes_info_cnt >= SYSMES_INFO_NUM)
			sysmes_info_cnt = 0;
	}

	public static bool StepSystemMessInfo(dqCScene scene, out SYSMES_INFO info) {
		info = null;
		for (int i = 0; i < SYSMES_INFO_NUM; i++) {
			SYSMES_INFO pi = sysmes_info[i];
			// mes_cls_no of 0 or more marks a pending entry; -1 marks an empty slot.
			if (pi.mes_cls_no >= 0) {
				CMessage msg = scene.GetMessage(pi.mes_cls_no);
				// While the target window is in use, the countdown pauses unless direct is
				// nonzero.
				if (check_used_message(msg)   && pi.direct == 0)
					continue;

				pi.open_wait--;
				if (pi.open_wait <= 0) {
					// 開放確定
					info = new SYSMES_INFO();
					pi.CopyTo(info);
					// The slot is freed before the copy is returned, so each entry opens once.
					pi.mes_cls_no = -1;
					return true;
				}
			}
		}
		return false;
	}

	//	トレジャー メッセージ情報をスタート
	public static void OpenSystemMessInfo(dqCScene scene) {
		SYSMES_INFO info;
		if (StepSystemMessInfo(scene, out info)) {
			CMessage msg = scene.GetMessage(info.mes_cls_no);
			if (msg) {
				// The file buffer is cleared so that MakeMesWin uses mes_no with the item, value
				// and string slots set below.
				msg.SetMesFileBuff((byte[])null, 0);
				msg.SetWindowMode((int)CMessage.WINDOW_MODE.SYSMES);
				msg.ShippoOn(false);
				msg.AbsFukidashiPosSet(2);
				msg.DrawOkuri = false;

				int i;
				for (i = 0; i < 3; i++) {
					msg.SetItemNo(i, info.item_no[i]);
				}

				for (i = 0; i < 3; i++) {
					msg.SetValue(i, info.value[i], 0);
				}

				for (i = 0; i < 3; i++) {
					if (info.m_buff[i] != null) {
						msg.SetStr(i, info.m_buff[i]);
					}
				}

				msg.SetWindowCloseFlg(true);
				msg.MakeMesNo = -1;
				msg.MakeMesWin(info.mes_no);
				// IsSysMessageActive treats a positive AutoCloseCnt as an open window.
				msg.AutoCloseCnt = info.close_frame;
			}
		}
	}

	public static void InitMessageClip() {
		MessageClipY = 0;
		MessageClipYStep = -2;
		MessageClipFlag = false;
		MessageClipY_Wait = 0;
	}
	public static void BeginMessageClip(int add = -32) {
		mgCDrawManager dm = mglib.mgGetDrawManager();
		// Starts at the bottom pixel row and moves upward by MessageClipYStep each step.
		MessageClipY = (short)(dm.GetScreenHeight() - 1);
		MessageClipYStep = (short)add;
		if (MessageClipYStep > 0) {
			// A positive step would move downward and never end, so it is replaced by -2.
			MessageClipYStep = -2;
		}
		MessageClipFlag = true;
		MessageClipY_Wait = 0;
	}
	public static void StepMessageClip() {
		if (MessageClipFlag != false) {
			if (MessageClipY_Wait != 0) {
				// The clip ends one step after reaching 0, so Y = 0 is reported for one frame.
				MessageClipY = 0;
				MessageClipFlag = false;
				MessageClipY_Wait = 0;
			} else {
				// With height 720 and step -32, Y goes 719, 687, and so on; the 23rd step gives
				// -17, which is clamped to 0.
				MessageClipY += MessageClipYStep;
				if (MessageClipY < 0) {
					MessageClipY_Wait = 1;
					MessageClipY = 0;
				}
			}
		}
	}
	public static bool CheckMessageClipNow() {
		return MessageClipFlag;
	}
	public static int GetMessageClipY() {
		if (MessageClipFlag != false) return MessageClipY;

		mgCDrawManager dm = mglib.mgGetDrawManager();
		// When no clip is running, the full screen height is reported.
		return (dm.GetScreenHeight() - 1);
	}

	public static void InitYesNoMessage(CMessage a_mes) {
		g_yesno_mes = a_mes;
		g_yesno_mes_select = 0;

		if (g_yesno_mes) {
			g_yesno_mes.SetWindowMode ((int)CMessage.WINDOW_MODE.SMALL);
			g_yesno_mes.SetDQWinCP(.85f, .65f);
			// Two lines, one per option; option 0 is the first line.
			string mes = dq_menu.GetCommandString(10080) + "\n" +dq_menu.GetCommandString(10081);
			g_yesno_mes.MakeMesWin(mes);
			g_yesno_mes.SetCursorGyou(-1);
			g_yesno_mes.SetCursorGyou(0);
			g_yesno_mes.SetDrawSpeed(0f);
			dq_sound.SystemSePlay((int)SEQ_SE.SYS_CURSOR);

			menuutil.DqSetMenuKeyCtrlEnv(4);
			//	ループ入力を取る前掃除
			float mx,my;
			// Reading the input volume first clears stale stick input before the loop-key state is
			// reset.
			dq_ctrl_ext.GetCtrlInputVolume(out mx, out my, false);
			menuutil.InitLoopInputKey();
			//	カーソルキーが押されたまま呼び出された場合はループをキャンセル
			if (input.GamePad.On(CTRLTYPE.LEFT) ||
				input.GamePad.Down((uint)CTRLTYPE.LEFT) ||
				my < 0) {
				// A held left key or a negative vertical input stops key repeat, so the cursor
				// doesn't move on its own.
				menuutil.KeyInputLoopStopOrder(CTRLTYPE.LEFT);
			}
		}
	}
	public static int LoopYesNoMessage() {

		if (!g_yesno_mes) {
			// With no prompt, callers get the same result as choosing the first option.
			return 1;
		}

		menu_mes.dq_input_keyctrl(ref g_yesno_mes_select, 0, 1);
		// The selection wraps between 0 and 1 in both directions.
		if (g_yesno_mes_select < 0) {
			g_yesno_mes_select = 1;
		}
		if (g_yesno_mes_select > 1) {
			g_yesno_mes_select = 0;
		}
		g_yesno_mes.SetCursorGyou(g_yesno_mes_select);

		CPadControl pad = mloop.GetMainPadCtrl();

		bool ok = pad.Btn(CTRLTYPE.RETURN);
		bool cancel = pad.Btn(CTRLTYPE.CANSEL);
		if (ok) {
			dq_sound.SystemSePlay((int)SEQ_SE.SYS_ENTER);
		}
		// Returns 1 for confirm on row 0 and 2 for confirm on row 1 or for cancel; 0 means keep
		// looping.
		if (ok && g_yesno_mes_select == 0) {
			return 1;
		}
		if (cancel || ok) {
			return 2;
		}

		return 0;
	}
	public static void EndYesNoMessage() {
		if (g_yesno_mes) {
			g_yesno_mes.CloseMesWin();
		}
		// Restores the key environment that InitYesNoMessage changed to 4.
		menuutil.DqSetMenuKeyCtrlEnv(1);
		g_yesno_mes = null;
	}

	public static bool CheckBootYesNoMessage()
	{
		if (g_yesno_mes == null)
		return false;
		return true;
	}

	public static void SysMessageOff	(dqCScene scene)
	{
		if (!scene)		return;
		{	CMessage msg = scene.GetMessage((int)CMessage.MESNO.SYSTEM);
			if (msg) {
				// The counter is zeroed first so IsSysMessageActive reports false at once.
				msg.AutoCloseCnt = 0;
				msg.SetWindowCloseFlg(true);
				msg.CloseMesWin();
			}	}
	}

	public static bool IsSysMessageActive(dqCScene scene) {
		if (!scene)		return false;
		CMessage msg = scene.GetMessage((int)CMessage.MESNO.SYSTEM);
		if (!msg)		return false;
		if (msg.AutoCloseCnt > 0)
			return true;
		return false;
	}

	static void MoneyDrawUpdate()
	{
		CDQMes mes = DQMoneyMes;
		if (mes && DQMoneyDispFlag) {
			String str_money = dq_menu.GetFieldCommandString(90) + user_param.GetPartyMoney();
			// The -1 call comes before the text so the window is rebuilt with the new amount.
			mes.MakeMesWin(-1);
			mes.MakeMesWin(str_money);
		}
	}
	//	DQマネー関連
	public static void MoneyDrawSet(bool f) {
		DQMoneyDispFlag = f;
		CDQMes mes = DQMoneyMes;
		if (mes) {
			mes.SetDrawFlag(f);
			// Called after the flag is set, so text is built only when showing.
			MoneyDrawUpdate();
			mes.DQSetWinRect(MONEY_PUTX, MONEY_PUTY, MONEY_PUTW, MONEY_BOARD_PUTH);

			// The text starts 20 pixels right of the window and 9 below the margin, at (1140, 29)
			// on a 1280-wide screen.
			mes.SetAbsWinXY((short)(MONEY_PUTX + MONEY_BOARD_PUTY),
					(MONEY_BOARD_PUTY + 9));

			if (!f)
				mes.CloseMesWin();
		}
	}
	public static void MoneyDraw() {
		if (!DQMoneyDispFlag)	return;
		if (DQMoneyMes)		DQMoneyMes.DrawMes();
	}
	public static void MoneyDrawActive(bool f)
	{
		if (GetMoneyMes())
			GetMoneyMes().SetNoneActive(!f);
	}
	public static void CreateMoneyMes(mgCStack stack) {
		IMessageControl msgControl;
		// Without a scene instance, a NullMessageControl stands in so the window can still be
		// created.
		if (MoneyMessageControl.Instance != null) {
			msgControl = MoneyMessageControl.Instance;
			MoneyMessageControl.Instance.SetAutoAnimation(false);
		} else {
			msgControl = new NullMessageControl();
		}
		DQMoneyMes = new CDQMes(msgControl);
		DQMoneyMes.FontW = 17;
		// The window stays hidden until MoneyDrawSet(true).
		DQMoneyDispFlag = false;
	}

	public static bool IsMoneyMesDraw() { return DQMoneyDispFlag; }
	public static CDQMes GetMoneyMes() {
		return DQMoneyMes;
	}
	const int CCP_PUTH = 32;
	const int CCP_PUTW = 280;
	static void CoinDrawSet(bool f) {
		CDQMes mes = GetMoneyMes();
		if (mes) {
			mes.SetDrawFlag(f);
			mgCDrawManager dm = mglib.mgGetDrawManager();
			// Reuses the money window, wider and lower; at width 1280 its left edge is 1280 - 22 -
			// 280 = 978.
			mes.DQSetWinRect(dm.GetScreenWidth() - 22 - CCP_PUTW, MONEY_PUTY, CCP_PUTW, CCP_PUTH);
			menu_mes.SetMesAbs(mes,
					mes.DQWinRect.left + 12,
					mes.DQWinRect.top + 9);
			mes.FontW = 17;
			// Right-aligns the coin count in 11 characters, then appends a special-glyph control
			// code.
			string temp = String.Format("{0,11}", dq_main.SaveData.CasinoData.Coin);
			font.StrCatControlCode(ref temp, font.CONTROL.GAIJI26);
			mes.MakeMesWin(-1);
			mes.MakeMesWin(temp);

			// Shares the money flag, so MoneyDraw and IsMoneyMesDraw also cover the coin display.
			DQMoneyDispFlag = f;
		}
	}
	public static bool IsGetItemMessageSp(int item_no) {
		if (item_no == 261 ||		//	けいけんのしょ
			item_no == 264 ||		//	おうごんのかぜ
			item_no == 265)			//	かいがらのわじょう
			return true;

		return false;
	}
	public static void InitMessPlayerParam() {
		cmd_sts_on_flag = false;
		field_status.InitFieldDrawStatus();
	}
	public static void MakeMessPlayerParam() {
		//	フィールドでのみ表示させる
		cmd_sts_off_wait_counter = 0;
		cmd_sts_on_flag = true;
		float mx,my;
		dq_ctrl_ext.GetCtrlInputVolume(out mx, out my, true);
		if (mx != 0 || my != 0) {
			// If a direction is held when opening, 60 frames of grace keep the display from
			// closing at once.
			cmd_sts_off_wait_counter = 60;
		}
		field_status.SetupFieldDrawStatus();
	}

	public static bool IsMessPlayerParam() {
		return cmd_sts_on_flag;
	}

	//	表示された場合$00000001，非表示の場合0を返す．
	public static int StepMessPlayerParam() {
		if (!cmd_sts_on_flag) {
			return 0;
		}

		field_status.StepFieldDrawStatus();

		int end_check = 1;
		CPadControl pad = mloop.GetMainPadCtrl();

		float mx,my;
		dq_ctrl_ext.GetCtrlInputVolume(out mx, out my, false);
		//	十字キーが押されたら，移動が終わるまで表示を続けます．
		if (0 < cmd_sts_off_wait_counter) {
			cmd_sts_off_wait_counter--;

			if (mx == 0 && my == 0) {
				// Releasing the direction ends the grace period early, so the next direction input
				// closes the display.
				cmd_sts_off_wait_counter = 0;
			}

			//	カウンタ動作中でも決定・キャンセルが押されたら閉じる
			if (pad.Btn(CTRLTYPE.RETURN_CANSEL)) {
				end_check = 0;
			}
		} else {
			//	カウンタの時間が終わったら，十字キーの入力を調べます．
			if (mx != 0 || my != 0) {
				end_check = 0;
			}

			//	決定・キャンセルに対する応答
			if (pad.Btn(CTRLTYPE.RETURN_CANSEL)) {
				end_check = 0;
			}
		}

		// Always 1 here, so the caller sees the display as shown on the frame that closes it.
		int	ret = cmd_sts_on_flag?1:0;
		cmd_sts_on_flag = end_check == 0?false:true;
		return ret;
	}

	public static void DrawMessPlayerParam() {
		if (!cmd_sts_on_flag) return;

		//	その場に表示を開始させます(DrawParam::Initのマップへの書き込み)．
		field_status.DrawFieldDrawStatus();
	}

	///<summary>
	///<para>BOOT_DATA[]のnum_talkにセットする会話数の値と</para>
	///<para>スクリプトでのNPCTalkID[]のインデックスがリンクしてるので注意</para>
	///<para>例）ギルドに立ち寄る前なら１　寄った後なら２</para>
	///<para>バランスー（王様・前）    ０</para>
	///<para>ゴンズ（ギルド長）            １　２　</para>
	///<para>バランスー（王様・後）    ３</para>
	///<para>逃げ場すらすら　    ０　１　２　３　</para>
	///<para>としまセールスマン        ０　１</para>
	///<para>ベホマビーム　                ０　１　２</para>
	///<para>ストロングゴーレム        ０　１　２</para>
	///<para>パスキン    ０　　１（２ではない）　３</para>
	///<para>移動式カジノ団長    ０　１　２　３</para>
	///</summary>
	public static void SetNPCTalkID(int id) {
		// Stored as a short, so the ID must fit in 16 bits.
		dq_main.LastTalkNPCID = (short)id;
	}
}
