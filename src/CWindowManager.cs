/*
 * Tracks up to 16 message windows, each slot with a draw level and an active level, against a
 * current draw level and a current active level. BeginClip lowers both current levels by a number
 * of windows and starts a message clip. StepClip_2, polled during the clip, calls EndClip once
 * dq_mes reports the clip is over. EndClip zeroes each slot whose level is now above the current
 * one; when the slots were assigned as CDQMes, it also calls SetNoneActive(false) on them and puts
 * back a saved cursor row.
 */
using UnityEngine;

public class CWindowManager : CppClass
{
	protected const int MENU_MES_NUM = 16;

	/// <summary>
	/// Set by BeginClip and cleared by EndClip; while it is set, further BeginClip calls are
	/// ignored.
	/// </summary>
	protected bool			clip_start_flag;			//クリップ開始直後か？
	// メッセージクリアに関するデータ
	protected CMessage[]	pMessage = new CMessage[MENU_MES_NUM];		//クリアするメッセージ
	protected short[]		ActiveLevel = new short[MENU_MES_NUM];
	protected short[]		DrawLevel = new short[MENU_MES_NUM];
	/// <summary>
	/// Nonzero once AssignClipDQMes(array) has run, which tells EndClip and InitClipInfo to treat
	/// the slots as CDQMes.
	/// </summary>
	protected byte			assign_mode;
	protected short			DrawLevelNow;
	protected short			ActiveLevelNow;
	protected short			SubLevel;

	public CWindowManager(){
		Initialize();
	}

	// デバッグ用だがゲーム中でも使われている処理 ------
	// クリップに入ります
	// sublevel は戻るウィンドウの枚数…２で２個戻る
	// このメソッドが呼ばれると BeginMessageClip が呼ばれる
	public void BeginClip(int sublevel){
		if(!clip_start_flag){
			SubLevel = (short)sublevel;
			clip_start_flag = true;
			// Both levels drop by sublevel and clamp at zero, e.g. DrawLevelNow 3 with sublevel 2
			// gives 1, and with sublevel 5 gives 0.
			DrawLevelNow -= SubLevel;	//プチ描画レベルを減らす
			if(DrawLevelNow < 1){
				DrawLevelNow = 0;
			}
			ActiveLevelNow -= SubLevel;	//操作レベルを減らす
			if(ActiveLevelNow < 1){
				ActiveLevelNow = 0;
			}
			dq_mes.BeginMessageClip(-76);
		}
	}

	// デバッグ用だがゲーム中でも使われている処理 ------
	public int EndClip(){
		clip_start_flag = false;	//フラグを戻す
		int i = 0;
		for(;i<MENU_MES_NUM;i++){
			if(DrawLevelNow < DrawLevel[i]){	//変化する可能性があれば再チェック
				DrawLevel[i] = 0;		//メッセージの描画外す
			}
		}

		i = 0;
		for(; i < MENU_MES_NUM;i++){
			if(ActiveLevelNow < ActiveLevel[i]){	//変化する可能性
				ActiveLevel[i] = 0;
				if(pMessage[i] != null){
					if (assign_mode != 0) {
						// デフォルトファンクションキーガイドの処理
						(pMessage[i] as CDQMes).SetNoneActive(false);
						// その子供のウィンドウを開いた時遷移する可能性
						if (0 <= (pMessage[i] as CDQMes).in_active_recover_sel) {
							pMessage[i].SetInactiveCursorPos(-1, -1);        // 使うと時々まずい結果が発生する
							pMessage[i].NowCursorGyou = (pMessage[i] as CDQMes).in_active_recover_sel;
						}
					}
				}
			}
		}
		return 1;
	}

	// デバッグ用だがゲーム中でも使われている処理 ------
	public int	GetNowLv() {
		return ActiveLevelNow;
	}

	// デバッグ用だがゲーム中でも使われている処理 ------
	public bool IsClip(){
		return clip_start_flag;
	}

	// デバッグ用処理
	public void WinNextState(uint open_bit,uint active_bit,int arg_lv = -1) {
	}

	// デバッグ用だがゲーム中でも使われている処理 ------
	public void WinPrevState(int prev_num = 1) {
		BeginClip(prev_num);
	}

	// デバッグ用処理
	public void WinPrevSet(int lv){
		// Goes back by the difference from the current draw level, e.g. level 4 with lv 1 clips
		// back 3 windows; an lv at or above the current level does nothing.
		int num = (int)DrawLevelNow-(int)lv;
		if(num < 1){
			return;
		}
		WinPrevState(num);
	}

