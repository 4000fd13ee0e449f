using System;
using UnityEngine;


/// <summary>
/// メニュー描画用の、汎用的なライブラリです。
/// </summary>
public static class menuutil
{
	// メニュー SE ID
	public const int MENU_SE_CUR =		-1;	// SE 移動
	public const int MENU_SE_OK =		0;	// SE 決定
	public const int MENU_SE_CANCEL =	-1;	// SE キャンセル
	public const int MENU_SE_DISABLE =	1;	// SE 実行不可
	public const int MENU_SE_WINOPEN =	3;	// SE ウインドウを開く
	public const int MENU_SE_EQUIP_HARD = 9;/// SE 装備時の強い音

	// 本を読むプレートを開く
	public const int MENU_SE_READ_BOOK  = 21;
	// 本を読むプレートを閉じる
	public const int MENU_SE_CLOSE_BOOK = 22;

	// コントローラ設定のモード
	public const int DC2_MENU_PADENV_DEFAULT	= 0; /// MOVE + OK / CANCEL
	public const int DC2_MENU_PADENV_OFF		= 1; /// MOVE
													 /// DQ8_MENU_PADENV_DEFAULT は定義しない
	public const int DQ8_MENU_PADENV_MAP		= 2; /// MOVE + Mapのカーソル移動
	public const int DQ8_MENU_PADENV_SHOPSELL	= 3; /// MOVE + OK + CANCEL + 金額 UP/DOWN
	public const int DQ8_MENU_PADENV_YESNO		= 4; /// MOVE + OK + CANCEL (DC2 Defaultと同じ)
	public const int DQ8_MENU_PADENV_FLDCMDPAGE = 5; /// MOVE + OK + CANCEL + 上下ページ送り
	public const int DQ8_MENU_PADENV_SHPCMDPAGE = 6; /// MOVE + OK + CANCEL + 上下ページ送り
	public const int DQ8_MENU_MONSTER_LIST		= 7; /// DC2_MENU_PADENV_DEFAULT + [Y]ボタン移動
	public const int DQ8_MENU_PADENV_DEFAULT_2	= 8; /// MOVE + OK(*) / CANCEL
													 /// YesNoのように、操作の方向だけを変更するもの

	/// <summary>
	/// ループ操作後に方向キーを離した時に離したキーを調べない場合
	/// </summary>
	public const int RECTLIST_KEY_LOOP_NO		= 0;	// ループ無し
	public const int RECTLIST_KEY_LOOP			= 1;	// ループ有り

	/// <summary>
	/// アライメントのバウンダリ
	/// </summary>
	private const int MENU_ALIGNMENT_SIZE = 64;

	/// <summary>
	/// 方向キーのオート連打を停止したかどうかテーブル
	/// ここでいうオート連打は、押しっぱなし連打 / 長押し連打の２つ
	/// </summary>
	static int loopkey_check;

	public static string[] Dq_MojiNumTable;


	static menuutil()
	{
		Dq_MojiNumTable = new string[] {
				"0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
	}

	/// <summary>
	/// 空の関数で置き換えるのに使うスタブ
	/// </summary>
	/// <param name="_o"></param>
	private static void MENU_PRINTF (System.Object _o)
	{
	}

	private static void M_PRINTF (System.Object _o, System.Object n)
	{
	}

	/// <summary>
	/// 空の関数で置き換えるのに使うスタブ
	/// </summary>
	/// <remarks>sが何か分からないので、変更はせずそのまま…</remarks>
	/// <param name="_o"></param>
	/// <param name="s"></param>
	private static void MENU_null (System.Object _o, System.Object s)
	{
	}
	
	/// <summary>
	/// 空の関数で置き換えるのに使うスタブ
	/// </summary>
	/// <param name="st"></param>
	/// <param name="n"></param>
	private static void M_STACK_NAME (System.Object st, System.Object n)
	{
	}

	/// <summary>
	/// ランダムを行うための乱数関数
	/// </summary>
	/// <remarks>乱数を至るところで使用しているので、役割として、int型にキャストしている。</remarks>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <param name="equal"><c>true</c>数値も含む / <c>false</c>数値は含まない</param>
	/// <returns>min から max までの整数値を返します</returns>
	public static int iRand(int min, int max, bool equal)
	{
		if (equal) {
			return UnityEngine.Random.Range(min, max + 1);
		}
		// まず、浮動小数を求める．
		float fresult = fRand(min, max, equal);

		// 返り値は整数値．
		return (int)fresult;
	}

	/// <summary>
	/// 浮動小数のランダン値を返します
	/// </summary>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <param name="equal"><c>true</c>数値も含む / <c>false</c>数値は含まない</param>
	/// <returns>min から max までの浮動小数値を返します</returns>
	public static float fRand(float min, float max, bool equal)
	{
		if (equal == false) {
			max -= 0.00003051757812f;
		}
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// ループ入力状態を検査する変数を初期化するラッパー
	/// </summary>
	public static void InitLoopInputKey()
	{
		menuutil.loopkey_check = 0;
	}

	/// <summary>
	/// 指定されたpadがループしているかを調べる
	/// ループしていた場合、フラグを立てて送る
	/// </summary>
	/// <param name="id">PAD ID</param>
	/// <returns>true : ループ停止した / false : ループしていない</returns>
	public static bool KeyInputLoopStop(int id)
	{
		if (input.GamePad.GetAutoRepeatStatus( (uint)id) != 0)
		{
			menuutil.loopkey_check |= id;
			return true;
		}
		return false;
	}

	/// <summary>
	/// draw/mngame/mn_sinput.c #6402 で呼ばれている，KeyInputLoopStop() のラッパー関数
	/// </summary>
	/// <remarks>KeyInputLoopStop() は、指定されたpadがループしているかを調べる / ループしていた場合、フラグを立てて送る</remarks>
	/// <param name="id"></param>
	/// <returns></returns>
	public static int KeyInputLoopStopOrder(int id)
	{
		menuutil.loopkey_check |= id;
		return 1;
	}

	/// <summary>
	/// ページめくりの時のループを制御する
	/// 上か下に行ったページに応じて、ループを制御する
	/// </summary>
	/// <param name="id">対象のパッドID</param>
	/// <param name="now">現在の値</param>
	/// <param name="add">要素数へたす値</param>
	/// <param name="min">下限</param>
	/// <param name="max">上限</param>
	/// <returns>true : ループしている / false : ループしていない</returns>
	public static bool check_keyinput_loop_stop(int id, int now, int add, int min, int max)
	{
		int result = now + add;
		if ((result < min) || (result > max))
		{
			//	ページの先端についた
			return menuutil.KeyInputLoopStop(id);
		}
		return false;
	}

	/// <summary>
	/// ループ状態を返す
	/// </summary>
	/// <param name="id">パッドID</param>
	/// <returns>true : ループしている / false : ループしていない</returns>
	public static bool CheckKeyInputLoop(int id)
	{
		if ((menuutil.loopkey_check & id) == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// パッド入力のDownを調べる
	/// ループしていない入力を確かめる
	/// </summary>
	/// <param name="id">パッドID</param>
	/// <returns>true : ループしていない入力だった / false : ループしている入力や、パッド入力がない</returns>
	public static bool CheckKeyDown(int id)
	{
		if ((menuutil.CheckKeyInputLoop(id) == false) &&
			 (input.GamePad.Down( id))) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// MenuPadDown 処理
	/// Pad 状態を見る
	/// </summary>
	/// <param name="pad"></param>
	/// <param name="bit"></param>
	/// <returns></returns>
	public static bool MenuPadDown(int pad, int bit = 0)
	{
		if (input.GamePad.Down(pad))
		{
			if ((pad & (512 + 32+ 16 + 4)) != 0) {
				MenuSePlay(menuutil.MENU_SE_OK);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// アライメントしたポインタを返す．
	/// mngame/mn_menu_menutil.c #372
	/// </summary>
	/// <param name="buf">アライメントさせたいポインタ</param>
	/// <returns>アライメントしたポインタ</returns>
	public static BytePtr MenuCalcBufAlignment(BytePtr buf)
	{
		BytePtr ret = buf;
		return ret;
	}

	/// <summary>
	/// MenuSePlay のオーバーライド
	/// </summary>
	/// <param name="snd_id">サウンドID</param>
	/// <param name="se_id">SE ID</param>
	public static void MenuSePlay(SND_ID snd_id, int se_id)
	{
		if (se_id < 0) {
			return;
		}
		string logstring = string.Format("se_no : {0}", se_id);
		UIDebug.Log(logstring);
		snd_mngr.sndSePlay(snd_id, se_id, (int)SND_PLAY.SNDPLAY_DEFAULT);

	}

	/// <summary>
	/// SE の再生
	/// </summary>
	/// <remarks>従来は未定義だったが, 呼ばれていたのでここで作成する</remarks>
	/// <param name="se_no">SE ID</param>
	public static void MenuSePlay(int se_no)
	{
		if (se_no < 0) {
			return;
		}
		dq_sound.SystemSePlay(se_no);
	}

	/// <summary>
	/// メニュー画面で再生する SE を選択して再生する
	/// 260_00ability__MenuUtil::MenuSePlay( int se_id, u8 *sndbuffer, CStack *st )
	/// </summary>
	/// <param name="se_id"></param>
	/// <param name="sndbuffer">SND ローダ用のバッファ(256byte)へのバッファ</param>
	/// <param name="st"></param>
	/// <returns></returns>
	public static SND_ID MenuSePlay(int se_id, BytePtr sndbuffer, mgCStack st)
	{
		if ((!sndbuffer) || (!st)) {
			return snd_def.SND_ERROR;
		}
		st.Clear();
		snd_mngr.sndInitPort(SND_PORT.SP);
		SND_ID snd_id = snd_mngr.sndLoadSound(SND_PORT.SP, (FileBytePtr)sndbuffer);
		snd_mngr.sndSePlay(snd_id, se_id, (int)SND_PLAY.SNDPLAY_DEFAULT);
		return snd_id;
	}

	/// <summary>
	/// 矩形情報の再計算を行い、引数で確保した矩形情報構造体に設定する
	/// </summary>
	/// <param name="des">出力結果を格納する矩形情報</param>
	/// <param name="src">AABBの矩形情報</param>
	public static void ReCalcBox(out mgVu0FBOX des, mgVu0FBOX src)
	{
		Vector3	meshsize1;

		// 中心を求めて、原点中心の境界ボックスにする
		mg_calc.mgVu0AddVector(out meshsize1, src.max, src.min);
		mg_calc.mgVu0ScaleVector(out meshsize1, meshsize1, 0.5f);
		mg_calc.mgVu0SubVector(out des.max, src.max, meshsize1);
		mg_calc.mgVu0SubVector(out des.min, src.min, meshsize1);
	}

	/// <summary>
	/// パーツのスケールをメニュー用に調整する
	/// </summary>
	/// <param name="srcbox"><c>AABB</c>の矩形情報</param>
	/// <param name="wh"><c>AABB</c>サイズ</param>
	/// <returns>倍率</returns>
	public static float MenuAdjustPolygonScale(mgVu0FBOX srcbox, float wh)
	{
		mgVu0FBOX box;
		menuutil.ReCalcBox(out box, srcbox);

		mgVu0FBOX target_box;
		target_box = new mgVu0FBOX();
		target_box.Set(Vector3.zero, Vector3.zero);
		target_box.max.x = wh;
		target_box.max.y = wh;
		target_box.max.z = wh;

		float target_dist = mg_calc.mgDistVector(target_box.max);
		float box_dist = mg_calc.mgDistVector(box.max);

		float rate = 1.0f;
		if (box_dist != 0.0f) {
			rate = target_dist / box_dist;
			if (rate <= 0.0f) {
				rate = -rate;
			}
		}
		return rate;
	}

	/// <summary>
	/// パーツのスケールをメニュー用に調整する
	/// </summary>
	/// <remarks>
	/// 300_10draw_system__dc2_draw.c::MenuAdjustPolygonScaleCF( mgCActChrFrm *actchrfrm, float wh )
	/// こっちは未実装．C言語と違って，そもそもメモリ管理がいりません
	/// </remarks>
	/// <param name="actchrfrm">
	/// AABB を含んだアクトチャラーのフレーム</param>
	/// <param name="wh"><c>AABB</c>サイズ</param>
	/// <returns>倍率</returns>
	public static float MenuAdjustPolygonScale(mgCModel actchrfrm, float wh)
	{
		// 100% GameObjectになるはずなので、これの実装は不要です
		return 0.0f;
	}

	/// <summary>
	/// メニュー用のパッド操作環境を作る
	/// </summary>
	/// <param name="type">メニュー用のパッド操作環境タイプ</param>
	public static void DqSetMenuKeyCtrlEnv(int type)
	{
		input.GamePad.AutoRepeatOff();
		eFRAMERATE rate = mloop.GetNowFrameRate();
		int mul = 8;
		int mul2 = 3;
		if (rate == eFRAMERATE.FRMRATE_60) {
			mul *= 2;
			mul2 *= 2;
		}
		mul =  GameDeltaFrame.TIMESPEED_ADJUSTRATE(mul);
		mul2 = GameDeltaFrame.TIMESPEED_ADJUSTRATE(mul2);


		switch (type) {
			case menuutil.DC2_MENU_PADENV_DEFAULT:
				input.GamePad.SetAutoRepeat(0xF00A, mul, mul2);
				break;
			case menuutil.DQ8_MENU_PADENV_DEFAULT_2:
				input.GamePad.SetAutoRepeat(0xF000, mul, mul2);
				break;
			case menuutil.DQ8_MENU_PADENV_FLDCMDPAGE:
			case menuutil.DQ8_MENU_PADENV_SHPCMDPAGE:
				input.GamePad.SetAutoRepeat(0xF00C, mul, mul2);
				break;
			case menuutil.DQ8_MENU_PADENV_MAP:
				break;
			case menuutil.DQ8_MENU_PADENV_SHOPSELL:
				input.GamePad.SetAutoRepeat(0xF00F, mul, mul2);
				break;
			case menuutil.DQ8_MENU_PADENV_YESNO:
				break;
			case menuutil.DQ8_MENU_MONSTER_LIST:
				input.GamePad.SetAutoRepeat(0xF000, mul, mul2);
				break;
		}
	}

	/// <summary>
	/// スタックを引き継ぐ
	/// すでに使っている分は使わない
	/// </summary>
	/// <param name="src_stack">引き継がれるスタック</param>
	/// <param name="dst_stack">引き継いだスタック</param>
	public static void MenuInheriteStack(mgCStack src_stack, mgCStack dst_stack)
	{
		if ( (!src_stack) || (!dst_stack)) {
			return ;
		}

		dst_stack.SetBuffer ( src_stack.GetAddress() , src_stack.GetRemain());
	}

	/// <summary>
	/// 引数で指定された数値の桁数を求める
	/// draw/mngame/mn_menuutil.c:2760
	/// </summary>
	/// <param name="number">数値</param>
	/// <returns>数値の桁数</returns>
	public static int GetNumberKeta(int number )
	{
		int keta = 1;
		int tmp	= Mathf.Abs(number);

		while(tmp > 9){
			tmp /= 10;
			keta++;
		}
		return keta;
	}

	/// <summary>
	/// _base 進数の num 回目の演算を返す
	/// draw/mngame/mn_menu_menutil.c:2783
	/// </summary>
	/// <param name="_base"></param>
	/// <param name="num"></param>
	/// <returns></returns>
	public static int GetKaijyou( int _base, int num )
	{
		if(num <= 0) {
			return 1;
		}
		int result = _base;
		for( int i = 0; i < num - 1;i++ ) {
			result *= _base;
		}
		return result;
	}

	/// <summary>
	/// 整数、intの値を、文字列に変換する
	/// </summary>
	/// <remarks>整数値を一文字ずつ文字列に置き換えている</remarks>
	/// <param name="buff"></param>
	/// <param name="number"></param>
	/// <returns></returns>
	public static void ConvertNumberToStringNumber(ref string buff, int number)
	{
		if(buff == null) {
			return ;
		}

		// ここで入ってくる数値は絶対に四捨五入しているはず
		if(number < 0) {
			return ;
		}

		// 文字列の初期化
		buff = string.Empty;

		int data = number;
		//数値の桁数を取得し、それを10進数で値を割っていき、
		//取得した値を、数値用、文字列パターンと合致させて
		//buffにくっつける
		for(int i = menuutil.GetNumberKeta(number);i > 0;i--) {
			if((i - 1) == 0) {
				buff += menuutil.Dq_MojiNumTable[data];
				break;
			}
			//返還
			int kaijyou = menuutil.GetKaijyou(10, i - 1);
			int tmp = data / kaijyou;
			buff += menuutil.Dq_MojiNumTable[tmp];
			data -= (tmp * kaijyou);
		}
	}

	/// <summary>
	/// MenuCheckLine の元になった rectlist_check_line 関数
	/// </summary>
	/// <param name="topline"></param>
	/// <param name="nowline"></param>
	/// <param name="viewNum"></param>
	public static void MenuCheckLine(ref int topline, int nowline, int viewNum)
	{
		int tmp = nowline - topline;
		if (tmp < 0) {
			topline = nowline;
		}

		while (topline + viewNum <= nowline) {
			topline += 1;
		}
	}

	/// <summary>
	/// 縦に表示して、横にページめくりが入っているメニューの判定を行う
	/// </summary>
	/// <remarks>盛りだくさんな仕上がりに．</remarks>
	/// <param name="selkey"></param>
	/// <param name="select">カーソルがある場所</param>
	/// <param name="topline"></param>
	/// <param name="max">リストである場合の要素数</param>
	/// <param name="view_num">一回に描かれる数</param>
	/// <param name="side_or_ver">縦に進むか、横に進むか</param>
	/// <param name="loop"></param>
	/// <returns>引数から参照渡しで渡されている値で、移動したかどうかの結果を返す / <c>0</c>変わっていない / <c>1</c>変わっている</returns>
	public static int MenuListKeyCheck(
		int selkey,
		ref int select,
		ref int topline,
		int max,
		int view_num,
		int side_or_ver,
		/* bool */int loop)
	{
		int cur_pos;
		uint[] akey = new uint[]{
						(((uint)1)<<0),
						(((uint)1)<<1),
						(((uint)1)<<2),
						(((uint)1)<<3) };

		// カーソルを移動させる
		cur_pos = select;	// 現在のカーソル位置を保存しておく
		int akey_pos = side_or_ver * 2;

		// ひだりかな
		if ((selkey & akey[akey_pos + 0]) != 0) {	//MENU_PAD_LEFT_RIGHT
			select--;
		}
		// みぎかな
		if ((selkey & akey[akey_pos + 1]) != 0) {		//MENU_PAD_LEFT_RIGHT
			select++;
		}

		// ループ
		int temp_list_num;
		temp_list_num = (max - 1);
		int temp_loop = loop * 2;

		int[] loop_arr = new int[]{
						0, temp_list_num,
						temp_list_num, 0 };

		// ループチェック
		if (select < 0){
			select = loop_arr[temp_loop + 0];
		}
		if (select > temp_list_num){
			select = loop_arr[temp_loop + 1];
		}

		MenuCheckLine(ref topline, select, view_num);

		int return_value = 0;

		// 選択項目に格納されている値と、初期値を比較して、変化していたら判定する
		if (cur_pos != select) {
			return_value = 1;
		}
		return return_value;
	}

	/// <summary>
	///  矩形情報を使用したページめくりメニューで、操作処理を行う
	/// </summary>
	/// <remarks>盛りだくさんな仕上がりになる</remarks>
	/// <param name="selectkey">入力されたパッド情報</param>
	/// <param name="select">選択状態にあるメニュー</param>
	/// <param name="page"></param>
	/// <param name="max">最大値</param>
	/// <param name="view_num">一画面に表示されるメニューの数</param>
	/// <param name="side">横の値</param>
	/// <param name="vertical">縦の値</param>
	/// <param name="loop">ループするかどうか</param>
	/// <returns></returns>
	public static int MenuRectListKeyCheck(
			int selectkey,
			ref int select,
			ref int page,
			int max,
			int view_num,
			int side,
			int vertical,
			bool loop)
	{
		int cur_pos = select;
		int allpage = max / view_num;
		int move_page = 0;

		// カーソルを移動させる
		if ((selectkey & 0x4) != 0) {
			if (select % side == 0) {	// 左端に到着した時は、その行の右端へ、それ以外はいちつ前に戻る
				if (loop) {
					if (menuutil.KeyInputLoopStop(0x8000)) {
						// 入力せずループなのでくるくる回転を避ける
					} else {
						select++;
						move_page--;
					}
				}
			}
			else {
				--select;
			}
		}
		else if ( (selectkey & 0x8) != 0 ) {
			if (select % side == (side - 1)) {	// 右端に到着した時は、その行の左端へ、それ以外はいちつ先に行く
				if (loop) {
					if (menuutil.KeyInputLoopStop(0x2000)) {
						// 入力せずループなのでくるくる回転を避ける
					} else {
						select--;
						move_page++;
					}
				}
			}
			else {
				++select;
			}
		}

		int temp_page = page;

		// page を移動する
		if(move_page != 0) {
			temp_page = page;

			page += move_page;

			if(page < 0)		// 先端にきた場合の登録
			{
				page = allpage - 1;
			}

			if(page >= allpage)
			{
				page = 0;
			}

			// ページめくりの判定を行う
			if(temp_page != page)
			{
				select = cur_pos;
			}
		}

		// カーソルを移動させる
		if ((selectkey & 0x1) != 0) {
			int temp = -side;
			if ((select + temp) < 0) {	// 一番↑の行にきたので、一番↓の行に戻って検索する
				if (loop) {
					if (menuutil.KeyInputLoopStop(0x1000)) {
						// 入力せずループなのでくるくる回転を避ける
					} else {
						select += temp;
						select += view_num;
					}
				}
			}
			else {
				select += temp;
			}
		}
		if ( (selectkey & 0x2) != 0 ) {
			int temp = side;
			if( (view_num <= (select + temp)) ) {	//一番↓の行にきた
				if (loop) {
					if (menuutil.KeyInputLoopStop(0x4000)) {
						// 入力せずループなのでくるくる回転を避ける
					} else {
						select += temp;
						select -= view_num;
					}
				}
			} else {
				select += temp;
			}
		}
		return 0;
	}

	/// <summary>
	/// アイテムNoから、アイテムが装備型式か装飾品かを調べ、
	/// 装備アイテムを装備しているかどうかの結果を返す
	/// </summary>
	/// <param name="item_no">アイテムに関するID番号</param>
	/// <returns>0 : 装備品でもない / 1 : 装飾品 / 2 : 装備品</returns>
	public static int IsNeedLoadAttachItem(int item_no)
	{
		int itemType = itemdata.GetItemType(item_no);
		switch (itemType) {
			case (int)itemdef.ITEMTYPE6_U_HEAD:
			case (int)itemdef.ITEMTYPE6_EQUIP:
				if ( itemType == (int)itemdef.ITEMTYPE6_EQUIP ) {
					int mapNo = dq_mapjump.GetMainMapNo();
					if ( dq_mapinfo.IsBootBattle( mapNo ) == false ) {
						return 2;
					}
				}
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// 要素数分のSwizzleをかいてもらう
	/// </summary>
	/// <remarks>テクスチャの予約関数。全部bilinearだが、注文をつける理由も無いし、この仕組みのdc2グローバルにしい</remarks>
	/// <param name="img"></param>
	/// <param name="size"></param>
	/// <param name="stk"></param>
	/// <param name="blk">現状は、機能としてはあるけど、実際には処理の中では何もしていない部分なので、とくに文句も無い。最初からこんな外部仕様を用意するなと．．</param>
	/// <returns></returns>
	public static BytePtr TextureMemEntry(BytePtr img, int size, mgCStack stk, int blk)
	{
		if ((img.isNull) || (stk == null)) {
			return BytePtr.Null;
		}
		else
		{
			BytePtr image = stk.Alloc64( (size >> 4) + 1);
            Conversion.memcpy(image, img, size);
			return image;
		}
	}
}