	// デバッグ用処理 直接ウィンドウの状態を指定します... 階層を指定
	public void WinPrevInstant(int lv) {	//直接的な状態表現を作る
		DrawLevelNow = (short)lv;
		ActiveLevelNow = (short)lv;
		EndClip();
	}

	// デバッグ用処理
	public void WinPrevInstantP(int rev){
		// Counts back from the active level, not the draw level, e.g. active level 2 with rev 3
		// gives 0.
		int lv = GetNowLv() - rev;
		if(lv < 0){
			lv = 0;	//マイナスにさせない
		}
		WinPrevInstant(lv);
	}

	// デバッグ用だがゲーム中でも使われている処理 -------
	// クリップ中にタスクから呼び出されて処理をさせる
	public int StepClip_2() {
		// Returns 1 while the message clip runs, 2 on the step that ends it, and 0 when no clip is
		// pending.
		if (dq_mes.CheckMessageClipNow() == true) {
			return 1;
		}
		// クリップ終了処理
		if (clip_start_flag == true) {
			EndClip();
			return 2;
		}
		return 0;
	}

	// MESSAGEが割り当てられているのかを調べる
	public int BeAssigned(CMessage mes) {
		if (mes == null) return -1;
		for (int i = 0; i < MENU_MES_NUM; i++) {
			if (mes == pMessage[i]) return i;
		}
		return -1;
	}

	// デバッグ用処理
	public bool	CheckDrawMes(CMessage mes) {
		int lv = BeAssigned(mes);
		if (lv < 0) return false;
		return (DrawLevel[lv] != 0);
	}

	// デバッグ用処理
	public bool	CheckDrawMesLevel(int lv) {
		return (DrawLevel[lv] != 0);
	}

	// デバッグ用だがゲーム中でも使われている処理 -------
	// メッセージを割り当てます
	public void AssignClipMes(CMessage[] pMes) {
		int i = 0;
		// Copies entries up to the first null or 16 entries, then clears the remaining slots so
		// that no earlier assignment is left behind.
		for (i=0; (i<MENU_MES_NUM) && (pMes[i] != null); i++) {
			pMessage[i] = pMes[i];
		}
		for (; i < MENU_MES_NUM; i++) {
			pMessage[i] = null;
		}
	}

	// デバッグ用だがゲーム中でも使われている処理 -------
	public void AssignClipDQMes(CDQMes[] pMes) {
		AssignClipMes(pMes);
		assign_mode = 1;
	}

	// デバッグ処理
	public void AssignClipDQMes(int id, CDQMes pMes) {
		if ((id < 0) ||(MENU_MES_NUM <= id)) return;
		pMessage[id] = pMes;
	}

	// デバッグ用だがゲーム中でも使われている処理 -------
	// クリップ処理の初期化
	public void InitClipInfo() {
		// Resets the levels and cursors but keeps the assigned messages and assign_mode;
		// Initialize clears those as well.
		clip_start_flag = false;
		DrawLevelNow 	= 0;

		int i;
		for (i = 0; i < MENU_MES_NUM; i++) {
			DrawLevel[i] = 0;
		}
		ActiveLevelNow	= 0;
		for (i = 0; i < MENU_MES_NUM; i++) {
			ActiveLevel[i] = 0;
		}
		for (i = 0; i < MENU_MES_NUM; i++) {
			if (pMessage[i] != null) {
				pMessage[i].SetInactiveCursorPos(-1, -1);
				if (assign_mode != 0) {
					CDQMes pMes = pMessage[i] as CDQMes;
					Debug.Assert(pMes != null);
					pMes.SetNoneActive(false);
				}
			}
		}
		SubLevel		= 0;
	}

	// デバッグ処理…だけど、消す確実性がないのでリリース時は注意..
	// 不正な消去がある＝だめよ。もし必要なら再設計・・泣くよ
	public virtual void Initialize() {
		clip_start_flag = false;
		assign_mode = 0;
		for (int i = 0; i < pMessage.Length; i++) {
			pMessage[i]= null;
		}
		DrawLevelNow 	= 0;
		ActiveLevelNow 	= 0;
		SubLevel		= 0;
		for (int i = 0; i < ActiveLevel.Length; i++) {
			ActiveLevel[i] = 0;
		}
		for (int i = 0; i < DrawLevel.Length; i++) {
			DrawLevel[i] = 0;
		}
	}
}
